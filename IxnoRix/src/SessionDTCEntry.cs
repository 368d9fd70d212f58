/*
 * Holds a trouble code string with an optional module number and converts 16-bit codes to their
 * letter-plus-hex text form.
 */
using System;

namespace IxnoRix
{
	public class SessionDTCEntry
	{
		public string DTCValue = "";
		/// <summary>
		/// All bits set is the default when no module is given.
		/// </summary>
		public UInt32 Module = 0xFFFFFFFF;

		public SessionDTCEntry()
		{
		}

		public SessionDTCEntry( string dtc )
		{
			DTCValue = dtc;
		}

		public SessionDTCEntry( string dtc, uint module )
		{
			DTCValue = dtc;
			Module = module;
		}

		public static string BufferToDTCString(ref byte[] buffer, int offset)
		{
			string dtcval = "";

			if (buffer != null && (buffer.Length - offset) >= 2)
			{
				dtcval = UInt16ToDTCString(MemoryHandler.GetUInt16FromBuffer(ref buffer, offset));
			}

			return(dtcval);
		}

		public static string UInt16ToDTCString(UInt16 dtcval)
		{
			string conversion = "";

			// The top two bits choose the letter and the low 14 bits give four hex digits, so
			// 0x4123 becomes "C0123".
			UInt16 modifier = (UInt16)((dtcval >> 14) & 0x3);

			switch(modifier)
			{
				case 0: conversion = "P"; break;
				case 1: conversion = "C"; break;
				case 2: conversion = "B"; break;
				case 3: conversion = "U"; break;
			}

			conversion += (dtcval & 0x3FFF).ToString("X4");

			return(conversion);
		}
	}
}
