/*
 * Fills a device identity record of part, serial and version strings from one of two binary
 * layouts, read through MemoryHandler. The update-structure path sets only part and serial and
 * marks the other versions "N/A". The image path also decodes version numbers and builds dotted
 * version strings from them. Each setter leaves every field untouched when its buffer check fails,
 * so callers keep whatever values were there before.
 */
using System;

namespace IxnoRix
{
	public class DeviceIdentity
	{
		public string Part = "";
		public string Serial = "";
		public string HardwareVersion = "";
		public string BootloaderVersion = "";
		public string DatabaseVersion = "";
		public string DataImageVersion = "";
		public string ApplicationVersion = "";
		public string ApplicationVersionText = "";
		public string PriorApplicationVersion = "";

		public DeviceIdentity()
		{
		}

		/// <summary>
		/// Needs at least 76 bytes from offset; part is read at offset+12 and serial at offset+28.
		/// </summary>
		public void SetIdentityFromHTUpdateStructure(ref byte[] buffer, int offset)
		{
			if (buffer != null && (buffer.Length - offset) >= 76)
			{
				Part = MemoryHandler.GetStringFromBuffer(ref buffer, offset + 12);
				Serial = MemoryHandler.GetStringFromBuffer(ref buffer, offset + 28);
				BootloaderVersion = "N/A";
				DatabaseVersion = "N/A";
				DataImageVersion = "N/A";
				ApplicationVersionText = "N/A";
				ApplicationVersion = "N/A";
			}
		}

		/// <summary>
		/// Acts only on a buffer of exactly 13696 bytes; any other length changes nothing.
		/// </summary>
		public void SetIdentityFromPCLImage(ref byte[] buffer)
		{
			if (buffer != null && buffer.Length == 13696)
			{
				string imageversion = MemoryHandler.GetStringFromBuffer(ref buffer, 1280);
				string[] verparts = imageversion.Split(new Char[] { '.' });

				UInt32 dbmajor = MemoryHandler.GetUInt32FromBuffer(ref buffer, 1248);
				UInt32 dbminor = MemoryHandler.GetUInt32FromBuffer(ref buffer, 1252);
				UInt32 swmajor = MemoryHandler.GetUInt32FromBuffer(ref buffer, 1262);
				UInt32 swminor = MemoryHandler.GetUInt32FromBuffer(ref buffer, 1266);

				string blminor = "xxx";

				Part = MemoryHandler.GetStringFromBuffer(ref buffer, 1152);
				Serial = MemoryHandler.GetStringFromBuffer(ref buffer, 1184);

				// Five dot-separated parts, e.g. "a.b.c.d.e", give bootloader "c" and database
				// "e"; any other count leaves blminor as "xxx" for the composed version.
				if (verparts.Length == 5)
				{
					BootloaderVersion = verparts[2];
					blminor = BootloaderVersion;
					DatabaseVersion = verparts[4];
				}
				else
				{
					BootloaderVersion = "N/A";
					DatabaseVersion = "N/A";
				}

				DataImageVersion = imageversion;
				ApplicationVersionText = imageversion;
				// With software 3 and 1, bootloader "7" and database 2 and 5, this yields
				// "3.1.7.2.5".
				ApplicationVersion = swmajor.ToString() + "." + swminor.ToString() + "." + blminor + "." + dbmajor.ToString() + "." + dbminor.ToString();

				dbmajor = MemoryHandler.GetUInt32FromBuffer(ref buffer, 1312);

				// A zero word at 1312 leaves PriorApplicationVersion as it was; otherwise it is
				// rebuilt from the second block with "xxx" in the bootloader place.
				if (dbmajor != 0)
				{
					dbminor = MemoryHandler.GetUInt32FromBuffer(ref buffer, 1316);
					swmajor = MemoryHandler.GetUInt32FromBuffer(ref buffer, 1326);
					swminor = MemoryHandler.GetUInt32FromBuffer(ref buffer, 1330);

					PriorApplicationVersion = swmajor.ToString() + "." + swminor.ToString() + ".xxx." + dbmajor.ToString() + "." + dbminor.ToString();
				}
			}
		}
	}
}
