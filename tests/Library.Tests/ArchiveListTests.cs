/*
 * Checks ArchiveList and ArchiveItem mostly in memory: markup from MarkupOut must read back
 * through MarkupIn unchanged, broken markup must fail with a markup error, Sort and Find must give
 * the expected order and indexes, and Write must refuse data whose CRC differs from the item's.
 */
using System;
using System.IO;
using Xunit;

using Library;

namespace Library.Tests
{
	//*** Item list: markup, sort and find; item: CRC check ***

	public class ArchiveListTests
	{

	/// <summary>
	/// Gives every item the same fixed dates, so items differ only in name and CRC.
	/// </summary>
	static ArchiveItem Item (string name, long crc)
	{
		ArchiveItem r = new ArchiveItem();
		r.Name = name;
		r.DateCreate = new DateTime(2001,2,3,4,5,6);
		r.DateWrite = new DateTime(2002,3,4,5,6,7);
		r.CRC = crc;
		return r;
	}

	[Fact]
	public void MarkupRoundTrip()
	{
		ArchiveList list = new ArchiveList();
		// The ID and description carry &, <, > and both kinds of quote, so the round trip has to
		// escape and unescape them.
		list.ID = "A&B <ID>";
		list.Description = "\"quoted\" & 'single'";
		list.DateCreate = new DateTime(2020,1,2,3,4,5);
		list.DateWrite = new DateTime(2021,6,7,8,9,10);
		list.Items.Add(Item("a.txt",0xCBF43926));
		list.Items.Add(Item("Sub\\b.txt",0));

		ArchiveList back = new ArchiveList();
		back.MarkupIn(list.MarkupOut());

		Assert.Equal(list.ID,back.ID);
		Assert.Equal(list.Description,back.Description);
		Assert.Equal(list.DateCreate,back.DateCreate);
		Assert.Equal(list.DateWrite,back.DateWrite);
		Assert.Equal(2,back.Items.Count);
		for (int a = 0; a < 2; a++) {
			ArchiveItem x = (ArchiveItem) list.Items[a], y = (ArchiveItem) back.Items[a];
			Assert.Equal(new object[] {x.Name,x.DateCreate,x.DateWrite,x.CRC},new object[] {y.Name,y.DateCreate,y.DateWrite,y.CRC});
			}
	}

	/// <summary>
	/// The first text breaks off inside a tag; the second is whole markup, but its CRC is no
	/// decimal number. Both must end in the same markup error.
	/// </summary>
	[Theory]
	[InlineData("<List ID=\"x\" >\r\n\t<Item Name=\"a.txt\" ")]
	[InlineData("<List ID=\"x\" >\r\n\t<Item Name=\"a.txt\" CRC=\"12ab\" />\r\n</List>\r\n")]
	public void MarkupInBroken (string text)
	{
		Exception e = Assert.Throws<Exception>(() => new ArchiveList().MarkupIn(text));
		Assert.StartsWith("Library.ArchiveList - Markup error",e.Message);
	}

	[Fact]
	public void SortAndFind()
	{
		ArchiveList list = new ArchiveList();
		list.Items.Add(Item("A\\z.txt",1));
		list.Items.Add(Item("b.txt",2));
		list.Items.Add(Item("Z.txt",3));
		list.Sort();

		// The expected order is not plain alphabetical on the full name: A\z.txt sorts last, and
		// Find answers with indexes in this sorted order, ignoring case.
		Assert.Equal(new[] {"b.txt","Z.txt","A\\z.txt"},Array.ConvertAll(list.Items.ToArray(),i => ((ArchiveItem) i).Name));
		Assert.Equal(1,list.Find("z.TXT"));
		Assert.Equal(-1,list.Find("c.txt"));
	}

	[Fact]
	public void WriteCRCMismatch()
	{
		string data = Path.GetTempFileName(), copy = data + ".copy";
		File.WriteAllText(data,"123456789");

		// 0xCBF43927 is one more than the name the Backup test expects for the same nine-digit
		// content, so the check has to fail.
		ArchiveItem item = Item("a.txt",0xCBF43927);
		Exception e = Assert.Throws<Exception>(() => item.Write(data,copy));
		Assert.Equal("Library.ArchiveItem.Write() - CRC mismatch",e.Message);
		File.Delete(data);
		File.Delete(copy);
	}

//--- Class end ---
}

// Namespace
}
