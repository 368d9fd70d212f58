/*
 * Carries the progress of a packet-by-packet read as an immutable event payload. The constructor
 * stores the running total read, the expected total and the size of the latest packet. Each getter
 * then derives kilobyte counts and percentages from these values when it is read.
 */
using System;

namespace ReactSharedObjects
{
    public class ReactFilePacketReadEventArgs : System.EventArgs
    {
        private int mTotalBytesRead = 0;
        private int mTotalBytesToRead = 0;
        private int mBytesReadInPacket = 0;

        public ReactFilePacketReadEventArgs(int totalBytesRead, int totalBytesToRead, int bytesReadInPacket)
            : base()
        {
            mTotalBytesToRead = totalBytesToRead;
            mTotalBytesRead = totalBytesRead;
            mBytesReadInPacket = bytesReadInPacket;
        }

        public int TotalBytesRead
        {
            get { return mTotalBytesRead; }
        }

        public int TotalBytesToRead
        {
            get { return mTotalBytesToRead; }
        }

        public int BytesReadInPacket
        {
            get { return mBytesReadInPacket; }
        }

        /// <summary>
        /// Integer division truncates, so 1500 bytes reports 1 kilobyte and anything under 1024
        /// reports 0.
        /// </summary>
        public int TotalKilobytesRead
        {
            get { return mTotalBytesRead / 1024; }
        }

        public int TotalKilobytesToRead
        {
            get { return mTotalBytesToRead / 1024; }
        }

        public int KiloBytesReadInPacket
        {
            get { return mBytesReadInPacket / 1024; }
        }

        public int PercentageWritten
        {
            get
            {
                //if we have not wrote anything dont callculate
                if (mTotalBytesRead == 0)
                {
                    return 0;
                }
                else
                {
                    // Casting to float keeps the fraction, so 512 of 2048 bytes gives 0.25 * 100 =
                    // 25. The clamp below keeps a running total that overshoots the expected total
                    // at 100.
                    int returnValue = (int)(((float)mTotalBytesRead / (float)mTotalBytesToRead) * 100);

                    if (returnValue < 0)
                    {
                        returnValue = 0;
                    }
                    else if(returnValue > 100)
                    {
                        returnValue = 100;
                    }
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Built on the clamped PercentageWritten, so it stays within 0..100 and reads 100 until
        /// the first bytes are counted.
        /// </summary>
        public int PercentageRemaining
        {
            get { return 100 - PercentageWritten; }
        }
    }
}
