using System;
using System.Timers;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace FTD2XX_Net
{
    public unsafe partial class SharpFTD2XX
    {
        #region DLLImports
        /// <summary>
        /// This function will open the device at a given index. Opens the device if you already know the index #. Ignore SN, Desc ans Location Id details.
        /// </summary>
        /// <param name="deviceNumber">Device index # for device to open</param>
        /// <param name="pHandle">Returned created and non-zero FT_Handle from the driver</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_Open(int deviceNumber, void* pHandle);

        /// <summary>
        /// List the connected devices, or get information about one device, depending on the flags
        /// </summary>
        /// <param name="pArg1">First argument, its meaning depends on the flags</param>
        /// <param name="pArg2">Second argument, its meaning depends on the flags</param>
        /// <param name="Flags">See above</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_ListDevices(
          void* pArg1,
          void* pArg2,
          uint Flags
        );

        /// <summary>
        /// Open the instance of the device based on the WANTED flags and type
        /// </summary>
        /// <param name="DeviceLocation">Device Serial number, or description, or device location, as a pointer</param>
        /// <param name="pArg2">Control flags</param>
        /// <param name="pHandle">Returned created and non-zero FT_Handle from the driver</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_OpenEx(void* DeviceLocation,
            uint pArg2,
            void* pHandle);


        /// <summary>
        /// This will close the hardware device.
        /// </summary>
        /// <param name="pHandle">Handle of the device to close</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_Close(void* pHandle);
#region WriteFunctionPrototypes
        /// <summary>
        /// Set the speed, in Hz, of the serial data over the cable.
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <param name="BaudRate">Integral Frequency (Hz) of the serial data clock on the attached cable</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_SetBaudRate(
          void* ftHandle,
          uint BaudRate);

        /// <summary>
        /// Reset the device
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_ResetDevice(void* ftHandle);

        /// <summary>
        /// Reset the port the device is attached to
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_ResetPort(void* ftHandle);

        /// <summary>
        /// Set DTR control signal
        /// </summary>
        /// <param name="FtHandle">Handle of the open device</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_SetDtr(void* FtHandle);

        /// <summary>
        /// Clear DTR control signal
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_ClrDtr(void* ftHandle);

        /// <summary>
        /// Set the RTS control signal
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_SetRts(void* ftHandle);

        /// <summary>
        /// Clear the RTS control signal
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_ClrRts(void* ftHandle);

        /// <summary>
        /// Cycle the port the device is attached to, as if it was unplugged and plugged in again
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_CyclePort(void* ftHandle);

        /// <summary>
        /// Set serial data characterisitcs (standard set of serial port config properties)
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <param name="WordLength">Number of bits to utilize in a 'word' (group) of serial data</param>
        /// <param name="StopBits">Number of stop bits in the UART format</param>
        /// <param name="Parity">Parity setting</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_SetDataCharacteristics(
          void* ftHandle,
          [MarshalAs(UnmanagedType.U2)] FtWordLengths WordLength,
          [MarshalAs(UnmanagedType.U2)] FtStopBits StopBits,
          [MarshalAs(UnmanagedType.U2)] FtParity Parity);

        /// <summary>
        /// Set DTR/DSR, RTS/CTS, or XON/XOFF flow control
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <param name="FlowControl">DTR/DSR, RTS/CTS, or XON/XOFF flow control. Disabling flow control is also possible</param>
        /// <param name="XonChar">Character to be sent to indicate Ready to Send</param>
        /// <param name="XoffChar">Character to be sent to indicate Not Ready to Send</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_SetFlowControl(
          void* ftHandle,
          FtFlowControl FlowControl,
          [MarshalAs(UnmanagedType.U2)] UInt16 XonChar,
          [MarshalAs(UnmanagedType.U2)] UInt16 XoffChar);

        /// <summary>
        /// Purge unsent or unread data from the driver buffers
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <param name="PurgeType">What part of the buffer to purge? Rx, Tx or both Rx and Tx</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_Purge(void* ftHandle, FtPurge PurgeType);

#endregion WriteFunctionPrototypes

        #region ReadFunctionPrototypes
        /// <summary>
        /// Read data from the device
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <param name="lpBuffer">The buffer to read the data into</param>
        /// <param name="nBufferSize">Number of bytes to read</param>
        /// <param name="lpBytesReturned">Number of bytes actually returned by the driver</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_Read(
          void* ftHandle,
          byte* lpBuffer,
          uint nBufferSize,
          uint* lpBytesReturned);

        /// <summary>
        /// Write to the TxFifo of the device (writing to the device)
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <param name="lpBuffer">The array of data bytes to write to the device</param>
        /// <param name="nBufferSize">Number of bytes to write</param>
        /// <param name="lpBytesWritten">Actual number of bytes written</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_Write(
          void* ftHandle,
          byte* lpBuffer,
          uint nBufferSize,
          uint* lpBytesWritten);

        /// <summary>
        /// Set how long to wait for a read or a write to complete
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <param name="RxTimeout">Maximum time in mS to wait for a read to complete</param>
        /// <param name="TxTimeout">Maximum time in mS to wait for a write to complete</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_SetTimeouts(
          void* ftHandle,
          uint RxTimeout,
          uint TxTimeout);
#endregion ReadfunctionPrototypes

        /// <summary>
        /// Force a rescan of the device driver to detect new hardware
        /// </summary>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_Rescan();

        /// <summary>
        /// Force a reload of the driver for devices with the given VID and PID.
        /// </summary>
        /// <param name="vid">Vendor ID</param>
        /// <param name="pid">Product ID</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_Reload(UInt16 vid, UInt16 pid);

        /// <summary>
        /// Return the number of bytes ready to be read in the receive queue. Useful to know how many bytes can be
        /// read without waiting for more data to arrive.
        /// </summary>
        /// <param name="ftHandle">Handle of the open device</param>
        /// <param name="lpdwAmountInRxQueue">Fetch the number of bytes available in the receive queue</param>
        /// <returns>An FTD2XX status values. 0 on success.</returns>
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_GetQueueStatus(void* ftHandle,
          uint* lpdwAmountInRxQueue);

        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_CreateDeviceInfoList(void* pArg1);

        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_GetDeviceInfoDetail(
            uint dwIndex,
            uint* lpdwFlags, 
		    uint* lpdwType,
		    uint* lpdwID,
		    uint* lpdwLocId,
		    void* pcSerialNumber,	
            void* pcDescription, 
            ref IntPtr ftHandle);
        
        [DllImport("FTD2XX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_GetComPortNumber(void* ftHandle, ref int lplComPortNumber);
            #endregion DLLImports
    }
}
