/*
 * Result codes for reading version information; names and numbers match ReadPartInfoReturnCodes
 * one for one.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum ReadVersionInfoReturnCodes
    {
        NotSet = 0,
        TimedOut = 1,
        ErrorReadingData = 2,
        Success = 3,
        NotConnectedToModule = 4,
        ErrorDecoding = 5,
        ErrorConvertingToStruct = 6,
        Exception = 7
    }
}
