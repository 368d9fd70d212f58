/*
 * Results of a data write: Success, or an error naming the step that failed, many echoing a state
 * in InlineSpeedoDataWriteStates; NotSet is the zero default.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum DataWriteReturnCodes
	{
        NotSet,
        Success,
        Error,
        ErrorNotConnected,
        ErrorDateWriteTypeNotSupported,
        ErrorBuildingPacket,
        ErrorEncodingPacket,
        ErrorSendingWriteCmd,
        ErrorReadingWriteCmd,
        ErrorWritePacketData,
        ErrorReadDataWasReceivedCmd,
        ErrorTestIfWriteIsFinsihed,
        ErrorValidateDataWritePacket,
        ErrorValidateFirmwareUpdate,
        ErrorSendingValidationCmd,
        ErrorReadingValidationCmd,
        ErrorVerifyVersionVersion,
        ErrorException,
        ErrorUnhandled
	}
}
