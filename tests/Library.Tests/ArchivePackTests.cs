/*
 * Runs ArchivePack's jobs end to end against real files. Each test gets a fresh folder under the
 * temporary path with src and dst subfolders and writes small files stamped with one fixed write
 * time. It then makes and fills an archive and mostly reloads it from disk before checking, so the
 * assertions see what was saved and not what one instance holds in memory.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Xunit;

using Library;
using Library.Resources;

// ArchivePack works through fixed names in the temporary folder
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Library.Tests
{
	//*** The jobs of ArchivePack, end to end ***

	public class ArchivePackTests
	{

	/// <summary>
	/// The one write time given to every source file, so restored files and item dates can be
	/// compared exactly.
	/// </summary>
	static readonly DateTime Date = new DateTime(2020,1,2,3,4,5);

	// A new folder of the test's own, with a trailing separator
	static string Folder (string name)
	{
		// Deleting the folder first gives each run a clean start; these fixed names are why
		// parallel runs are turned off above.
		string r = Path.Combine(Path.GetTempPath(),"Library.Tests",name) + Path.DirectorySeparatorChar;
		if (Directory.Exists(r))
			Directory.Delete(r,true);
		Directory.CreateDirectory(r + "src");
		Directory.CreateDirectory(r + "dst");
		return r;
	}

	// A file holding its text, written at Date
	static void Put (string path, string text)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path,text);
		// The stamp comes after the write, because writing the text sets the write time to the
		// present.
		File.SetLastWriteTime(path,Date);
	}

	static ArchivePack Load (string name)
	{
		ArchivePack r = new ArchivePack();
		r.Load(name);
		return r;
	}

	// An archive of the named files of folder src/, each holding its own name, loaded anew
	static ArchivePack Pack (string folder, params string[] names)
	{
		foreach (string n in names)
			Put(folder + "src/" + n,n);

		ArchivePack pack = new ArchivePack();
		pack.Make(folder + "test.arc","ID","Description");
		pack.DoBackup(names,folder + "src/");
		// Reloading means callers work on the archive as read back from disk, not on the instance
		// that wrote it.
		return Load(folder + "test.arc");
	}

	static ArchiveItem At (ArchivePack pack, string name)
	{
		// Find gives -1 for an unknown name, which would make this index throw, so this is only
		// used for names known to be stored.
		return (ArchiveItem) pack.List.Items[pack.List.Find(name)];
	}

	[Fact]
	public void MakeAndLoad()
	{
		string folder = Folder("make");
		// This overload takes the creation date, which the reload must give back as DateCreate.
		new ArchivePack().Make(folder + "test.arc","My ID","My description",Date);

		ArchivePack pack = Load(folder + "test.arc");
		Assert.Equal("My ID",pack.List.ID);
		Assert.Equal("My description",pack.List.Description);
		Assert.Equal(Date,pack.List.DateCreate);
		Assert.Empty(pack.List.Items);
	}

	[Fact]
	public void Backup()
	{
		string folder = Folder("backup");
		// The platform separator is used so the name compares equal to what Find and restore work
		// with on any system.
		string sub = "Sub" + Path.DirectorySeparatorChar + "b.txt";
		Put(folder + "src/a.txt","123456789");
		Put(folder + "src/" + sub,"other");

		ArchivePack pack = new ArchivePack();
		pack.Make(folder + "test.arc","ID","Description");
		pack.DoBackup(new[] {"a.txt",sub},folder + "src/");

		pack = Load(folder + "test.arc");
		Assert.Equal(2,pack.List.Items.Count);
		// The stored name of a.txt is expected to be CBF43926, as eight hex digits, for the
		// content 123456789.
		Assert.Equal("CBF43926",At(pack,"a.txt").GetName());
		Assert.Equal(Date,At(pack,"a.txt").DateWrite);
		Assert.Equal(Date,At(pack,sub).DateWrite);

		// A missing file leaves the archive as it was
		Exception e = Assert.Throws<Exception>(() => pack.DoBackup("none.txt",folder + "src/"));
		Assert.EndsWith("not found}",e.Message);
		// Reloading and counting shows that the failed backup saved no partial change.
		Assert.Equal(2,Load(folder + "test.arc").List.Items.Count);
	}

	[Fact]
	public void BackupReplace()
	{
		string folder = Folder("replace");
		ArchivePack pack = Pack(folder,"a.txt");
		// b.txt holds the text a.txt, the same content Pack gave a.txt, so both items start from
		// equal content; rewriting a.txt afterwards must leave b.txt as it was.
		Put(folder + "src/b.txt","a.txt");
		pack.DoBackup("b.txt",folder + "src/");
		Put(folder + "src/a.txt","new content");
		pack.DoBackup("a.txt",folder + "src/");

		// b.txt keeps the content that a.txt had
		pack.DoRestore("b.txt",folder + "dst/");
		Assert.Equal("a.txt",File.ReadAllText(folder + "dst/b.txt"));

		pack = Load(folder + "test.arc");
		Assert.Equal(2,pack.List.Items.Count);
		pack.DoRestore("a.txt",folder + "dst/");
		Assert.Equal("new content",File.ReadAllText(folder + "dst/a.txt"));
		// The new content has to change the stored CRC of a.txt.
		Assert.NotEqual(0xCBF43926,At(pack,"a.txt").CRC);
	}

	[Fact]
	public void Restore()
	{
		string folder = Folder("restore");
		ArchivePack pack = Pack(folder,"a.txt","b.txt");

		pack.DoRestore(new[] {"a.txt","b.txt"},folder + "dst/");
		foreach (string n in new[] {"a.txt","b.txt"}) {
			Assert.Equal(n,File.ReadAllText(folder + "dst/" + n));
			Assert.Equal(Date,File.GetLastWriteTime(folder + "dst/" + n));
			File.Delete(folder + "dst/" + n);
			}

		pack.DoRestore("b.txt",folder + "dst/");
		pack.DoRestore(pack.List.Find("a.txt"),folder + "dst/");
		// Restoring by name and by index must bring back both files and nothing else.
		Assert.Equal(2,Directory.GetFiles(folder + "dst").Length);

		Assert.Throws<Exception>(() => pack.DoRestore("c.txt",folder + "dst/"));
		// With two items, 2 is one past the last valid index.
		Exception e = Assert.Throws<Exception>(() => pack.DoRestore(2,folder + "dst/"));
		Assert.Equal("Library.ArchivePack.DoRestore() - Invalid item number",e.Message);

		// A name that steps out of the folder
		pack.DoBackup(".." + Path.DirectorySeparatorChar + "a.txt",folder + "src/Sub/");
		// The backup reads src/a.txt through src/Sub/.., but the restore must refuse the name,
		// since it would write outside dst.
		e = Assert.Throws<Exception>(() => pack.DoRestore(".." + Path.DirectorySeparatorChar + "a.txt",folder + "dst/"));
		Assert.Contains("Invalid item name",e.Message);
	}

	[Fact]
	public void Remove()
	{
		string folder = Folder("remove");
		ArchivePack pack = Pack(folder,"a.txt","b.txt");
		Put(folder + "src/c.txt","b.txt");
		Put(folder + "src/d.txt","b.txt");
		pack.DoBackup(new[] {"c.txt","d.txt"},folder + "src/");

		// c.txt and d.txt share the stored content of b.txt
		pack.DoRemove("c.txt");
		// b.txt, c.txt and d.txt start from the same content, so removing the other two must leave
		// b.txt restorable.
		pack.DoRemove(new[] {"a.txt","d.txt"});

		pack = Load(folder + "test.arc");
		Assert.Equal(-1,pack.List.Find("a.txt"));
		pack.DoRestore("b.txt",folder + "dst/");
		Assert.Equal("b.txt",File.ReadAllText(folder + "dst/b.txt"));

		// Only b.txt is left, so index 1 is out of range, and a.txt is already gone.
		Assert.Throws<Exception>(() => pack.DoRemove(1));
		Assert.Throws<Exception>(() => pack.DoRemove("a.txt"));
	}

	[Fact]
	public void Progress()
	{
		string folder = Folder("progress");
		List<int> seen = new List<int>();
		foreach (string n in new[] {"a.txt","b.txt","c.txt"})
			Put(folder + "src/" + n,n);

		ArchivePack pack = new ArchivePack();
		pack.Make(folder + "test.arc","ID","Description");
		pack.Progress = p => {seen.Add(p); return true;};
		pack.DoBackup(new[] {"a.txt","b.txt","c.txt"},folder + "src/");
		// Three files must give more than one report, and the last report must be 100.
		Assert.True(seen.Count > 1);
		Assert.Equal(100,seen[seen.Count - 1]);

		seen.Clear();
		pack.DoRestore(new[] {"a.txt","b.txt","c.txt"},folder + "dst/");
		Assert.True(seen.Count > 1);
		Assert.Equal(100,seen[seen.Count - 1]);
	}

	[Fact]
	public void Compress()
	{
		long[] size = new long[2];
		ResCompress[] level = {ResCompress.None,ResCompress.High};

		for (int a = 0; a < 2; a++) {
			string folder = Folder("compress" + a);
			// About 90,000 characters of one repeated phrase, so the levels differ clearly in
			// size.
			Put(folder + "src/a.txt",string.Concat(System.Linq.Enumerable.Repeat("compressible text ",5000)));

			ArchivePack pack = new ArchivePack();
			pack.Compress = level[a];
			pack.Make(folder + "test.arc","ID","Description");
			pack.DoBackup("a.txt",folder + "src/");
			size[a] = new FileInfo(folder + "test.arc").Length;
			}

		// Only the relative size is checked: the High archive must be smaller than the None one.
		Assert.True(size[1] < size[0]);
	}

//--- Class end ---
}

// Namespace
}
