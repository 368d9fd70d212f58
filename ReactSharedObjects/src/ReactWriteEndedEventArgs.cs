/*
 * Final report of a write transfer. The constructor stores the bytes actually written, the
 * expected total, a status message and the success flag, and the getters expose these along with
 * kilobyte versions.
 */
using System;

namespace ReactSharedObjects
{
    public class ReactWriteEndedEventArgs : System.EventArgs
    {
        private uint mActualTotalBytesWritten = 0;
        private uint mTotalBytesToBeWritten = 0;
        private string mStatusText = "";
        private bool mResult = false;

        public ReactWriteEndedEventArgs(uint ActualBytesWriten, uint TotalBytesToBeWritten, string StatusText, bool Result)
            : base()
        {
            mActualTotalBytesWritten = ActualBytesWriten;
            mTotalBytesToBeWritten = TotalBytesToBeWritten;
            mStatusText = StatusText;
            mResult = Result;
        }

        /// <summary>
        /// Returned exactly as passed in and not checked against the byte counts.
        /// </summary>
        public bool Result
        {
            get { return mResult; }
        }
        /// <summary>
        /// Truncating unsigned division, so 1536 bytes gives 1.
        /// </summary>
        public uint ActualKilobytesWriten
        {
            get { return mActualTotalBytesWritten/1024; }
        }

        public uint ActualBytesWritten
        {
            get { return mActualTotalBytesWritten;}
        }

        public uint TotalBytesToBeWritten
        {
            get { return mTotalBytesToBeWritten; }
        }

        public uint TotalKilobytesToBeWritten
        {
            get { return mTotalBytesToBeWritten / 1024; }
        }

        public string StatusText
        {
            get { return mStatusText; }
        }

    }
}
