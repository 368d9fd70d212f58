/*
 * Command codes; WriteProductionData becomes the last byte of the write packet that ProductionData
 * builds.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum InterceptorCommands
	{
        Connect = 0x5A, //Z
        Disconnect = 0x58, //X
        WiteTuneFile = 0x4D, //M
        Ack = 0x01,
        WriteApplication = 0x03,
        SetReprogramFlag = 0x0D,
        ReadProductionData = 0x10, //16
        WriteProductionData = 0x11 //17
	}
}
