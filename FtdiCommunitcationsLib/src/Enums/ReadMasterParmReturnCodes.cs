/*
 * Result codes for reading master parameters, covering timeout, read, magic-number, checksum,
 * decoding and conversion failures and a caught exception.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum ReadMasterParmReturnCodes
    {
        NotSet = 0,
        TimedOut = 1,
        ErrorReadingData = 2,
        ErrorMagicNumber = 3,
        Success = 4,
        NotConnectedToModule = 5,
        ErrorChecksum = 6,
        ErrorDecoding = 7,
        ErrorConvertingToStruct = 8,
        Exception = 9
    }
}
