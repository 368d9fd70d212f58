/*
 * Outcomes of a production-data write, including a failed comparison of the data read back after
 * writing; Success is the highest value, 10.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum WriteProductionDataReturnCodes
    {
        NotSet = 0,
        CantConnect = 1,
        ErrorSendingCmdData = 2,
        ErrorSendingProductionData = 3,
        ErrorRxData = 4,
        ErrorNoAck = 5,
        RxDataTimeout = 6,
        ErrorReadingDataAfterWrite = 7,
        ErrorProductionDataDidNotCompare = 8,
        ErrorGeneratingData = 9,
        Success = 10
    }
}
