using System;
using System.Globalization;

namespace Library.Resources
{
	//********************************************************************************
	//*                                                                              *
	//* CONVERSION                                                                   *
	//*                                                                              *
	//********************************************************************************

	//*** Conversion of values to and from markup text *** Public class ***

	public static class MyConvert
	{

//--- Constants ----------------------------------------------------
//------------------------------------------------------------------

	// Dates are kept to the second, whatever the culture

	private const string DateFormat = "yyyy-MM-dd HH:mm:ss";


//--- Conversion ---------------------------------------------------
//------------------------------------------------------------------

	//*** Date to text ***

	public static string ToString (DateTime the_date)
	{
	// Fractions of a second are dropped, so a date read back compares equal only if it had none.
	// The invariant culture keeps the separators fixed.
	return the_date.ToString(DateFormat,CultureInfo.InvariantCulture);
	}

	//*** Text to date ***

	public static DateTime ToDateTime (string the_text)
	{
	// Text in any other form, even without the seconds, throws FormatException.
	return DateTime.ParseExact(the_text,DateFormat,CultureInfo.InvariantCulture);
	}

	//*** Number to text ***

	public static string ToString (long the_value)
	{
	// Invariant culture: no group separators, and the minus sign is always "-".
	return the_value.ToString(CultureInfo.InvariantCulture);
	}


//--- Class end ---
}

// Namespace
}
