using System;
using System.Text;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* RESOURCE LOAD                                                                *
	//*                                                                              *
	//********************************************************************************

	//*** Reading of one section of a resource file *** Public class ***

	public class ResLoad
	{

//--- Operation ----------------------------------------------------
//------------------------------------------------------------------

	//*** Load a section as text, path is "FILE|SECTION" ***

	public string LoadString (string the_path)
	{
	// The last '|' splits, so a file path may hold '|' but a section name can't. With no '|' at
	// all, Substring throws.
	int p = the_path.LastIndexOf('|');
	string file = the_path.Substring(0,p);

	// The whole file is read for one section, and its bytes are decoded as UTF-8.
	return new UTF8Encoding().GetString(ResFile.Unpack(ResFile.Open(file),the_path.Substring(p + 1)));
	}


//--- Class end ---
}

// Namespace
}
