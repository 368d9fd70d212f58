/*
 * Result codes for a data read; Success is 4, and zero, NotSet, is the default before any outcome
 * is assigned.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum ReadDataReturnCodes
    {
        NotSet = 0,
        TimedOut = 1,
        ZeroBytesReturned = 2,
        IncorrectByterRead = 3,
        Success = 4,
        UnableToConnect = 5,
        ErrorChecksum = 6,
        ErrorDecoding = 7,
        ErrorConvertingToStruct = 8
    }
}
