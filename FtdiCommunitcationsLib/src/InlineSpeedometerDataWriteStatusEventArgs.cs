/*
 * Event arguments carrying one free-text status message for an inline speedometer data write.
 */
using System;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for InlineSpeedometerDataWriteStatusEventArgs.
	/// </summary>
	public class InlineSpeedometerDataWriteStatusEventArgs : EventArgs
	{
		public string Message = "";

		public InlineSpeedometerDataWriteStatusEventArgs(string message)
		{
			Message = message;
		}
	}
}
