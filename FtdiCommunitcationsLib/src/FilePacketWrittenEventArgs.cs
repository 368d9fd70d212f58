using System;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for FilePacketWrittenEventArgs.
	/// </summary>
	public class FilePacketWrittenEventArgs : EventArgs
	{

		#region Public attributes
		/// <summary>
		/// Total Bytes Written to destination device, in this write
		/// </summary>
		public int TotalBytesWritten = 0;

		/// <summary>
		/// Total Bytes requested to write
		/// </summary>
		public int TotalBytesToWrite = 0;

		/// <summary>
		/// Total bytes written in current packet.
		/// </summary>
		public int BytesWrittenInPacket = 0;
		#endregion

		public FilePacketWrittenEventArgs()
		{

		}

		public FilePacketWrittenEventArgs(int totalBytesWritten, int totalBytesToWrite,int bytesWrittenInPacket)
		{
			TotalBytesToWrite = totalBytesToWrite;
			TotalBytesWritten = totalBytesWritten;
			BytesWrittenInPacket = bytesWrittenInPacket;
		}
		


		#region Public Properties

		public int TotalKilobytesWritten
		{
			get
			{
				return (TotalBytesWritten/1024);
			}
		}

		public int TotalKilobytesToWrite
		{
			get
			{
				return (TotalBytesToWrite/1024);
			}
		}

		public int KiloBytesWrittenInPacket
		{
			get
			{
				return (BytesWrittenInPacket/1024);
			}
		}

		public int PercentageWritten
		{
			get
			{
				if(TotalBytesWritten==0)
				{
					return 0;
				}
				else
				{

					int perc = (int)(((float)TotalBytesWritten / (float)TotalBytesToWrite) * 100);
					if(perc < 0) { perc = 0; }
					if(perc > 100) { perc = 100; }
					return perc;
				}
				
			}
		}

		public int PercentageRemaining
		{
			get
			{
				return (100-PercentageWritten);
			}
		}
		#endregion

	}
}
