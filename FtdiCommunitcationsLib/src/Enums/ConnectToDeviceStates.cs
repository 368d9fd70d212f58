/*
 * States of the connect sequence; several steps, from opening the port to verifying the received
 * command, have a paired Failure state.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum ConnectToDeviceStates
	{
        NotSet,
        Start,
        TestForPortOpen,
        CloseOpenPort,
        OpenPort, OpenPortFailure,
        SendConnectCmd, SendConnectCmdFailure,
        ReadConnectCmd, ReadConnectCmdFailure,
        SendMsgToStayInCoreForV2, SendMsgToStayInCoreForV2Failed,
        GetPartInfo,
        VerifyRxCmd, VerifyRxCmdFailure,
		NotConnected,
        Connected,
        Error,
        Exit
	}
}
