/*
 * Console tool that asks DeviceDetectFtdiComm for the connected devices while echoing its progress
 * messages, prints one aligned row per device, and exits with 0 when at least one device was
 * found, otherwise 1.
 */
using System;
using FtdiCommunitcationsLib;
using FtdiCommunitcationsLib.DataClasses;

namespace DeviceList
{
    /// <summary>
    /// Lists the devices attached to the FTDI USB ports with DeviceDetectFtdiComm and prints what it found.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            DeviceDetectFtdiComm detect = new DeviceDetectFtdiComm();
            detect.DoEventsWithReturn += delegate(string message)
            {
                // Empty messages are dropped and CRLF pairs flattened, so each message prints on
                // one line.
                if (message.Length > 0)
                    Console.WriteLine(message.Replace("\r\n", " "));
                return false;
            };

            ConnectedDeviceInfo[] devices = detect.GetConnectedDevices();

            Console.WriteLine("{0} device(s) found", devices.Length);
            foreach (ConnectedDeviceInfo device in devices)
                Console.WriteLine("{0,-18} FTDI serial {1,-10} part {2,-12} serial {3}", device.PrirovikDeviceType, device.FtdiSerialNumber, device.DevicePartNumber, device.DeviceSerialNumber);
            return devices.Length > 0 ? 0 : 1;
        }
    }
}
