/*
 * Event arguments reporting how many bytes wait in a read queue; only code in the same assembly
 * can set the count, while the public parameterless constructor leaves it at 0.
 */
using System;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for NxReadDataInQueEvenArgs.
	/// </summary>
	public class NxReadDataInQueEvenArgs : EventArgs
	{
		#region Private Attributes

		private int mNumberOfBytesInQue = 0;

		#endregion

		public NxReadDataInQueEvenArgs()
		{
		}

		#region Internal Constructor
		internal NxReadDataInQueEvenArgs(int NumBytesInQue)
		{
			mNumberOfBytesInQue = NumBytesInQue;
		}
		#endregion

		#region Public Properties
		public int NumberOfByterInque
		{
			get
			{
				return mNumberOfBytesInQue;
			}
		}

		#endregion 

	}
}
