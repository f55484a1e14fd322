using System;
using System.IO.Compression;

namespace Library.Resources
{
	//*** Compression level of stored sections ***

	public enum ResCompress
	{
	/// <summary>
	/// The values are CompressionLevel values, so ResFile casts one straight to the other.
	/// </summary>
	None = CompressionLevel.NoCompression,
	Low = CompressionLevel.Fastest,
	High = CompressionLevel.SmallestSize
	}

// Namespace
}
