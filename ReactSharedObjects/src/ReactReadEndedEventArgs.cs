/*
 * Final report of a read transfer. It holds the bytes actually read, the bytes that were expected,
 * a status message and a success flag, all fixed at construction.
 */
using System;

namespace ReactSharedObjects
{
    public class ReactReadEndedEventArgs : System.EventArgs
    {
        private uint mTotalBytesRead = 0;
        private uint mTotalBytesToBeRead = 0;
        private string mStatusText = "";
        private Boolean mReadResult = false;

        public ReactReadEndedEventArgs(uint TotalBytesRead, uint TotalBytesToBeRead, string StatusText, Boolean Result) : base()
        {
            mTotalBytesRead = TotalBytesRead;
            mTotalBytesToBeRead = TotalBytesToBeRead;
            mStatusText = StatusText;
            mReadResult = Result;
        }

        /// <summary>
        /// Returned exactly as passed in and not derived from the byte counts, so a read can report
        /// success with fewer bytes than expected.
        /// </summary>
        public Boolean Result
        {
            get { return mReadResult; }
        }

        public uint TotalByteRead
        {
            get { return mTotalBytesRead; }
        }

        public uint TotalBytesToBeRead
        {
            get { return mTotalBytesToBeRead; }
        }

        /// <summary>
        /// Truncating division, so counts below 1024 show as 0.
        /// </summary>
        public uint TotalKilobytesRead
        {
            get { return mTotalBytesRead / 1024; }
        }

        public uint TotalKilobytesToBeRead
        {
            get { return mTotalBytesToBeRead / 1024; }
        }

        public string StatusText
        {
            get { return mStatusText; }
        }
    }
}
