/*
 * Lists the states of a shorter connection sequence that ends after the ping step; shared names
 * such as NotConnected have different numbers than in ReactConnectToDeviceStates.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum ReactTestBoxConnectToDeviceStates
    {
        NotSet = 0,
        Start = 1,
        LoadDeviceList = 2,
        TestForPortOpen = 3,
        CloseOpenPort = 4,
        OpenPort = 5,
        OpenPortFailure = 6,
        SendPingCmd = 7,
        SendPingCmdFailure = 8,
        NotConnected = 9,
        Connected = 10,
        Error = 11,
        Exit = 12
    }
}
