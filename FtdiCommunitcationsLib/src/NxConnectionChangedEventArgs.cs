/*
 * Event arguments reporting a connection change as one read-only flag, set once by the
 * constructor.
 */
using System;

namespace FtdiCommunitcationsLib
{
    public class NxConnectionChangedEventArgs : EventArgs
    {
        private bool mIsConnected = false;

        public NxConnectionChangedEventArgs(bool Connected)
        {
            mIsConnected = Connected;
        }

        public bool IsConnected
        {
            get { return mIsConnected; }
        }
    }
}
