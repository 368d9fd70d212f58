/*
 * Lists the steps and outcomes of a device-connection sequence as fixed numbers, from port
 * handling through ping, link and unlock to connected or failed.
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum ReactConnectToDeviceStates
    {
        /// <summary>
        /// Being zero, NotSet is what a new field of this enum holds.
        /// </summary>
        NotSet = 0,
        Start = 1,
        LoadDeviceList = 2,
        TestForPortOpen = 3,
        CloseOpenPort = 4,
        OpenPort = 5,
        OpenPortFailure = 6,
        SendPingCmd = 7,
        SendPingCmdFailure = 8,
        StartLink = 9,
        StartLinkFailure = 10,
        UnlockDevice = 11,
        UnlockDeviceFailure = 12,
        NotConnected = 13,
        WaitForBootloaderToExit = 14,
        Connected = 15,
        Error = 16,
        NotTesterBox = 17,
        NotAppUnderTest = 18,
        Exit = 19
    }
}
