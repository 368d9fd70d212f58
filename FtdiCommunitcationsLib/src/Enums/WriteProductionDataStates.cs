/*
 * Steps of a production-data write, from connecting and building the data through sending,
 * acknowledgement and verification to exit.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum WriteProductionDataStates
    {
        NotSet = 0, Start = 1, CheckForConnectedDevice = 2, ConnectToDevice = 3, BuildData = 4, ValidateDataIn = 5, SendDataCmd = 6, ReadDataCmd = 7,
        WriteProductionData = 8, ReadProductionWriteAck = 9, VerifyWrite = 10, Error = 11, Success = 12, PrepareForExit = 13, Exit = 14
    }
}
