/*
 * Outcomes of a production-data read, numbered so that Success is the highest value, 6.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum ReadProductionDataReturnCodes
    {
        NotSet = 0,
        CantConnect = 1,
        ErrorSendingData = 2,
        ErrorRxData = 3,
        RxDataTimeout = 4,
        ErrorParsingData = 5,
        Success = 6
    }
}
