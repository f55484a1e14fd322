using System;

namespace Library.Resources
{
	//*** Progress feedback callback ***

	public delegate bool ResFileProgress (int Percent);

// Namespace
}
