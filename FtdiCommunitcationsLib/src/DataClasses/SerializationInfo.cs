/*
 * Holds a part number and a serial number as fixed 32-char arrays, along with a magic number and a
 * pad word. ToRawByteArray packs them into the 72-byte layout given by SizeOf. The setters fill
 * unused chars with 0xFF as an end marker, and the getters read up to that marker. ToRawByteArray
 * stops at either 0xFF or 0x00 and fills the rest with zeros.
 */
using System;
using System.Text;

namespace FtdiCommunitcationsLib.DataClasses
{
	public class  SerializationInfo
	{
		public const uint SizeOf = 72;	//4 + 32 + 32 + 4
		public const uint Max_Char_Size = 32;


		public UInt32 MagicNumber = 0;
		public char[] PartNumber = new char[Max_Char_Size];
		public char[] SerialNumber = new char[Max_Char_Size];
		public UInt32 Pad1 = 0;




		public byte[] ToRawByteArray
		{
			get { return (ConvertToByteArray()); }
		}

		/// <summary>
		/// Layout: MagicNumber at bytes 0 to 3, part number 4 to 35, serial number 36 to 67, Pad1
		/// 68 to 71; both numbers are written in the machine's byte order by BitConverter.
		/// </summary>
		private byte[] ConvertToByteArray()
		{
			byte[] LocalByteAr = new byte[SizeOf];
			byte[] LocalPartBytes = new byte[Max_Char_Size];
			byte[] LocalSerialBytes = new byte[Max_Char_Size];

			int index;


			for(int i = 0; i< LocalPartBytes.Length;i++ )
			{
				LocalPartBytes[i] = 0;
				LocalSerialBytes[i] = 0;
			}


			for( int i = 0; i < SerialNumber.Length; i++ )
			{
				// Copying ends at the first 0xFF or 0x00, so a serial set to "AB" gives 'A' and
				// 'B' followed by 30 zero bytes.
				if( (SerialNumber[i] == 0xFF) || (SerialNumber[i] == 0x00) ) break;
				LocalSerialBytes[i] = (byte)SerialNumber[i];
			}

			for( int i = 0; i < PartNumber.Length; i++ )
			{
				if( (PartNumber[i] == 0xFF) || (PartNumber[i] == 0x00) ) break;
				LocalPartBytes[i] = (byte)PartNumber[i];
			}



			index = 0;

			try
			{


				//Serialization Info
				Array.Copy(BitConverter.GetBytes(MagicNumber), 0, LocalByteAr, index, 4);
				index += 4;

				Array.Copy(LocalPartBytes, 0, LocalByteAr, index, LocalPartBytes.Length);
				index += LocalPartBytes.Length;
				Array.Copy(LocalSerialBytes, 0, LocalByteAr, index, LocalSerialBytes.Length);
				index += LocalSerialBytes.Length;

				Array.Copy(BitConverter.GetBytes(Pad1), 0, LocalByteAr, index, 4);
			}
			catch(Exception)
			{
			}
			return (LocalByteAr);
		}




		/// <summary>
		/// Sets the serial number first and the part number only if that worked; it returns true
		/// only when both succeed, and a failed part number leaves the new serial in place.
		/// </summary>
		public bool SetData(string PartNumberIn, string SerialNumberIn)
		{
			if( SetSerialNumber(SerialNumberIn) )
			{
				if( SetPartNumber( PartNumberIn ) )
				{
					return (true);
				}
			}
			return (false);
		}

		public bool SetPartNumber( string PartNumberIn )
		{
			bool success = false;

			// The array is replaced before the try, so a failed set still leaves a new, partly
			// filled array behind.
			PartNumber = new char[32];
			try
			{
				for( int i = 0; i < PartNumber.Length; i++ )
				{
					PartNumber[i] = (char)0xFF;
				}
				// Null input, or input longer than 32 chars, throws; the catch turns either into
				// false.
				for( int i =0; i < PartNumberIn.Length; i++ )
				{
					PartNumber[i] = PartNumberIn[i]; ;
				}
				success = true;
			}
			catch
			{
				success = false;
			}

			return (success);
		}

		public bool SetSerialNumber( System.UInt64 SerialNumberIn )
		{
			// The serial number is stored as decimal text, so 12345 becomes "12345".
			return( SetSerialNumber( SerialNumberIn.ToString() ) );
		}
		public bool SetSerialNumber( string SerialNumberIn )
		{
			bool success = false;

			SerialNumber = new char[32];
			try
			{
				for( int i = 0; i < SerialNumber.Length; i++ )
				{
					SerialNumber[i] = (char)0xFF;
				}
				for( int i =0; i < SerialNumberIn.Length; i++ )
				{
					SerialNumber[i] = SerialNumberIn[i]; ;
				}
				success = true;
			}
			catch
			{
				success = false;
			}

			return (success);
		}

		/// <summary>
		/// Only 0xFF ends the text here, so a 0x00 char is returned as part of the string, unlike
		/// in ToRawByteArray.
		/// </summary>
		public string GetPartNumber()
		{
			string LocalString = "";

			if( this.PartNumber != null && this.PartNumber.Length > 0 )
			{
				for( int i = 0; i < this.PartNumber.Length; i++ )
				{
					if( PartNumber[i] == 0xFF ) break;	//stop when end of string marker is found
					LocalString += PartNumber[i].ToString();
				}
			}
			return (LocalString);
		}

		public string GetSerialNumber()
		{
			string LocalString = "";

			if( this.SerialNumber != null && this.SerialNumber.Length > 0 )
			{
				for( int i = 0; i < this.SerialNumber.Length; i++ )
				{
					if( SerialNumber[i] == 0xFF ) break;	//stop when end of string marker is found
					LocalString += SerialNumber[i].ToString();
				}
			}
			return (LocalString);
		}

		/// <summary>
		/// Returns 0 for empty text or text that UInt64.Parse rejects, such as letters or a value
		/// above UInt64.MaxValue.
		/// </summary>
		public System.UInt64 GetSerialNumberUInt()
		{
			string LocalString = "";
			System.UInt64 SerialNumberUInt = 0;

			if( this.SerialNumber != null && this.SerialNumber.Length > 0 )
			{
				for( int i = 0; i < this.SerialNumber.Length; i++ )
				{
					if( SerialNumber[i] == 0xFF ) break;	//stop when end of string marker is found
					LocalString += SerialNumber[i].ToString();
				}
				if( LocalString.Length > 0 )
				{
					try
					{
						SerialNumberUInt = UInt64.Parse( LocalString );
					}
					catch
					{
						SerialNumberUInt = 0;
					}
				}
			}
			return (SerialNumberUInt);
		}

	}
}
