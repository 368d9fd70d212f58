using System;
using System.Timers;
using System.Security.Permissions;

namespace FTD2XX_Net
{
    public unsafe partial class SharpFTD2XX
    {
        #region DeviceEnums

        /// <summary>
        /// Device type enumerated values used when querying device information.
        /// We need this to determine the device or type of device you wish to use.
        /// </summary>
        public enum FT_Device : uint
        {
			FT_DEVICE_232BM = 0,
			FT_DEVICE_232AM = 1,
			FT_DEVICE_100AX = 2,
            FT_DEVICE_2232C = 4,
            FT_DEVICE_2232H = 6,
            FT_DEVICE_4232H = 7,
            FT_DEVICE_232H = 8,
            FT_DEVICE_X_SERIES = 9,
            
			FT_DEVICE_232R = 5,
			FT_DEVICE_UNKNOWN = 3,

			// Virtual type reported for a device that is still enumerating (unknown type and no location yet)
			FT_ENUMERATING = 0xFE,

			// Special filter to detect all the devices of any type
            FT_ALL = 0xFF        
        }

        /// <summary>
        /// Useful flags for the FT_ListDevices function.
        /// </summary>
        public enum DeviceListFlags : uint
        {
            /// <summary>
            /// Return only the number of devices connected.
            /// </summary>
            FT_LIST_NUMBER_ONLY = 0x80000000,

            /// <summary>
            /// pvArg1 is interpreted as the index of the device to query.
            /// </summary>
            FT_LIST_BY_INDEX = 0x40000000,

            /// <summary>
            /// Return information about all connected devices.
            /// </summary>
            FT_LIST_ALL = 0x20000000
        }
        #endregion deviceEnums

        #region DeviceStructs
        /// <summary>
        /// Device info node as used by the FTDI library.
        /// Use this struct and the 
        /// FT_CreateDeviceInfoList, FT_GetDeviceInfoList, FT_GetDeviceInfoDetail function calls
        /// to extract details on the devices attached to the PC
        /// </summary>
        public struct Ft_DEVICE_LIST_INFO_NODE
        {
            /// <summary>
            /// Flags for the device
            /// </summary>
            public uint Flags;

            /// <summary>
            /// The device type (enumerated value)
            /// </summary>
            public uint Type;

            /// <summary>
            /// The device ID
            /// </summary>
            public uint ID;

            /// <summary>
            /// The device location ID. It is tied to the USB port the device is plugged into.
            /// </summary>
            public uint LocId;

            /// <summary>
            /// The driver handle of the device
            /// </summary>
            public void* ftHandle;
        };

        /// <summary>
        /// Details of a connected device, populated by the LoadDeviceList family of functions.
        /// </summary>
        public struct DeviceList
        {
            /// <summary>
            /// The device location on the USB bus
            /// </summary>
            public Int64 DeviceLocation;

            /// <summary>
            /// The device serial #
            /// </summary>
            public string DeviceSerialNumber;

            /// <summary>
            /// The index # of the device in the driver's device list
            /// </summary>
            public uint DeviceIndex;

            /// <summary>
            /// The driver handle value of the device
            /// </summary>
            public IntPtr FtHandle;
        }

 
        /// <summary>
        /// We use this to store device info details as reported by the driver.
        /// </summary>
        public class FtdiDeviceInfo
        {
            /// <summary>
            /// Device index
            /// </summary>
            public uint DeviceIndex = 0;

            /// <summary>
            /// Device Type 
            /// </summary>
            public FT_Device DeviceType = FT_Device.FT_DEVICE_UNKNOWN;

            /// <summary>
            /// Device location on the USB bus
            /// </summary>
            public uint DeviceLocation = 0;

            /// <summary>
            /// Device ID
            /// </summary>
            public uint DeviceId = 0;

            /// <summary>
            /// Device description
            /// </summary>
            public string Description = "";

            /// <summary>
            /// Device serial number
            /// </summary>
            public string SerialNumber = "";

            /// <summary>
            /// Driver handle value of the device
            /// </summary>
            public IntPtr FtHandle = IntPtr.Zero;
        }

        #endregion structs

        #region ReturnCodes

        /// <summary>
        /// FTD2XX.Net Return Codes specifying the reason for a failed transfer.
        /// </summary>
        public enum ReturnCodes : uint
        {
            /// <summary>
            /// The call succeeded.
            /// </summary>
            FtNet_OK = 0,

            /// <summary>
            /// An unexpected exception occurred
            /// </summary>
            FtNet_GenericError = 0x01,

            /// <summary>
            /// The FTD2XX driver DLL could not be loaded
            /// </summary>
            FtNet_DLLNotLoaded = 0x02		
        }
        #endregion ReturnCodes
    }
}
