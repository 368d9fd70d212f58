/*
 * Pairs a firmware image with its version text; FileSize is the image length, and the constructor
 * keeps the caller's array itself, not a copy.
 */
using System;

namespace FtdiCommunitcationsLib.DataClasses
{
	public class InlineSpeedometerFirmwareUpdateInfo
	{
		public byte[] BinaryFile = new byte[0];
		public string Version = "";

		public int FileSize
		{
			get { return(BinaryFile.Length); }
		}

		public InlineSpeedometerFirmwareUpdateInfo()
		{

		}

		public InlineSpeedometerFirmwareUpdateInfo(byte[] FileIn, string FileVersion)
		{
			BinaryFile = FileIn;
			Version = FileVersion;
		}
	}
}
