using System;
using System.Timers;
using System.Security.Permissions;

namespace FTD2XX_Net
{
    public unsafe partial class SharpFTD2XX
    {
        #region Enumeration List
		#region FT_STATUS
		/// <summary> 
		/// FTDI Device status codes returned by callable method from the FTData2XX driver dll.
		/// </summary>
		public enum FtStatus : uint
		{
			/// <summary> 
			/// Call was successful
			/// </summary>
			FT_OK = 0,			
			/// <summary> 
			/// Handle is invalid (probably device not opened)
			/// </summary>
			FT_INVALID_HANDLE,	
			/// <summary> 
			/// Device not found
			/// </summary>
			FT_DEVICE_NOT_FOUND,		
			/// <summary> 
			/// Device has not been opened
			/// </summary>
			FT_DEVICE_NOT_OPENED,		
			/// <summary> 
			/// I/O error
			/// </summary>
			FT_IO_ERROR,				
			/// <summary> Insufficient resources
			/// </summary>	
			FT_INSUFFICIENT_RESOURCES,	
			/// <summary> Invalid parameter
			/// </summary>
			FT_INVALID_PARAMETER,		
			/// <summary> Invalid baud rate
			/// </summary>			 
			FT_INVALID_BAUD_RATE,		
			/// <summary> Device not opened for erase
			/// </summary>
			FT_DEVICE_NOT_OPENED_FOR_ERASE,	
			/// <summary> Device not opened for write
			/// </summary>
			FT_DEVICE_NOT_OPENED_FOR_WRITE,	
			/// <summary> Failed to write to the device
			/// </summary>
			FT_FAILED_TO_WRITE_DEVICE,		
			/// <summary> EEPROM read failed
			/// </summary>
			FT_EEPROM_READ_FAILED,			
			/// <summary> EEPROM write failed
			/// </summary>
			FT_EEPROM_WRITE_FAILED,			
			/// <summary> EEPROM erase failed
			/// </summary>
			FT_EEPROM_ERASE_FAILED,			
			/// <summary> EEPROM not present
			/// </summary>
			FT_EEPROM_NOT_PRESENT,			
			/// <summary> EEPROM not programmed
			/// </summary>
			FT_EEPROM_NOT_PROGRAMMED,	
			/// <summary> Invalid arguments
			/// </summary>
			FT_INVALID_ARGS,					
			/// <summary> Operation not supported
			/// </summary>
			FT_NOT_SUPPORTED,					
			/// <summary> Other error
			/// </summary>
			FT_OTHER_ERROR						 
		};
		#endregion FT_STATUS

		#region FT_BITS
		/// <summary>
		/// Word length used when configuring the UART 
		/// </summary>
		public enum FtWordLengths : ushort
		{
			/// <summary>
			/// 8 bits used for UART
			/// </summary>
			FT_BITS_8 = (byte)8,	
			/// <summary>
			/// 7 bits used for UART 
			/// </summary>
			FT_BITS_7 = (byte)7,
			/// <summary>
			/// 6 bits used for UART 
			/// </summary>
			FT_BITS_6 = (byte)6,
			/// <summary>
			/// 5 bits used for UART 
			/// </summary>
			FT_BITS_5 = (byte)5,
		};
		#endregion FT_BITS

		#region FT_STOP_BITS
		/// <summary>
		/// Number of stop bits used when configuring the UART
		/// </summary>
		public enum FtStopBits : ushort
		{
			/// <summary>
			/// 1 stop bit
			/// </summary>
			FT_STOP_BITS_1 = 0,		
			/// <summary>
			/// 1.5 stop bits
			/// </summary>
			FT_STOP_BITS_1_5 = 1,	
			/// <summary>
			/// 2 stop bits
			/// </summary>
			FT_STOP_BITS_2 = 2,		
		};
		#endregion FT_STOP_BITS

		#region FT_PARITY
		/// <summary>
		/// Even, Odd, or non parity bit for UART
		/// </summary>
		public enum FtParity : ushort
		{
			/// <summary>
			/// No parity
			/// </summary>
			FT_PARITY_NONE = 0,	
			/// <summary>
			/// Odd parity
			/// </summary>
			FT_PARITY_ODD = 1,	
			/// <summary>
			/// Even parity
			/// </summary>
			FT_PARITY_EVEN = 2,	
			/// <summary>
			/// Mark parity (parity bit always 1)
			/// </summary>
			FT_PARITY_MARK = 3,
			/// <summary>
			/// Space parity (parity bit always 0)
			/// </summary>
			FT_PARITY_SPACE = 4		
		};
		#endregion FT_PARITY

		#region FT_FLOW_CONTROL
		/// <summary>
		/// What type of data flow control is to be used.
		/// </summary>
		public enum FtFlowControl : ushort
		{
			/// <summary>
			/// No flow control
			/// </summary>
			FT_FLOW_NONE = 0x0000,

			/// <summary>
			/// RTS/CTS hardware handshaking
			/// </summary>
			FT_FLOW_RTS_CTS = 0x0100,	

			/// <summary>
			/// DTR/DSR hardware handshaking
			/// </summary>
			FT_FLOW_DTR_DSR = 0x0200,	

			/// <summary>
			/// XON/XOFF software handshaking
			/// </summary>
			FT_FLOW_XON_XOFF = 0x0400	
	
		};
		#endregion XON_XOFF

		#region OpenExFlags
		/// <summary>
		/// How FT_OpenEx interprets its first argument
		/// </summary>
		public enum FtOpenExFlags : uint
		{
			/// <summary>
			/// Points to unique device serial number
			/// </summary>
			FT_OPEN_BY_SERIAL_NUMBER = 0x00000001,	
			/// <summary>
			/// Points to the device description
			/// </summary>
			FT_OPEN_BY_DESCRIPTION = 0x00000002,			 
			/// <summary>
			/// Points to physcial hardware port location
			/// </summary>
			FT_OPEN_BY_LOCATION = 0x00000004			
		};
		#endregion OPEN_EX_FLAG

		#region PURGE_CONTROLS
		/// <summary>
		/// Which driver buffers to purge
		/// </summary>
		public enum FtPurge : uint
		{
			/// <summary>
			/// Purge the receive buffer
			/// </summary>
			FT_PURGE_RX = 0x00000001,	

			/// <summary>
			/// Purge the transmit buffer
			/// </summary>
			FT_PURGE_TX = 0x00000002,	

			/// <summary>
			/// Purge both sides
			/// </summary>
			FT_PURGE_ALL = 0x00000003	

		};
		#endregion PURGE_CONTROLS
	
		#region FT_LISTDEVICES
		/// <summary>
		/// Flags for the FT_ListDevices function
		/// </summary>
		public enum FtListDevices : uint
		{
			/// <summary>
			/// Return only the number of devices connected
			/// </summary>
			FT_LIST_NUMBER_ONLY = 0x80000000,

			/// <summary>
			/// Return information about the device at a given index
			/// </summary>
			FT_LIST_BY_INDEX = 0x40000000,

			/// <summary>
			/// Return information about all connected devices
			/// </summary>
			FT_LIST_ALL = 0x20000000	
		};
		#endregion FT_LISTDEVICES
        #endregion Enumerations
    }
}
