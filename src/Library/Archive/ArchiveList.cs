using System;
using System.IO;
using System.Collections;

using Library.Resources;

namespace Library
{
	//********************************************************************************
	//*                                                                              *
	//* ARCHIVE                                                                      *
	//*                                                                              *
	//********************************************************************************

	//*** Archive List Handler *** Public class ***

	public class ArchiveList
	{

//--- Construction -------------------------------------------------
//------------------------------------------------------------------

	public ArchiveList()
	{

	// Default
	TagList = "List";
	// Element names are used both by MarkupOut and by MarkupItem, and MarkupItem compares them
	// ignoring case.
	TagItem = "Item";

	// Create
	Items = new ArrayList();

	// Setup
	Reset();
	}


//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	// Archive data

	public string ID;

	public string Description;

	public DateTime DateCreate;

	public DateTime DateWrite;

	// Archive items

	public ArrayList Items;

//--- Generate data ------------------------------------------------
//------------------------------------------------------------------

	//*** Reset all ***

	public void Reset()
	{
	ID = string.Empty;
	Description = string.Empty;
	DateCreate = new DateTime(0);
	DateWrite = new DateTime(0);
	Items.Clear();
	}

	//*** Find full path name ***

	public int Find (string the_name)
	{
		// Returns the index of the first item whose name matches ignoring case. It returns -1 when
		// none does or the list is empty.
		int z; int r; int k;
		ArchiveItem a;

		r = -1;
		z = Items.Count;
		k=0;
		while (k < z) {

			// Get next item
			a = (ArchiveItem) Items[k];

			// Test
			if (string.Compare(the_name,a.Name,true) == 0) {
				r = k;
				break;
				}

			// Next item
			k++;
			} // Next item

		return r;
	}


	//*** Sort on path name ***

	public void Sort()
	{
	// Bubble sort in place. Items swap only when strictly greater, so equal names keep their
	// order.
	ArchiveItem d1, d2;
	string n1, n2;
	int a, b;

	// Bubble until sorted
	for (a = this.Items.Count - 1; a > 0; a--)
		for (b = 0; b < a; b++) {

			// Fetch path names
			d1 = (ArchiveItem) this.Items[b];
			d2 = (ArchiveItem) this.Items[b + 1];

			// Path names
			n1 = d1.Name;

			n2 = d2.Name;

			// Root items to top
			if (n1.IndexOf('\\') == -1) n1 = '\0' + n1;
			// A name without a backslash gets a leading '\0' so root items sort before items in
			// folders; "z.txt" comes before "a\b.txt". A name with only '/' separators counts as a
			// root item.
			if (n2.IndexOf('\\') == -1) n2 = '\0' + n2;

			// Test
			if (string.Compare(n1,n2,StringComparison.OrdinalIgnoreCase) > 0) {
				this.Items [b] = d2;
				this.Items [b + 1] = d1;
				}

			} // Next section, sorting done

	}


//--- Markup -------------------------------------------------------
//------------------------------------------------------------------

	private string TagList;
	private string TagItem;

	//*** Create markup ***

	public string MarkupOut()
	{
	string r;
	int a, z;
	ArchiveItem d;

	r = string.Empty;

	// Header
	r += "<" + TagList;
	// Dates and the CRC are written through MyConvert.ToString. MarkupItem reads them back as
	// DateTime and Int64.
	r += " ID=\"" + MyXMLEscape.Out(this.ID) + "\"";
	r += " Description=\"" + MyXMLEscape.Out(this.Description) + "\"";
	r += " DateCreate=\"" + MyXMLEscape.Out(MyConvert.ToString(this.DateCreate)) + "\"";
	r += " DateWrite=\"" + MyXMLEscape.Out(MyConvert.ToString(this.DateWrite)) + "\"";
	r += " >\r\n";

	// Items
	z = this.Items.Count;
	for (a = 0; a < z; a++) {

		// Next
		d = (ArchiveItem) this.Items [a];

		// Accumulate
		r += "\t<" + TagItem;
		r += " Name=\"" + MyXMLEscape.Out(d.Name) + "\"";
		r += " DateCreate=\"" + MyXMLEscape.Out(MyConvert.ToString(d.DateCreate)) + "\"";
		r += " DateWrite=\"" + MyXMLEscape.Out(MyConvert.ToString(d.DateWrite)) + "\"";
		r += " CRC=\"" + MyXMLEscape.Out(MyConvert.ToString(d.CRC)) + "\"";
		r += " />\r\n";

		} // Items

	// List end
	r += "</" + TagList + ">\r\n";

	return r;
	}


	//*** Parse markup ***

	public void MarkupIn (string text)
	{

	// Clear
	Reset();

	// Parse markup
	MyXML markup = new MyXML();
	// The list is already cleared, so items parsed before a rejected tag stay in Items.
	markup.FileText(text);
	markup.Parse(new EventMyXMLItem (MarkupItem),new MarkupState());
	}


	//*** Markup handler class ***

	protected class MarkupState
	{
	/// <summary>
	/// True between the list start tag and its end tag.
	/// </summary>
	public bool open;
	public MarkupState() {open = false;}
	}


	//*** Markup handler ***

	private void MarkupItem (object user, object item)
	{
try {

	// Cast
	MarkupState state = (MarkupState) user;

	// Test reading of list
	if (state.open) {

		// Item
		if (item is MyXMLTagEmpty) {
			// Inside the list only empty item tags and the end tag are accepted; anything else
			// throws.
			MyXMLTagEmpty i = (MyXMLTagEmpty) item;

			// Data
			if (string.Compare(i.name,TagItem,true) == 0) {
				ArchiveItem myitem = new ArchiveItem();

				// Our data

				myitem.Name = i.list.Get("Name",string.Empty,"String").GetString().Trim();

				// Missing dates default to the current time and a missing CRC to 0. The name is
				// trimmed.
				myitem.DateCreate = i.list.Get("DateCreate",MyConvert.ToString(DateTime.Now),"DateTime").GetDateTime();
				myitem.DateWrite = i.list.Get("DateWrite",MyConvert.ToString(DateTime.Now),"DateTime").GetDateTime();

				myitem.CRC = i.list.Get("CRC","0","Int64").GetInt64();

				// Add to list
				this.Items.Add(myitem);

			// Invalid
			} else
				throw new Exception("Unexpected data");


		// End
		} else if (item is MyXMLTagStop)
			state.open = false;

		// Other
		else
			throw new Exception("Unexpected data");




	// Test for beginning of list
	} else {

		// Beginning
		if (item is MyXMLTagStart) {
			// Outside the list only the list start tag is accepted. A second list after the end
			// tag is accepted too: it overwrites ID, Description and dates, and its items are
			// appended.
			MyXMLTagStart i = (MyXMLTagStart) item;
			string name = i.name;

			// List
			if (string.Compare(name,TagList,true) == 0) {

				// Get attributes
				this.ID = i.list.Get("ID",string.Empty,"String").GetString().Trim();
				this.Description = i.list.Get("Description",string.Empty,"String").GetString().Trim();
				this.DateCreate = i.list.Get("DateCreate",MyConvert.ToString(DateTime.Now),"DateTime").GetDateTime();
				this.DateWrite = i.list.Get("DateWrite",MyConvert.ToString(DateTime.Now),"DateTime").GetDateTime();

				// Wait for data
				state.open = true;

			// Invalid tag
			} else
				throw new Exception("Unexpected data");


		// Other
		} else
			throw new Exception("Unexpected data");

		} // Wait for beginning

	} catch (Exception e) {
		// Every error is rewrapped with the class name, with the inner message kept in braces.
		throw new Exception("Library.ArchiveList - Markup error {" + e.Message + "}");
		} // Error

	} // Markup


//--- Class end ---
}

// Namespace
}
