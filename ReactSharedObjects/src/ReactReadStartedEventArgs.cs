/*
 * Announces the start of a read with the expected byte count and a status message, both set once
 * by the constructor.
 */
using System;

namespace ReactSharedObjects
{
    public class ReactReadStartedEventArgs : System.EventArgs
    {
        private string mStatusText = "";
        private uint mTotalBytesToRead = 0;

        public ReactReadStartedEventArgs(uint TotalBytesToRead, string StatusText)
            : base()
        {
            mTotalBytesToRead = TotalBytesToRead;
            mStatusText = StatusText;
        }

        public uint TotalBytesToRead
        {
            get { return mTotalBytesToRead; }
        }

        /// <summary>
        /// Whole kilobytes by truncating division, so 1023 bytes gives 0.
        /// </summary>
        public uint TotalKilobytesToRead
        {
            get { return mTotalBytesToRead / 1024; }
        }

        public string StatusText
        {
            get { return mStatusText; }
        }
    }
}
