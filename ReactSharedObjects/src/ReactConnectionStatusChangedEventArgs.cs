using System;

namespace ReactSharedObjects
{
    public class ReactConnectionStatusChangedEventArgs : System.EventArgs
    {
        private string mConnectedDeviceDescription = "";
        private bool mIsConnected = false;
        private ConnectionModes mConnectionMode = ConnectionModes.NotSet;
        private ReactConnectedDeviceTypes mDeviceType = ReactConnectedDeviceTypes.NotSetNotConnected;

        public ReactConnectionStatusChangedEventArgs(bool IsConnected, ReactConnectedDeviceTypes DeviceType, bool BootloaderConnect)
        {
            mIsConnected = IsConnected;
            mDeviceType = DeviceType;

            if (mIsConnected)
            {
                //since there are two dlls for the application and bootloader, we need to pass the mode and wathc for
                // the firmware version string from the device - when connected to the bootloader the version is bad
                if (BootloaderConnect)
                {
                    mConnectionMode = ConnectionModes.Bootloader;
                }
                else
                {
                    mConnectionMode = ConnectionModes.Application;
                }

                mConnectedDeviceDescription = "React Module Connected";
            }
            else
            {
                mConnectedDeviceDescription = "Unknown";
                mConnectionMode = ConnectionModes.NotSet;
            }
        }

        public ConnectionModes ConnectionMode
        {
            get { return mConnectionMode; }
        }

        public string ConnectedDeviceDescription
        {
            get { return mConnectedDeviceDescription; }
        }

        public bool IsConnected
        {
            get { return mIsConnected; }
        }

        public ReactConnectedDeviceTypes DeviceType
        {
            get { return mDeviceType; }
        }

    }
}
