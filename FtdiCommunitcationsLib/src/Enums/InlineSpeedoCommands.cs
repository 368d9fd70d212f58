/*
 * Single-byte command codes, each the ASCII code of the char in its comment; NotSet is 0x2B, so
 * default(InlineSpeedoCommands), which is 0, has no name.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum InlineSpeedoCommands
	{
        NotSet = 0x2B, // +
        ResetModule = 0x5A, // Z
        ReadMasterParm = 0x41, // A
        ReadPartInfo = 0x46, // F
        ReadVersionInfo = 0x47, // G
        ProgramMasterParam_V1 = 0x37, // 7
        ProgramMasterParam_V2 = 0x4D, // M
        ProgramApplication = 0x50, // P
        ProgramSerialNumInfo = 0x53, //S
        ValidateApplication = 0x56, // V
        OkToSendData = 0x3C, // <
        AllDataReceived = 0x3E, // >
                
        RunInternalTest = 0x30, // 0
	}
}
