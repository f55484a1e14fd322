using System;
using System.IO;

using Library.Resources;

namespace Library
{
	//********************************************************************************
	//*                                                                              *
	//* ARCHIVE ITEM                                                                 *
	//*                                                                              *
	//********************************************************************************

	//*** Archive Item Handler *** Public class ***

	public class ArchiveItem
	{

//--- Construction -------------------------------------------------
//------------------------------------------------------------------

	public ArchiveItem()
	{
		// Starts with an empty name, both dates at tick 0 and CRC 0.
		Reset();
	}


//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	public string Name;

	public DateTime DateCreate;

	public DateTime DateWrite;

	public long CRC;


//--- Generate -----------------------------------------------------
//------------------------------------------------------------------

	//*** Reset archive item to default state ***

	public void Reset()
	{
		Name = string.Empty;
		DateCreate = new DateTime(0);
		DateWrite = new DateTime(0);
		CRC = 0;
	}

	//*** Get name from CRC-32 ***

	public string GetName()
	{
		// Section name derived from the CRC: uppercase hex padded to eight digits, so CRC 0x1A2B
		// gives "00001A2B". Items with equal content get equal names.
		return CRC.ToString("X").PadLeft(8,'0');
	}

	//*** Read from external file ***
	//
	// Reads not the whole file, but a file copy which is made
	// in the temporary folder
	//

	public void Read (string full_in, string full_out)
	{

	// Dates pass through the MyConvert text form, so the stored value matches what the list markup
	// keeps.
	DateCreate = MyConvert.ToDateTime(MyConvert.ToString(File.GetCreationTime(full_in)));
	DateWrite = MyConvert.ToDateTime(MyConvert.ToString(File.GetLastWriteTime(full_in)));

	CRC32 check = new CRC32();
	check.Start();

// Variables
long size; int want, size_max;
FileStream file;

// Copies in chunks of at most 4096 * 1024 bytes; a 10 MiB file goes as 4, 4 and 2 MiB. An empty
// file yields an empty copy.
byte[] buf;
int read_n;

// Open
file = new FileStream(full_in,System.IO.FileMode.Open,System.IO.FileAccess.Read);
FileStream file_out = new FileStream(full_out,System.IO.FileMode.Create,System.IO.FileAccess.Write);

// File size
size = file.Length;

// Set max buffer size
size_max = 4096 * 1024;

// Read
while (size > 0) {

	// Set chunk size
	want = (int) Math.Min(size,size_max);

	// Allocate memory
	buf = new byte [want];

	// Read
	read_n = file.Read(buf,0,want);

	// Write
	file_out.Write(buf,0,want);

	// Check
	check.DoData(buf,want);


	// Next chunk
	size -= want;

	} // Next chunk, until all data is read


// Close
file.Close();
file_out.Close();

// Stop comes after the last chunk, so the CRC covers exactly the bytes written to full_out.
check.Stop();
CRC = check.CRC;

	// Done
	}


	//*** Write to external file ***
	//
	// Writes not the whole file, but a file copy which is made in
	// the temporary folder, after writing it is moved to its real folder
	//

	public void Write (string full_in, string full_out)
	{

	CRC32 check = new CRC32();
	check.Start();

// The read-only flag is cleared first because FileMode.Create cannot open a read-only file for
// writing.
try {

	// Clear read only attribute
	if (File.Exists(full_out))
		if ((File.GetAttributes(full_out) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			File.SetAttributes(full_out,File.GetAttributes(full_out) & ~FileAttributes.ReadOnly);

// Variables
long size; int want, size_max;
FileStream file, file_out;

byte[] buf;
int read_n;

// Open files
file = new FileStream(full_in,System.IO.FileMode.Open,System.IO.FileAccess.Read);
file_out = new FileStream(full_out,System.IO.FileMode.Create,System.IO.FileAccess.Write);

// File size
size = file.Length;

// Set max buffer size
size_max = 4096 * 1024;

// Read
while (size > 0) {

	// Set chunk size
	want = (int) Math.Min(size,size_max);

	// Allocate buffer
	buf = new byte [want];

	// Read
	read_n = file.Read(buf,0,want);

	// Write
	file_out.Write(buf,0,want);

	// Check
	check.DoData(buf,want);


	// Next chunk
	size -= want;

	} // Next chunk, until all data is read


// Close
file.Close();
file_out.Close();

// Dates
File.SetCreationTime(full_out,DateCreate);
// Dates are set after the stream is closed, since writing through the stream changes the last
// write time.
File.SetLastWriteTime(full_out,DateWrite);

} catch (Exception e) {
	throw new Exception("Library.ArchiveItem.Write() - Write failure {" + e.Message + "}");
	} // Error

	check.Stop();
	// The check runs outside the try, so a mismatch is not rewrapped. full_out is already written
	// and dated when it throws.
	if (CRC != check.CRC)
		throw new Exception("Library.ArchiveItem.Write() - CRC mismatch");


	// Done
	}


// Class
}

// Namespace
}
