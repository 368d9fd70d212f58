/*
 * Event arguments that turn an inline speedometer device type into a display description and a
 * connection state, both fixed once in the constructor and only read back through getters.
 */
using System;
using FtdiCommunitcationsLib.Enums;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for InlineConnectionStatusChangedEventAts.
	/// </summary>
	public class InlineConnectionStatusChangedEventAts : EventArgs
	{
		/// <summary>
		/// These field defaults are overwritten on every path through the constructor.
		/// </summary>
		private InlineSpeedoConnectedDeviceTypes mConnectedDevice = InlineSpeedoConnectedDeviceTypes.NotSetNotConnected;
		private string mConnectedDeviceDescription = "";
		private ConnectionStates mConnectionState = ConnectionStates.NotConnected;
		
		/// <summary>
		/// Only InlineSpeedoV1 and InlineSpeedoV2 count as Connected; NotSetNotConnected and any
		/// other enum value give NotConnected, the latter with the description Unknown.
		/// </summary>
		public InlineConnectionStatusChangedEventAts(InlineSpeedoConnectedDeviceTypes connectedDevice)
		{
			mConnectedDevice = connectedDevice;
			if(connectedDevice ==  InlineSpeedoConnectedDeviceTypes.NotSetNotConnected)
			{
				mConnectedDeviceDescription = "Inline Module Not Connected or Detected";
				mConnectionState = ConnectionStates.NotConnected;
			}
			else if(connectedDevice == InlineSpeedoConnectedDeviceTypes.InlineSpeedoV1)
			{
				mConnectedDeviceDescription = "Connected to Inline Speedometer V1";
				mConnectionState = ConnectionStates.Connected;
			}
			else if(connectedDevice == InlineSpeedoConnectedDeviceTypes.InlineSpeedoV2)
			{
				mConnectedDeviceDescription = "Connected to Inline Speedometer V2";
				mConnectionState = ConnectionStates.Connected;
			}
			else
			{
				mConnectedDeviceDescription = "Unknown";
				mConnectionState = ConnectionStates.NotConnected;
			}
		}

		public string ConnectedDeviceDescription
		{
			get
			{
				return mConnectedDeviceDescription;
			}
		}

		public InlineSpeedoConnectedDeviceTypes ConnectedDeviceType
		{
			get
			{
				return mConnectedDevice;
			}
		}
		public ConnectionStates ConnectionState
		{
			get
			{
				return mConnectionState;
			}
		}

		/// <summary>
		/// True only when the constructor chose Connected, that is for the V1 or V2 device types.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				if(mConnectionState == ConnectionStates.Connected)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
	}
}
