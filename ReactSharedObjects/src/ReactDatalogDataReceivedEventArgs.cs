using System;

namespace ReactSharedObjects
{
    /// <summary>
    /// ReactDatalogDataReceivedEventArgs is a custom event args to return the Data Log data received from the react
    /// data log data returned is not packeted into a collection of bytes, but of custom toggle bit strct to facilitate the 
    /// packeting the data byte that is regular constructed of 2 bits for toggle, 2 bist for the mode and for the data point index
    /// </summary>
    public class ReactDatalogDataReceivedEventArgs : System.EventArgs
    {
        private int mMode = -1;
        private int mDataPointUpperIndex = -1;
        private byte mRawDataByteRxd = 0x0;

        public int Mode
        {
            get
            {
                return mMode;
            }
        }

        public int DataPointUpperIndex
        {
            get
            {
                return mDataPointUpperIndex;
            }
        }

        public byte RawDataByteRxd
        {
            get
            {
                return mRawDataByteRxd;
            }
        }

        public ReactDatalogDataReceivedEventArgs(byte DataIn)
        {
            mRawDataByteRxd = DataIn;

            //0b111111 - mask for the data point upper index, last 6 bits of the byte
            mDataPointUpperIndex = DataIn & 0x3F;

            //first shift the byte 6 bits to eliminate the data index
            //and then and it with 0b011 to mask the toggle bits and kill them
            // add 1 to ths so that 0 == invalid
            mMode = ((DataIn >> 6) & 0x3) + 1;
        }
    }
}
