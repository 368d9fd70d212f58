/*
 * Outcomes a connect attempt can report; NotSet is 0, the default.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum ConnectToDeviceReturnCodes
	{
		NotSet,
		DeviceNotPresent,
		CantOpenPort,
		CantConnectToDevice,
        Error,
        Connected,
        NotATesterBox,
        NotAppTestFirmware,
	}
}
