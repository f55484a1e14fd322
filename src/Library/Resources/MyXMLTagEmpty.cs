/*
 * Holds what MyXML.Parse hands its handler for a self-closing tag such as <Item a="v" />: the
 * tag's name and its attributes.
 */
using System;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* MARKUP TAG EMPTY                                                             *
	//*                                                                              *
	//********************************************************************************

	//*** Markup tag <Name a="v" ... /> *** Public class ***

	public class MyXMLTagEmpty
	{

//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	public string name;

	/// <summary>
	/// Parse always sets this, even when the tag has no attributes, and the values in it are
	/// already unescaped by MyXMLEscape.In.
	/// </summary>
	public MyXMLList list;


//--- Class end ---
}

// Namespace
}
