/*
 * Holds what MyXML.Parse hands its handler for an opening tag, which a later stop tag of the same
 * name closes: its name and attributes.
 */
using System;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* MARKUP TAG START                                                             *
	//*                                                                              *
	//********************************************************************************

	//*** Markup tag <Name a="v" ...> *** Public class ***

	public class MyXMLTagStart
	{

//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	public string name;

	/// <summary>
	/// Parse always sets this, empty when the tag has no attributes; names are looked up without
	/// regard to case.
	/// </summary>
	public MyXMLList list;


//--- Class end ---
}

// Namespace
}
