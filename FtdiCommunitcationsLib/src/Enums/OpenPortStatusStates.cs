/*
 * States for opening a port, from resetting and closing the device through loading the device
 * list, opening and finding it.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum OpenPortStatusStates
	{
        NotSet,
        Start,
        ResetDevice,
        CloseDevice,
        LoadDeviceList,
        OpenDevice,
        DeviceNotFound,
        DeviceFound,
        PrepareForExit,
        Error,
        Exit
	}
}
