/*
 * Records a session error as text, with an optional message and an address that stays 0xFFFFFFFF
 * when none is given.
 */
using System;

namespace IxnoRix
{
	public class SessionErrorEntry
	{
		public string ErrorValue = "";
		public string ErrorMessage = "";
		public UInt32 ErrorAddress = 0xFFFFFFFF;

		public SessionErrorEntry()
		{
		}

		public SessionErrorEntry(string value)
		{
			ErrorValue = value;
		}

		public SessionErrorEntry(UInt32 error) : this(error, 0xFFFFFFFF)
		{
		}

		public SessionErrorEntry(UInt32 error, UInt32 address)
		{
			// Pads to four hex digits, so 0x1F gives "001F"; the message constructor below gives
			// "1F".
			ErrorValue = error.ToString("X4");
			ErrorAddress = address;
			ErrorMessage = "";
		}

		public SessionErrorEntry(UInt32 error, string message)
		{
			ErrorValue = error.ToString("X");
			ErrorAddress = 0xFFFFFFFF;
			ErrorMessage = message;
		}
	}
}
