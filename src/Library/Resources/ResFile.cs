using System;
using System.IO;
using System.IO.Compression;
using System.Collections;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* RESOURCE FILE                                                                *
	//*                                                                              *
	//********************************************************************************

	//*** One file of named sections, each stored deflated *** Public class ***
	//
	// Layout: the header, then for each section its name, its length
	// and its stored bytes
	//

	public class ResFile
	{

//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	private const string Header = "Library.Resources.ResFile";

	/// <summary>
	/// Called with a percent after each section is handled. Its return value is not read here.
	/// </summary>
	public event ResFileProgress Progress;


//--- Operation ----------------------------------------------------
//------------------------------------------------------------------

	//*** Make new, empty file ***

	public void Make (string the_file)
	{
	// Writes only the header, so Open() then finds no sections.
	Save(the_file,new SortedList(StringComparer.OrdinalIgnoreCase));
	}

	//*** Store files as the sections named by their file names ***

	public void Insert (string the_file, string[] the_paths, ResCompress the_compress)
	{
	// The whole file is read and rewritten. A failure before Save() leaves the file on disk as it
	// was.
	SortedList sections = Open(the_file);
	int a;

	// Sections are keyed by file name alone, ignoring case. Two paths ending in the same name
	// leave only the last one's data.
	for (a = 0; a < the_paths.Length; a++) {

		// Deflate
		MemoryStream data = new MemoryStream();
		DeflateStream pack = new DeflateStream(data,(CompressionLevel) the_compress);
		byte[] buf = File.ReadAllBytes(the_paths[a]);
		pack.Write(buf,0,buf.Length);
		// Close() writes the last deflate block; calling ToArray() before it would miss data.
		pack.Close();

		// Add or replace
		sections[Path.GetFileName(the_paths[a])] = data.ToArray();
		DoProgress(a,the_paths.Length);
		}

	Save(the_file,sections);
	}

	//*** Remove sections ***

	public void Delete (string the_file, string[] the_names)
	{
	SortedList sections = Open(the_file);
	int a;

	for (a = 0; a < the_names.Length; a++) {
		// A name not in the file is passed over without error.
		sections.Remove(the_names[a]);
		DoProgress(a,the_names.Length);
		}

	Save(the_file,sections);
	}

	//*** Write the sections named by the file names to those files ***

	public void Extract (string the_file, string[] the_paths)
	{
	SortedList sections = Open(the_file);
	int a;

	for (a = 0; a < the_paths.Length; a++) {
		// Each section is found by the path's file name, so the folder part only chooses where to
		// write. A missing section throws.
		File.WriteAllBytes(the_paths[a],Unpack(sections,Path.GetFileName(the_paths[a])));
		DoProgress(a,the_paths.Length);
		}
	}


//--- Support ------------------------------------------------------
//------------------------------------------------------------------

	//*** Progress after a section ***

	private void DoProgress (int the_done, int the_count)
	{
	// Percent of sections done: with 3 it is 33, 66, then 100. The last is always 100, and an
	// empty list makes no call, so there is no division by zero.
	if (Progress != null)
		Progress((100 * (the_done + 1)) / the_count);
	}

	//*** Read all sections ***

	internal static SortedList Open (string the_file)
	{
	SortedList r = new SortedList(StringComparer.OrdinalIgnoreCase);

	// A missing file throws. The header is written as bare characters with no length, so it is
	// read back by its own length.
	using (BinaryReader file = new BinaryReader(new FileStream(the_file,FileMode.Open,FileAccess.Read))) {

		// Header
		if (new string(file.ReadChars(Header.Length)) != Header)
			throw new Exception("Library.Resources.ResFile - File \"" + the_file + "\" is no resource file");

		// Sections
		while (file.BaseStream.Position < file.BaseStream.Length) {
			// Each section is a length-prefixed name, an Int32 byte count, then the bytes, in the
			// order Save() writes them.
			string name = file.ReadString();
			r[name] = file.ReadBytes(file.ReadInt32());
			}
		}

	// Section names compare ignoring case, the same as in Make() and Insert().
	return r;
	}

	//*** Write all sections ***

	private static void Save (string the_file, SortedList the_sections)
	{
	// FileMode.Create cuts any old content. Sections come out in SortedList order, by name
	// ignoring case.
	using (BinaryWriter file = new BinaryWriter(new FileStream(the_file,FileMode.Create,FileAccess.Write))) {
		file.Write(Header.ToCharArray());

		foreach (DictionaryEntry s in the_sections) {
			byte[] data = (byte[]) s.Value;
			file.Write((string) s.Key);
			file.Write(data.Length);
			file.Write(data);
			}
		}
	}

	//*** Inflate a section ***

	internal static byte[] Unpack (SortedList the_sections, string the_name)
	{
	// Matched ignoring case, as the list was built.
	if (!the_sections.Contains(the_name))
		throw new Exception("Library.Resources.ResFile - Section \"" + the_name + "\" not found");

	MemoryStream r = new MemoryStream();
	// The stored bytes are inflated into a new array and left unchanged in the list.
	DeflateStream unpack = new DeflateStream(new MemoryStream((byte[]) the_sections[the_name]),CompressionMode.Decompress);
	unpack.CopyTo(r);

	return r.ToArray();
	}


//--- Class end ---
}

// Namespace
}
