using System;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* MARKUP ESCAPE                                                                *
	//*                                                                              *
	//********************************************************************************

	//*** Escape of markup attribute values *** Public class ***

	public static class MyXMLEscape
	{

//--- Conversion ---------------------------------------------------
//------------------------------------------------------------------

	//*** Text to attribute value ***

	public static string Out (string the_text)
	{
	// '&' goes first; done later, it would turn the "&lt;" just written into "&amp;lt;".
	return the_text.Replace("&","&amp;").Replace("<","&lt;").Replace(">","&gt;").Replace("\"","&quot;").Replace("'","&apos;");
	}

	//*** Attribute value to text ***

	public static string In (string the_text)
	{
	// "&amp;" goes last, so "&amp;lt;" comes back as "&lt;" and not as "<".
	return the_text.Replace("&lt;","<").Replace("&gt;",">").Replace("&quot;","\"").Replace("&apos;","'").Replace("&amp;","&");
	}


//--- Class end ---
}

// Namespace
}
