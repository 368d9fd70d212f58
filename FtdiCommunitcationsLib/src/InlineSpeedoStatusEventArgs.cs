namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for InlineSpeedoStatusEventArgs.
	/// </summary>
	public class InlineSpeedoStatusEventArgs
	{
		#region public attributes
		/// <summary>
		/// Description of current opertion.
		/// </summary>
		public string StatusText = "";

		/// <summary>
		/// Minimum progress value for operation.
		/// </summary>
		public int ProgressMinValue = 0;
		/// <summary>
		/// Max progress value for current operation.
		/// </summary>
		public int ProgressMaxValue = 0;
		/// <summary>
		/// Current value of operation being performed.
		/// </summary>
		public int ProgressValue = 0;
		#endregion

		public InlineSpeedoStatusEventArgs()
		{
		}
		/// <summary>
		/// Create event args with only test, user will need to
		/// set Min, Mac, and Value attributes.
		/// </summary>
		public InlineSpeedoStatusEventArgs(string statusText) : 
			this(statusText,0)
		{

		}
		/// <summary>
		/// Create event with current Valiue, User will need to set min,
		/// and max values.
		/// </summary>
		/// <Param name="statusText">Text Describing current operation.</Param>
		/// <Param name="progressValue">Value for current operation.</Param>
		public InlineSpeedoStatusEventArgs(string statusText,int progressValue)
		{
			StatusText = statusText;
			ProgressValue = progressValue;
		}

		/// <summary>
		/// Create event with current Value, User will need to set min,
		/// and max values.
		/// </summary>
		/// <Param name="progressValue">Value for current operation.</Param>
	
		public InlineSpeedoStatusEventArgs(int progressValue)
		{

			ProgressValue = progressValue;
		}

	}
}
