using System;
using System.Collections;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* MARKUP ATTRIBUTE LIST                                                        *
	//*                                                                              *
	//********************************************************************************

	//*** Attributes of a markup tag *** Public class ***

	public class MyXMLList
	{

//--- Construction -------------------------------------------------
//------------------------------------------------------------------

	public MyXMLList()
	{
	// Attribute names compare ignoring case: "crc" and "CRC" are one attribute.
	Items = new Hashtable(StringComparer.OrdinalIgnoreCase);
	}


//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	private Hashtable Items;


//--- Access -------------------------------------------------------
//------------------------------------------------------------------

	//*** Set an attribute ***

	public void Set (string the_name, string the_value)
	{
	// Setting a name again replaces its value.
	Items[the_name] = the_value;
	}

	//*** Get an attribute, or the default value when the tag lacks it ***

	public MyXMLValue Get (string the_name, string the_default, string the_type)
	{
	// The default goes through the same conversion as a read value, so a default that doesn't fit
	// the type throws too.
	string r = the_default;

	if (Items.ContainsKey(the_name))
		r = (string) Items[the_name];

	// the_type must be a name MyXMLValue accepts.
	return new MyXMLValue(r,the_type);
	}


//--- Class end ---
}

// Namespace
}
