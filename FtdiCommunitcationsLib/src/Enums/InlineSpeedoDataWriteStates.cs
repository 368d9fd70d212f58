/*
 * Steps of a data write, from checking for a connected device through building, encoding, sending
 * and validating packets to exit.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum InlineSpeedoDataWriteStates
	{
        NotSet,
        Start,
        CheckForConnectedDevice,
        SetInfoForDataWriteType,
        ProcessDataPacket,
        BuildProgPacket,
        EncodeData,
        SendWriteDataCmd,
        ReadWriteDataCmd,
        WritePacketData,
        ReadDataWasReceivedCmd,
        ReadDataWasValidCmd,
        TestIfWriteIsFinsihed,
        ValidateApplicationUpdate,
        VerifyVersionVersion,
        WriteComplete,
        Error,
        Success,
        PrepareForExit,
        Exit
	}
}
