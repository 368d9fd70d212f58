/*
 * Event arguments carrying one free-text status message for an inline speedometer master parameter
 * write.
 */
using System;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for InlineSpeedometerMasterParmWriteEventArgs.
	/// </summary>
	public class InlineSpeedometerMasterParmWriteEventArgs : EventArgs
	{
		public string Message = "";

		public InlineSpeedometerMasterParmWriteEventArgs(string message)
		{
			Message = message;
		}

	}
}
