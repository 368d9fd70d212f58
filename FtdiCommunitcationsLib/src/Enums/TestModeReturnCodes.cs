/*
 * Result codes for a test-mode run; Fail1 to Fail3 (8 to 10) are separate failure codes beside the
 * plain Fail (7).
 */
namespace FtdiCommunitcationsLib.Enums
{
    public enum TestModeReturnCodes
    {
        NotSet = 0,
        TimedOut = 1,
        ErrorReadingData = 2,
        ErrorSendingTestCmd = 3,
        Success = 4,
        NotConnectedToModule = 5,
        Exception = 6,
        Fail = 7,
        Fail1 = 8,
        Fail2 = 9,
        Fail3 = 10
    }
}
