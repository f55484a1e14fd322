/*
 * Turns an attribute's text, as MyXMLList.Get returns it, into a string, date or 64-bit number
 * chosen by a type name, and keeps it boxed for the typed getters. The conversion happens once, in
 * the constructor, so bad text or an unknown type fails when the value is made and not when it is
 * read.
 */
using System;
using System.Globalization;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* MARKUP VALUE                                                                 *
	//*                                                                              *
	//********************************************************************************

	//*** Attribute value converted to its type *** Public class ***

	public class MyXMLValue
	{

//--- Construction -------------------------------------------------
//------------------------------------------------------------------

	public MyXMLValue (string the_text, string the_type)
	{
	// Type names must match exactly, with case. A date must be in MyConvert's yyyy-MM-dd HH:mm:ss
	// form, and a number in invariant digits, or parsing throws.
	if (the_type == "String")
		Value = the_text;
	else if (the_type == "DateTime")
		Value = MyConvert.ToDateTime(the_text);
	else if (the_type == "Int64")
		Value = long.Parse(the_text,CultureInfo.InvariantCulture);
	else
		throw new Exception("Library.Resources.MyXMLValue - Invalid type \"" + the_type + "\"");
	}


//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	private object Value;


//--- Access -------------------------------------------------------
//------------------------------------------------------------------

	public string GetString()
	{
	// Each getter must match the type named at construction; any other getter's cast throws
	// InvalidCastException.
	return (string) Value;
	}

	public DateTime GetDateTime()
	{
	return (DateTime) Value;
	}

	public long GetInt64()
	{
	return (long) Value;
	}


//--- Class end ---
}

// Namespace
}
