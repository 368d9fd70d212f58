namespace ReactSharedObjects
{
    public enum ControlHeadProgStatus
    {
        ControlHeadProgStatusUnknown = -1,
        ControlHeadNotAttached = 0,
        ControlHeadProgrammingStarted = 1,
        ControlHeadProgrammingFinsihed = 3,
        Success,
        IncorrectFW,
    }

    public enum LedAutoOffSettings
    {
        NotSet = 0,
        AutoOffIsOn,
        AlwaysOn
    }

    public enum OnOff
    {
        Off = 0,
        On = 1,
        Unknown = 3
    }

    public enum ReactConnectedDeviceTypes : int
    {
        NotSetNotConnected = 0,     // set at startup until connected
        Connected = 1,              // happens when reset to bootloader, or first connect, 
        TesterBox = 2,              // set for test box
        AppBeingTested = 3,         // set for controlled test stand application,
        Unknown = 4
    }

    public enum ConnectionModes : int
    {
        NotSet = 0,         // connection mode not set
        Bootloader = 1,     // Connection mode connected to the bootloader - Application is not running
        Application = 2,    // Connection mode connected to the application - Application is running
    }

}
