using System;
using System.IO.Hashing;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* CRC-32                                                                       *
	//*                                                                              *
	//********************************************************************************

	//*** CRC-32 (IEEE, as zip has it) of a run of data *** Public class ***

	public class CRC32
	{

//--- Table info ---------------------------------------------------
//------------------------------------------------------------------

	// Unsigned 32 bit value, set by Stop()

	public long CRC;

	/// <summary>
	/// Null until Start(), so calling DoData() or Stop() before Start() throws.
	/// </summary>
	private Crc32 Hash;


//--- Operation ----------------------------------------------------
//------------------------------------------------------------------

	//*** Begin ***

	public void Start()
	{
	Hash = new Crc32();
	CRC = 0;
	}

	//*** Add data ***

	public void DoData (byte[] buf, int count)
	{
	// Only the first count bytes are hashed, so a partly filled read buffer can be passed whole.
	Hash.Append(new ReadOnlySpan<byte>(buf,0,count));
	}

	//*** End ***

	public void Stop()
	{
	// Reads the value without resetting it, so later DoData() calls keep adding to the same run.
	CRC = Hash.GetCurrentHashAsUInt32();
	}


//--- Class end ---
}

// Namespace
}
