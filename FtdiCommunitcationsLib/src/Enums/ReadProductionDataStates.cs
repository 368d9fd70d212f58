/*
 * Steps of a production-data read, from connecting through sending the command, reading and
 * parsing, to exit.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum ReadProductionDataStates
    {
        NotSet = 0, Start = 1, CheckForConnectedDevice = 2, ConnectToDevice = 3, SendDataCmd = 4, ReadData = 5, ParseData = 6,
        Error = 7, Success = 8, PrepareForExit = 9, Exit = 10
    }
}
