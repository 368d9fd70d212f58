/*
 * Announces the start of a write with the total bytes to write and a status message, both fixed at
 * construction.
 */
using System;

namespace ReactSharedObjects
{
    public class ReactWriteStartedEventArgs : System.EventArgs
    {
        private string mStatusText = "";
        private uint mTotalBytesToWrite = 0;

        public ReactWriteStartedEventArgs(uint TotalBytesToWrite, string StatusText)
            : base()
        {
            mTotalBytesToWrite = TotalBytesToWrite;
            mStatusText = StatusText;
        }

        /// <summary>
        /// Rounds down, so 3000 bytes reports 2 kilobytes.
        /// </summary>
        public uint TotalKilobytesToWrite
        {
            get { return mTotalBytesToWrite / 1024; }
        }

        public uint TotalBytesToWrite
        {
            get { return mTotalBytesToWrite; }
        }

        public string StatusText
        {
            get { return mStatusText; }
        }
    }
}
