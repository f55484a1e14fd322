using System;
using System.Text.RegularExpressions;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* MARKUP                                                                       *
	//*                                                                              *
	//********************************************************************************

	//*** Markup Parser *** Public class ***

	public class MyXML
	{

//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	private string Text;

	// A tag: </Name>, or <Name a="v" ...> with an optional / before its end

	private static readonly Regex Tag = new Regex("\\G\\s*(?:</([^\\s<>/=\"]+)\\s*>|<([^\\s<>/=\"]+)((?:\\s+[^\\s<>/=\"]+\\s*=\\s*\"[^\"<]*\")*)\\s*(/?)>)");

	/// <summary>
	/// Runs only over the attribute part of a matched tag. Values can hold no quote or '&lt;',
	/// which is why they are written escaped.
	/// </summary>
	private static readonly Regex Attribute = new Regex("([^\\s<>/=\"]+)\\s*=\\s*\"([^\"<]*)\"");


//--- Operation ----------------------------------------------------
//------------------------------------------------------------------

	//*** Take the markup text ***

	public void FileText (string the_text)
	{
	Text = the_text;
	}

	//*** Walk the markup, calling the handler once for each tag ***

	public void Parse (EventMyXMLItem the_handler, object the_user)
	{
	// Position just past the last matched tag. It is also the place reported when the markup is
	// refused.
	int at = 0;
	Match m;

	// Tags, one after another
	while ((m = Tag.Match(Text,at)).Success) {
		// \G pins each match to at, so tags must follow one another with only whitespace between.
		// The match length includes that whitespace.
		at += m.Length;

		// Stop tag
		if (m.Groups[1].Success) {
			// The handler gets plain objects and must tell start, empty and stop tags and leftover
			// text apart by type.
			MyXMLTagStop stop = new MyXMLTagStop();
			stop.name = m.Groups[1].Value;
			the_handler(the_user,stop);
			continue;
			}

		// Attributes
		MyXMLList list = new MyXMLList();
		// A repeated attribute name keeps its last value, and names compare ignoring case.
		foreach (Match a in Attribute.Matches(m.Groups[3].Value))
			list.Set(a.Groups[1].Value,MyXMLEscape.In(a.Groups[2].Value));

		// Empty tag
		if (m.Groups[4].Length > 0) {
			MyXMLTagEmpty empty = new MyXMLTagEmpty();
			empty.name = m.Groups[2].Value;
			empty.list = list;
			the_handler(the_user,empty);

		// Start tag
		} else {
			MyXMLTagStart start = new MyXMLTagStart();
			start.name = m.Groups[2].Value;
			start.list = list;
			the_handler(the_user,start);
			}

		} // Next tag

	// Anything else is no markup: handed on as text for the handler to refuse, then refused
	string rest = Text.Substring(at);
	// Trailing whitespace is accepted. Empty text makes no handler call at all.
	if (rest.Trim().Length > 0) {
		the_handler(the_user,rest);
		throw new Exception("Library.Resources.MyXML.Parse() - Invalid markup at position " + at);
		}
	}


//--- Class end ---
}

// Namespace
}
