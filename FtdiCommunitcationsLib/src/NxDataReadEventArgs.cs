using System;

namespace FtdiCommunitcationsLib
{
    public class NxDataReadEventArgs : EventArgs
    {
        /// <summary>
        /// Bytes Read from device.
        /// </summary>
        public UInt32 BytesRead = 0;
        /// <summary>
        /// Data Read from Device.
        /// </summary>
        public string Data = "";

        /// <summary>
        /// User should clear screen before displayingthis data
        /// </summary>
        public bool ClearScreen = false;

        public NxDataReadEventArgs(UInt32 bytesRead,string data,bool clearScreen)
            : base()
        {
            BytesRead = bytesRead;
            Data = data;
            ClearScreen = clearScreen;
        }
    }
}
