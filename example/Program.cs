using System;
using System.IO;

using Library;

namespace Example
{
	//*** Example: dotnet run --project example -- ARCHIVE SOURCE_FOLDER DEST_FOLDER FILE... ***

	public class Program
	{

	public static void Main (string[] args)
	{
	// Trimmed and then given one separator, so "src" and "src/" both become "src/" and file names
	// join straight onto it.
	string source = Path.TrimEndingDirectorySeparator(args[1]) + Path.DirectorySeparatorChar;
	string dest = Path.TrimEndingDirectorySeparator(args[2]) + Path.DirectorySeparatorChar;
	// All arguments from the fourth on. With fewer than three arguments the lines above throw
	// before the archive is touched.
	string[] files = args[3..];

	// Load the archive, or make it
	ArchivePack pack = new ArchivePack();
	if (File.Exists(args[0]))
		pack.Load(args[0]);
	else
		pack.Make(args[0],"Example","Files of the example");

	// Progress feedback
	pack.Progress = Percent => {Console.WriteLine(Percent + "%"); return true;};

	// Backup, list, restore
	pack.DoBackup(files,source);
	foreach (ArchiveItem item in pack.List.Items)
		Console.WriteLine(item.Name + "\t" + item.GetName() + "\t" + item.DateWrite);
	pack.DoRestore(files,dest);
	}

//--- Class end ---
}

// Namespace
}
