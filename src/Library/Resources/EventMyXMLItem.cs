using System;

namespace Library.Resources
{
	//*** Markup item callback, once for each tag ***

	public delegate void EventMyXMLItem (object user, object item);

// Namespace
}
