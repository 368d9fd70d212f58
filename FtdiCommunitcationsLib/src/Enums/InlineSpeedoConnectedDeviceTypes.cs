/*
 * Which speedometer version is attached; the zero default means not set or not connected.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum InlineSpeedoConnectedDeviceTypes
	{
        NotSetNotConnected,
        InlineSpeedoV1,
        InlineSpeedoV2,
        Unknown
	}
}
