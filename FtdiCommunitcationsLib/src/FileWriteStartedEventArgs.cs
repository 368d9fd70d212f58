using System;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for FileWriteStartedEventArgs.
	/// </summary>
	public class FileWriteStartedEventArgs : EventArgs
	{

		#region Public Attributes
		/// <summary>
		/// Total Bytes destined for device.
		/// </summary>
		public int TotalBytesToWrite = 0;
		#endregion

		public FileWriteStartedEventArgs()
		{
		}

		public FileWriteStartedEventArgs(int totalBytesToWrite)
		{
			TotalBytesToWrite = totalBytesToWrite;
		}
	}
}
