using System;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for FileWriteCompleteEventArgs.
	/// </summary>
	public class FileWriteCompleteEventArgs : EventArgs
	{

		#region Public Attributes
		/// <summary>
		/// Bytes Written to device
		/// </summary>
		public int TotalBytesWritten = 0;

		/// <summary>
		/// Bytes Destined for device.
		/// </summary>
		public int BytesToWrite = 0;

		/// <summary>
		/// Flag to denote write success.
		/// </summary>
		public bool Success = false;

		/// <summary>
		/// Flag to denote user canceled.
		/// </summary>
		public bool Canceled  = false;
		#endregion

		public FileWriteCompleteEventArgs()
		{

		}

	}
}
