/*
 * Record of one attached device: its device type, the Ftdi serial, location, index and id, and the
 * device's own serial and part numbers, all starting at defaults.
 */
using System;

using FtdiCommunitcationsLib.Enums;

namespace FtdiCommunitcationsLib.DataClasses
{
    public class ConnectedDeviceInfo
    {
        public PrirovikDeviceTypes PrirovikDeviceType = PrirovikDeviceTypes.UnkownDevice;
        public string FtdiSerialNumber = "";
        public int FtdiLocation = -1;
        public int FtdiIndex = -1;
        public UInt32 FtdiDeviceId = 0;
        public string DeviceSerialNumber = "";
        public string DevicePartNumber = "";
    }
}
