/*
 * Immutable progress payload for one written packet. It holds unsigned byte counts for the running
 * total, the expected total and the latest packet, and computes kilobyte and percentage views each
 * time they are read.
 */
using System;

namespace ReactSharedObjects
{
    public class ReactFilePacketWrittenEventArgs : System.EventArgs
    {
        private uint mActualBytesWritten = 0;
        private uint mTotalBytesToWrite = 0;
        private uint mBytesWrittenInPacket = 0;

        public ReactFilePacketWrittenEventArgs(uint actualBytesWritten, uint totalBytesToWrite, uint bytesWrittenInPacket)
            : base()
        {
            mTotalBytesToWrite = totalBytesToWrite;
            mActualBytesWritten = actualBytesWritten;
            mBytesWrittenInPacket = bytesWrittenInPacket;
        }

        public uint ActualBytesWritten
        {
            get { return mActualBytesWritten; }
        }

        public uint TotalBytesToBeWritten
        {
            get { return mTotalBytesToWrite; }
        }

        /// <summary>
        /// Unsigned integer division truncates toward zero, so 2047 bytes reports 1 kilobyte.
        /// </summary>
        public uint ActualKilobytesWritten
        {
            get { return mActualBytesWritten / 1024; }
        }

        public uint TotalKilobytesToWrite
        {
            get { return mTotalBytesToWrite / 1024; }
        }
        public uint KiloBytesWrittenInPacket
        {
            get { return mBytesWrittenInPacket / 1024; }
        }

        public uint BytesWrittenInPacket
        {
            get { return mBytesWrittenInPacket; }
        }

        public int PercentageWritten
        {
            get
            {
                //if we have not wrote anything dont callculate
                if (ActualBytesWritten == 0)
                {
                    return 0;
                }
                else
                {
                    // Both counts are cast to float before dividing, so 300 of 1200 bytes gives 25
                    // instead of the 0 an unsigned integer division would give. The clamp keeps a
                    // total that overshoots the expected size at 100.
                    int returnValue = (int)(((float)ActualBytesWritten / (float)mTotalBytesToWrite) * 100);
                    if(returnValue < 0)
                    {
                        returnValue = 0;
                    }
                    else if (returnValue > 100)
                    {
                        returnValue = 100;
                    }
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Because PercentageWritten is clamped, this also stays within 0..100 and reads 100 until
        /// the first bytes are counted.
        /// </summary>
        public int PercentageRemaining
        {
            get { return 100 - PercentageWritten; }
        }
    }
}
