/*
 * Result codes for writing master parameters, covering program-mode entry, packet building,
 * encoding, acknowledgement and written-size checks as well as timeout and exception.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum WriteMasterParmReturnCodes
    {
        NotSet = 0,
        TimedOut = 1,
        ErrorWritingData = 2,
        ErrorEnteringProgramMode = 3,
        ErrorReadingAck = 4,
        ErrorBuildingPacket = 5,
        Success = 6,
        NotConnectedToModule = 7,
        ErrorChecksum = 8,
        ErrorEncoding = 9,
        ErrorConvertingToRawData = 10,
        ErrorIncorrectSizeWritten = 11,
        Exception = 12
    }
}
