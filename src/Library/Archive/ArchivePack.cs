using System;
using System.IO;
using System.Text;

using Library.Resources;

namespace Library
{
	//********************************************************************************
	//*                                                                              *
	//* ARCHIVE PACK                                                                 *
	//*                                                                              *
	//********************************************************************************

	//*** Progress feedback callback ***

	public delegate bool ArchiveProgress (int Percent);

	//*** Archive Manager Handler *** Public class ***

	public class ArchivePack
	{

//--- Construction -------------------------------------------------
//------------------------------------------------------------------

	public ArchivePack()
	{

	// Create structures
	List = new ArchiveList();

	// Setup
	Reset();

	// Constants
	Archive = "Archive.XML";
	}


//--- Wrapper data -------------------------------------------------
//------------------------------------------------------------------

	public string Name;

	public ArchiveList List;

	public ResCompress Compress;

	public ArchiveProgress Progress;

	//*** Reset all ***

	public void Reset()
	{
	Name = string.Empty;
	List.Reset();
	Compress = ResCompress.Low;
	}



//--- Wrapper operation --------------------------------------------
//------------------------------------------------------------------

	private string Archive;

	//*** Make new archive ***

	public void Make (string the_name, string the_id, string the_description)
	{
	Make(the_name,the_id,the_description,DateTime.Now);
	}

	//*** Make new archive ***

	public void Make (string the_name, string the_id, string the_description, DateTime the_date)
	{
	Name = the_name;
	List.Reset();
	List.ID = the_id;
	List.Description = the_description;
	List.DateCreate = MyConvert.ToDateTime(MyConvert.ToString(the_date));
	List.DateWrite = List.DateCreate;

	// Create archive
	ResFile full = new ResFile();
	full.Make(Name);

	// Save list
	SaveList();
	}


	//*** Load archive ***

	public void Load (string the_name)
	{
	Name = the_name;

	// Read list
	ResLoad full = new ResLoad();
	// The archive name and the section name joined with '|' address the list stored inside the
	// archive.
	string r = full.LoadString(Name + '|' + Archive);

	// Convert to data
	List.MarkupIn(r);
	}


	//*** Backup some items ***

	public void DoBackup(string the_name, string the_path)
	{
	string[] item = new string[1];
	item[0] = the_name;
	DoBackup(item,the_path);
	}

	//*** Backup some items ***
	//
	// Adds an item to the archive when needed, otherwise it replaces the existing item
	//

	public void DoBackup(string[] the_name, string the_path)
	{


// Test
if (the_name.Length > 0) {

	// File testing
	foreach (string cc in the_name) {
		// Every file is checked before the archive is touched, so one missing file stops the whole
		// backup.
		if (!File.Exists(the_path + cc)) {
			throw new Exception("Library.ArchivePack - Backup {File \"" + the_path+cc + "\" not found}");
			}
		}


// Local
int p;
ArchiveItem item;
string item_name;

// Support object
ResFile full = new ResFile();

// Get temppath
string tmp = System.IO.Path.GetTempPath();

// Replacements
int size = List.Items.Count;
// Sized before new items are appended, so indexes refer to positions in the list as loaded.
bool[] replace_it = new bool[size];

// Replaces
string old = string.Empty;
foreach (string c in the_name) {
	p = ItemFind(c);
	if (p != -1) {
		item = (ArchiveItem) List.Items[p];

		// Items to delete
		if (old.Length > 0) old += '\t';
		old += item.GetName();

		// Input got item
		replace_it [p] = true;
		}
	}


// Delete from list
if (old.Length > 0) {
	// Only sections no other item still uses are deleted, since equal content shares one CRC-named
	// section. Items are then removed from the highest index down so RemoveAt does not shift
	// positions still to visit.
	string[] todel = old.Split('\t');

	// Delete in archive
	full.Delete(Name,SectionsUnused(todel,replace_it));

	// Delete from ram list
	for (p = size; p > 0; p--)
		if (replace_it [p - 1])
			List.Items.RemoveAt(p - 1);

	} // Delete


// Make files
old = string.Empty;
foreach (string c in the_name) {
	item = new ArchiveItem();
	// The copy goes to a fresh temp file first and is then renamed to the CRC name, which becomes
	// the section name in the archive.
	item_name = System.IO.Path.GetTempFileName();

	// Read
	item.Name = c;
	item.Read(the_path + item.Name,item_name);

	// Move
	string full_name = tmp + item.GetName();
	// File.Move fails when the target exists, so a leftover file with that name is removed first.
	if (File.Exists(full_name))
		File.Delete(full_name);
	File.Move(item_name,full_name);

	// Register
	if (old.Length > 0) old += '\t';
	old += full_name;

	// Add to list
	List.Items.Add(item);
	}


// Update list
List.DateWrite = MyConvert.ToDateTime(MyConvert.ToString(DateTime.Now));

// Sort the list
List.Sort();


// Save the list
string list_name = tmp + Archive;
byte[] list_byte = new UTF8Encoding().GetBytes(List.MarkupOut());
int list_size = list_byte.Length;

FileStream file;
file = new FileStream(list_name,System.IO.FileMode.Create,System.IO.FileAccess.Write);
file.Write(list_byte,0,list_size);
file.Close();

// Register
if (old.Length > 0) old += '\t';
// The list file goes into the same Insert as the items, so the stored list matches the stored
// sections.
old += list_name;


// Lists of files
string[] old_n = old.Split('\t');


// Archive the files
full.Progress += new ResFileProgress(CallbackProgress);
full.Insert(Name,old_n,Compress);

// Done, delete the temporary files
foreach (string s in old_n) {
	// Temp files are deleted only after Insert returns; an exception leaves them in the temp
	// folder.
	File.Delete(s);
	}

	} // Something to backup

	}


	//*** Restore some items ***

	public void DoRestore (string[] the_name, string the_path)
	{
	int z, a, item;

	// Single-item progress is off here and progress is reported per item instead. With 3 items it
	// reports 0, 33, 66, 100 and 100 again; with no items it reports 0 and 100.
	CallbackProgress(0);

	// Restore the items
	z = the_name.Length;
	for (a = 0; a < z; a++) {

		// Retrieve
		item = ItemTest (the_name [a]);
		Restore(item,the_path,false);

		// Progress feedback
		CallbackProgress((100 * (a + 1)) / z);
		}

	CallbackProgress(100);

	}


	//*** Restore an item ***

	public void DoRestore (string the_name, string the_path)
	{
	int item;

	// Restore
	item = ItemTest (the_name);
	Restore(item,the_path,true);

	}


	//*** Restore an item ***

	public void DoRestore (int the_item, string the_path)
	{
	int low, high;

	// Test item number
	low = 0;
	high = List.Items.Count - 1;
	// The valid range is 0 to Count-1, so an empty list always throws.
	if (the_item < low || the_item > high)
		throw new Exception("Library.ArchivePack.DoRestore() - Invalid item number");

	// Restore
	Restore(the_item,the_path,true);

	}


	//*** Remove some items ***

	public void DoRemove (string[] the_name)
	{
	int z, a;

	// Get replacements
	z = List.Items.Count;
	// Marks by position before any removal, because SectionsUnused needs them before RemoveAt
	// shifts items.
	bool[] replace_it = new bool[z];

	// Collect items to remove and mark for removal from ram list
	string old = string.Empty;
	int item;
	ArchiveItem e;
	foreach (string c in the_name) {

		// Retrieve
		item = ItemTest (c);
		e = (ArchiveItem) List.Items[item];

		// Collect
		if (old.Length > 0) old += '\t';
		old += e.GetName();

		// Mark
		replace_it[item] = true;
		}

	// Got some
	string[] todel = old.Split('\t');

	// Remove from archive
	ResFile full = new ResFile();
	full.Progress += new ResFileProgress(CallbackProgress);
	full.Delete(Name,SectionsUnused(todel,replace_it));

	// Remove from list
	for (a = z; a > 0; a--)
		if (replace_it [a - 1])
			List.Items.RemoveAt(a - 1);

	// Save the list
	SaveList();

	}


	//*** Remove an item ***

	public void DoRemove (string the_name)
	{
	DoRemove(ItemTest(the_name));
	}

	//*** Remove an item ***

	public void DoRemove (int the_item)
	{
	int low, high;

	// Test item number
	low = 0;
	high = List.Items.Count - 1;
	if (the_item < low || the_item > high)
		throw new Exception("Library.ArchivePack.DoRemove() - Invalid item number");

	// Fetch
	ArchiveItem item = (ArchiveItem) List.Items [the_item];

	// Make sections
	string[] names = new string[1];
	names[0] = item.GetName();
	bool[] remove_it = new bool[List.Items.Count];
	remove_it[the_item] = true;

	// Remove file
	ResFile full = new ResFile();
	full.Progress += new ResFileProgress(CallbackProgress);
	full.Delete(Name,SectionsUnused(names,remove_it));

	// Remove from list
	List.Items.RemoveAt (the_item);

	// Save the list
	SaveList();

	}


	//*** Progress ***
	//
	// Passes progress on to the owner's callback
	//

	private bool CallbackProgress (int Percent)
	{
	// Without a callback the result is false.
	bool r = false;

	// Test
	if (this.Progress != null)
		r = this.Progress(Percent);

	return r;
	}


	//*** Save archive list ***

	private void SaveList()
	{
string tmp = System.IO.Path.GetTempPath();

string list_name = tmp + Archive;
byte[] list_byte = new UTF8Encoding().GetBytes(List.MarkupOut());
int list_size = list_byte.Length;

// Local
FileStream file;

// Write
file = new FileStream(list_name,System.IO.FileMode.Create,System.IO.FileAccess.Write);
file.Write(list_byte,0,list_size);
file.Close();


// Archive the files
ResFile full = new ResFile();
// Wraps the single path in the array Insert expects.
string[] names = list_name.Split('\t');
full.Insert(Name,names,Compress);

// Done, delete the temporary files
File.Delete(list_name);

	}


	//*** Find an item ***

	private int ItemFind (string the_name)
	{
		int z; int r; int a;
		ArchiveItem item;

		r = -1;
		z = List.Items.Count;
		a=0;
		while (a < z) {

			// Get next item
			item = (ArchiveItem) List.Items[a];

			// Test
			if (string.Compare(the_name,item.Name,true) == 0) {
				r = a;
				break;
				}

			// Next item
			a++;
			} // Next item

		return r;
	}


	//*** Sections that no item but the marked ones uses ***
	//
	// Items of the same content share one section
	//

	private string[] SectionsUnused (string[] the_names, bool[] the_marked)
	{
	// A name is kept only when no unmarked item carries the same CRC name, and the_marked must
	// cover every item. When all names are still used, the result is one empty string, not an
	// empty array.
	string r = string.Empty;
	int a;

	foreach (string s in the_names) {
		for (a = 0; a < List.Items.Count; a++)
			if (!the_marked[a] && ((ArchiveItem) List.Items[a]).GetName() == s)
				break;

		// Unused
		if (a == List.Items.Count) {
			if (r.Length > 0) r += '\t';
			r += s;
			}
		}

	return r.Split('\t');
	}


	//*** Test for an item ***

	private int ItemTest (string the_name)
	{
	int r = ItemFind(the_name);

	// Result
	if (r == -1)
		throw new Exception("Library.ArchivePack - Item \"" + the_name + "\" not found");

	return r;
	}


//--- Operation ----------------------------------------------------
//------------------------------------------------------------------

	private void Restore (int the_item, string the_path, bool progress)
	{

	// Get item
	ArchiveItem item = (ArchiveItem) List.Items[the_item];

	// Item must stay below the destination folder
	if (!ItemNameRelative(item.Name))
		throw new Exception("Library.ArchivePack.Restore() - Invalid item name \"" + item.Name + "\"");

	// Get tempoary folder
	string tmp = System.IO.Path.GetTempPath();

	// The section is extracted under its CRC name into the temp folder, then copied to the
	// destination by ArchiveItem.Write, which checks the CRC and sets the dates. The temp file is
	// deleted only if that succeeds.
	string file_name = tmp + item.GetName();
	string[] names = new string[1];
	names[0] = file_name;

	// Extract a file to temp folder
	ResFile full = new ResFile();

	// Multi-item restore passes false and reports progress per item instead.
	if (progress)
		full.Progress += new ResFileProgress(CallbackProgress);

	full.Extract(Name,names);

	// Move to destination
	item.Write(file_name,the_path + item.Name);

	// Named file can be deleted
	File.Delete(file_name);

	}


	//*** Test for a relative item name without parent folder steps ***

	private static bool ItemNameRelative (string the_name)
	{
	// Rejects null, rooted names and any part made only of two or more dots after trimming:
	// "docs\a.txt" passes, while "..\a.txt", " ... \a" and "C:\a.txt" fail. A single '.' part is
	// allowed.
	if (the_name == null || Path.IsPathRooted(the_name))
		return false;

	foreach (string part in the_name.Split('\\','/')) {
		string s = part.Trim();
		if (s.Length > 1 && s.Trim('.').Length == 0)
			return false;
		}

	return true;
	}


//--- Class end ---
}

// Namespace
}
