/*
 * Drives a module over an FTDI FT2232H link through the SharpFTD2XX wrapper. It finds and opens
 * ports, runs connect state machines (reset, ping, link start, seed/key unlock) and reads or
 * writes EEPROM slots, the parameter database and program memory. SendDeviceMessage frames each
 * command with an 0xA0 0xC9 header, a length byte, a message id and a negated-sum checksum.
 * ReadResponseMessage and ReadDataMessage resynchronise on that header and verify it. Transfers
 * are split into packets of at most MAX_DATA_PAYLOAD bytes with progress events, and connect,
 * disconnect and device-count polling all update shared fields such as mFtdiPort,
 * mConnectedToDevice and mDeviceInfo.
 */
#region Using Directives


using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;
using FTD2XX_Net;
using FtdiCommunitcationsLib.Enums;






#endregion
namespace FtdiCommunitcationsLib
{
    /// <summary>
    /// Holds one SharpFTD2XX port object at a time in mFtdiPort. The constructors build it,
    /// ResetFtdiLib and the serial-number SearchAndConnectToDevice replace it, and every read,
    /// write and reset below goes through whichever instance is current. Public methods block: they
    /// sleep on the calling thread and reach the host only through the events declared here.
    /// </summary>
    public class ReactFtdiComm
    {

        #region ComEvents

        // Raise DoApplicationEvents
        public event ReactSharedObjects.ReactDoApplicationEventsHandler DoApplicationEvents;

        // Raise DeviceConnectionStatus,
        public event ReactSharedObjects.ReactConnectionStatusEventHandler DeviceConnectionStatus;
       
        // Raise ConnectionChanged,
        public event ReactSharedObjects.ReactConnectionStatusChangedEventHandler ConnectionChanged;

        // Raise DeviceCountChanged,
        public event FtdiCommunitcationsLib.DeviceCountChangedEventHandler DeviceCountChanged;

        // Raise ConnectionStarting,
        public event ReactSharedObjects.ReactConnectionStartingEventHandler ConnectionStarting;

        // Raise DeviceReadStarted
        public event ReactSharedObjects.ReactFileReadStartedEventHandler DeviceReadStarted;

        // Raise PacketReadFromDevice
        public event ReactSharedObjects.ReactFilePacketReadHandler PacketReadFromDevice;

        // Raise DeviceReadEnded
        public event ReactSharedObjects.ReactFileReadEndedEventHandler DeviceReadEnded;

        // Raise DeviceWriteStarted
        public event ReactSharedObjects.ReactFileWriteStartedEventHandler DeviceWriteStarted;

        // Raise PackerWrittenToDevice
        public event ReactSharedObjects.ReactFilePacketWrittenHandler PackerWrittenToDevice;

        // Raise DeviceWriteEnded
        public event ReactSharedObjects.ReactFileWriteEndedEventHandler DeviceWriteEnded;

        // Raise DataLogDataReceived
        public event ReactSharedObjects.ReactDataLogDataReceivedEventHandler DataLogDataReceived;

        #endregion




        #region Public Data Members

        /// <summary>
        /// Largest data block per parameter or program-memory packet. ReadParamaterMemory,
        /// WriteParamaterMemory and WriteProgramMemory cut transfers into chunks of this size. The
        /// curve-set read and write also use it as their start address, so the curve set occupies
        /// parameter addresses 128 up to 720.
        /// </summary>
        public const UInt32 MAX_DATA_PAYLOAD = 128;
        /// <summary>
        /// Upper bound for parameter-memory addresses. ReadParamaterMemory and WriteParamaterMemory
        /// refuse any request whose address plus length exceeds it.
        /// ReadFullParameterDatabaseFromModule reads exactly this many bytes from address 0, which
        /// takes five 128-byte packets and one of 80.
        /// </summary>
        public const UInt32 PARAMETER_DATABASE_SIZE_DbVer1 = 720;

        /// <summary>
        /// When true, the Handle* wrappers suppress the six read/write progress events:
        /// DeviceReadStarted, PacketReadFromDevice, DeviceReadEnded and their three write
        /// counterparts. Connection, status, data-log and DoApplicationEvents notifications are not
        /// affected.
        /// </summary>
        public bool DisableDeviceReadAndWriteEventNotifications
        {
            get { return (mDisableDeviceReadAndWriteEventNotifications); }
            set { mDisableDeviceReadAndWriteEventNotifications = value; }
        }

        // connected device type
        public ReactSharedObjects.ReactConnectedDeviceTypes ConnectedDeviceType
        {
            // Becomes Connected in the Connected state of either SearchAndConnectToDevice. It
            // returns to NotSetNotConnected in DisconnectFromDevice or in the NotConnected state.
            get { return (mConnectedDeviceType); }
        }

        // Serial number of non connected device that was found 
        public string FtdiSerialNumber
        {
            // Filled only by OpenPort, from GetSerialNumber(0), so it names the first listed
            // device. It is cleared to empty whenever an open attempt fails.
            get { return (mSerialNumber); }
        }

        // Status of port, opened or closed
        public bool FtdiPortIsOpen
        {
            // Mirrors the result of the last OpenPort, OpenPortByLocation or
            // OpenPortBySerialNumber call and is cleared by DisconnectFromDevice. It is not
            // refreshed from mFtdiPort.DeviceIsOpen.
            get { return (mFtdiPortIsOpen); }
        }

        // Status of Application
        public bool ApplicationIsValid
        {
            // Cleared at the start of every SearchAndConnectToDevice call.
            get { return (mApplicationIsValid); }
        }

        // Status of device connection
        public bool ConnectedToDevice
        {
            // True only after a connect state machine has reached Connected; DisconnectFromDevice
            // and the NotConnected state clear it.
            get { return (mConnectedToDevice); }
        }

        // If NOT connected to device, this is the serial number of the last device we were connected to ...
        public string ConnectedFTDISerialNumber
        {
            // Holds the serial of the device a SearchAndConnectToDevice call connected to: either
            // the list entry's serial or the serial argument. It is emptied when a search starts
            // and by DisconnectFromDevice.
            get { return (mConnectedFtdiSerialNumber); }
        }

        // If NOT connected to device, this is the LOCATION of the last device we were connected to ...
        public Int64 ConnectedFTDIDeviceLocation
        {
            // Takes three kinds of value: 0 while a search is running, the list entry's location
            // after a list-based connect, and -1 after a serial-based connect or any
            // DisconnectFromDevice.
            get { return (mConnectedFtdiDeviceLocation); }
        }

        // If connected to device, this class will contain the product info ...
        public ReactSharedObjects.ReactDeviceInfo ConnectedDeviceinfo
        {
            // StartLink replaces this object with a new one holding versions, hardware id and
            // serial. GetAdditionalDeviceInfo then fills its EEPROM-backed fields, and
            // CheckForConnectedReactModule swaps in an empty one after a disconnect.
            get { return (mDeviceInfo); }
        }

        #endregion




        #region Private Data Members

        // FTDI port provided by FTD2XX_Net
        private SharpFTD2XX mFtdiPort;

        /// <summary>
        /// Tick source for timed waits. InitTimer sets a 100 ms interval, and the waiting loops
        /// compare mTimerTicks against a tick count rather than measuring elapsed time directly.
        /// </summary>
        private System.Timers.Timer tmrMilliSec = new System.Timers.Timer();

        private bool mFtdiPortIsOpen = false;
        private bool mConnectedToDevice = false;

        /// <summary>
        /// Set true by every timer tick and set false by InitTimer and StartMilliSecTimer.
        /// </summary>
        private bool mTimerElapsed = false;
        /// <summary>
        /// Advanced by tmrMilliSec_Elapsed on a timer thread and reset to 0 by each waiting loop
        /// before it starts the timer. With the 100 ms interval, 35 ticks is about 3.5 seconds.
        /// </summary>
        private int mTimerTicks = 0;

        private string mSerialNumber = "";
        private ReactSharedObjects.ReactConnectedDeviceTypes mConnectedDeviceType = ReactSharedObjects.ReactConnectedDeviceTypes.NotSetNotConnected;

        /// <summary>
        /// Latest device count received from the port object's DeviceCountChanged polling, stored
        /// before any reconnect work runs.
        /// </summary>
        private UInt32 mCurrentDeviceCount = 0;

        // for debugging
        private string mDebug = "";

        private string mConnectedFtdiSerialNumber = "";
        /// <summary>
        /// -1 means no location is recorded; ConnectedFTDIDeviceLocation lists the other values
        /// this field takes.
        /// </summary>
        private Int64 mConnectedFtdiDeviceLocation = -1;

        private bool mApplicationIsValid = false;

        /// <summary>
        /// Starts as an empty object, so ConnectedDeviceinfo and ResetToFactorySettings have
        /// something to read before the first connect.
        /// </summary>
        private ReactSharedObjects.ReactDeviceInfo mDeviceInfo = new ReactSharedObjects.ReactDeviceInfo();

        private bool mDisableDeviceReadAndWriteEventNotifications = false;

        #endregion

        #region Pulic Methods
        /// <summary>
        /// Polls for device-count changes by default, so plugging or unplugging a module can
        /// trigger CheckForConnectedReactModule and an automatic connect.
        /// </summary>
        public ReactFtdiComm()
        {
            InitTimer();
            InitFtdiComm(true);
        }
        /// <summary>
        /// With AutoPollForDevices false the port object does not poll, so connects happen only
        /// when the caller runs SearchAndConnectToDevice or TestForReactDevice.
        /// </summary>
        public ReactFtdiComm(Boolean AutoPollForDevices)
        {
            InitTimer();
            InitFtdiComm(AutoPollForDevices);
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread and closes whatever port mFtdiPort
        /// holds at that moment.
        /// </summary>
        ~ReactFtdiComm()
        {
            // clean up the object ...
            mFtdiPort.CloseDevice();
            mFtdiPort = null;
        }

        
            #region CONNECTION
   
        /// <summary>
        /// Reacts to a device-count change from the polling port object. While connected, a count
        /// of 0 disconnects at once, and a drop such as 2 to 1 pings the current module; if it does
        /// not answer, this disconnects and searches again. A rise such as 1 to 2 changes nothing
        /// while connected. While not connected, any nonzero count starts a full search that first
        /// closes an open port. Exceptions are rethrown to the caller, which for polling is
        /// mFtdiPort_DeviceCountChanged.
        /// </summary>
        public void CheckForConnectedReactModule(UInt32 PreviousCount, UInt32 NewCount)
        {
            // Stored before the event and any reconnect, so listeners and the search already see
            // the new count.
            mCurrentDeviceCount = NewCount;
            mDebug = mFtdiPort.DebugMsg;
            try
            {
                // Raise Event 
                if (DeviceCountChanged != null)
                {
                    // Raised before any disconnect or reconnect, so a listener sees the count
                    // change ahead of the ConnectionChanged events that follow.
                    DeviceCountChanged(PreviousCount, NewCount);
                }                

                if (mConnectedToDevice)
                {
                    //  No devices connected
                    if (NewCount == 0)
                    {
                        // Disconnect from device
                        DisconnectFromDevice();
                        // Discards the product data of the lost module so that ConnectedDeviceinfo
                        // no longer reports it.
                        mDeviceInfo = new ReactSharedObjects.ReactDeviceInfo();
                    }

                    // New Device Count Less Than Old Device Count
                    else if (NewCount < PreviousCount)
                    {
                        // Ping the connected device
                        if (this.PingDevice() == false)
                        {
                            // Ping failed, Disconnect
                            this.DisconnectFromDevice();
                            // Cleared before the new search because StartLink only rebuilds
                            // mDeviceInfo when it gets a reply longer than seven bytes; otherwise
                            // the old module's data would remain.
                            mDeviceInfo = new ReactSharedObjects.ReactDeviceInfo();

                            // Search AND Connect To Device
                            this.SearchAndConnectToDevice(true, false, true);
                        }
                    }
                }

                // Not Connected and Device found ...
                else
                {
                    //  Devices connected, Search And Connect
                    if (NewCount != 0)
                    {
                        // Full connect (ping, link, unlock) with ClosePortIfOpen true and the
                        // ConnectionChanged event not silenced.
                        this.SearchAndConnectToDevice(true, false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // throw set
                throw (ex);
            }
        }

        /// <summary>
        /// Process for checking and connecting to a Connected React Module        
        /// </summary>
        /// <param name="ClosePortIfOpen"></param>
        /// <returns></returns>
        public FtdiCommunitcationsLib.Enums.ConnectToDeviceReturnCodes SearchAndConnectToDevice(bool ClosePortIfOpen, bool SilentConnectionChangedEvent, bool FullConnect)
        {
            // Walks every entry of mFtdiPort.ConnectedDevices, as refreshed by the LoadDeviceList
            // call below, and runs the connect state machine on each until one reaches Connected.
            // With FullConnect true the path is: open, reset and ping, reset and StartLink, then
            // UnlockDevice plus GetAdditionalDeviceInfo. With FullConnect false it only opens the
            // port and waits out the bootloader. The return code comes from the last device tried:
            // Connected on success, CantOpenPort or CantConnectToDevice on failure, and NotSet
            // when the list is empty.
            ReactConnectToDeviceStates eConnectionProcess = ReactConnectToDeviceStates.Start;
            // Stays NotSet if no device is listed, because the body of the for loop then never
            // runs.
            ConnectToDeviceReturnCodes eReturnCode = ConnectToDeviceReturnCodes.NotSet;
            // For Status Change Communication ....
            ReactSharedObjects.ReactStatusEventArgs rcea = new ReactSharedObjects.ReactStatusEventArgs("Starting connection process");

            try
            {
                
                // Raise Event for connection Changing
                if (ConnectionStarting != null)
                {
                    // Raised before any state is cleared or any port is touched.
                    ConnectionStarting();
                }

                // 0 marks a search in progress. It is overwritten with the real location on
                // success, and DisconnectFromDevice resets it to -1 on failure.
                mConnectedFtdiDeviceLocation = 0;
                mConnectedFtdiSerialNumber = "";
                
                // Cleared on every search; nothing in this method sets it back to true.
                mApplicationIsValid = false;

                // load devices
                mFtdiPort.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_2232H);

                // DevCnt selects the list entry whose serial the OpenPort step uses, and whose
                // serial and location are recorded after a successful connect.
                for (int DevCnt = 0; DevCnt < mFtdiPort.ConnectedDevices.Length; DevCnt++)
                {
                    
                    
                    
                    // One pass of the state machine per list entry. Each case sets the next state,
                    // and the NotConnected and Connected states move to Exit.
                    while (eConnectionProcess != ReactConnectToDeviceStates.Exit)
                {

                    // Hook timer event
                    HandleDeviceConnectionStatus(rcea);
                    // Status text set by a case is delivered here at the top of the next pass and
                    // then cleared, so every message reaches DeviceConnectionStatus one step late.
                    // DoApplicationEvents lets the host keep processing between steps.
                    HandleDoApplicationEvents();

                    // Clear status messages
                    rcea.StatusText = "";

                    switch (eConnectionProcess)
                    {
                        case ReactConnectToDeviceStates.Start:
                            rcea.StatusText = "Testing for connected device";
                            eConnectionProcess = ReactConnectToDeviceStates.TestForPortOpen;
                            break;

                        case ReactConnectToDeviceStates.TestForPortOpen:

                            // An open port is either closed and reopened for this entry or, with
                            // ClosePortIfOpen false, used as it is and pinged directly, which
                            // skips OpenPort for this list entry.
                            if (mFtdiPort.DeviceIsOpen == true)
                            {
                                if (ClosePortIfOpen == true)
                                {
                                    rcea.StatusText = "Port already open, closing port";
                                    eConnectionProcess = ReactConnectToDeviceStates.CloseOpenPort;
                                }
                                else
                                {
                                    eConnectionProcess = ReactConnectToDeviceStates.SendPingCmd;
                                }
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.OpenPort;
                            }
                            break;

                        case ReactConnectToDeviceStates.CloseOpenPort:
                            rcea.StatusText = "Closing port";
                            // OpenPortBySerialNumber does not close an open port itself, so the
                            // close has to happen here before reopening.
                            mFtdiPort.CloseDevice();
                            eConnectionProcess = ReactConnectToDeviceStates.OpenPort;
                            break;

                        case ReactConnectToDeviceStates.OpenPort:

                            rcea.StatusText = "Opening port";
                            // Opens by the current entry's serial with up to five attempts.
                            // OpenPortBySerialNumber also applies 8N1 framing, no flow control,
                            // 500 ms timeouts and 19200 baud.
                            if (OpenPortBySerialNumber(mFtdiPort.ConnectedDevices[DevCnt].DeviceSerialNumber) == true)
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.SendPingCmd;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.OpenPortFailure;
                            }
                            break;

                        // Every failure state records its return code and moves to NotConnected,
                        // which closes the port through DisconnectFromDevice.
                        case ReactConnectToDeviceStates.OpenPortFailure:
                            rcea.StatusText = "Unable to open port!";
                            eReturnCode = ConnectToDeviceReturnCodes.CantOpenPort;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.SendPingCmd:

                            if (FullConnect == false)
                            {
                                // A non-full connect skips ping, link and unlock entirely and
                                // treats the device as connected once the bootloader wait ends.
                                eConnectionProcess = ReactConnectToDeviceStates.WaitForBootloaderToExit;
                            }
                            else
                            {
                                // The RTS pulse resets the module, and the 50 ms pause separates
                                // that reset from the ping frame sent next.
                                ResetModule();
                                Thread.Sleep(50);

                                rcea.StatusText = "Port Open, Connecting to device";

                                // PingDevice succeeds only on a valid five-byte Ping
                                // acknowledgement with a matching command byte and checksum.
                                if (PingDevice() == true)
                                {
                                    rcea.StatusText = "Sending connect command";
                                    eConnectionProcess = ReactConnectToDeviceStates.StartLink;
                                }
                                else
                                {
                                    eConnectionProcess = ReactConnectToDeviceStates.SendPingCmdFailure;
                                }
                            }
                            break;

                        case ReactConnectToDeviceStates.SendPingCmdFailure:
                            // eConnectionProcess still holds this failure state here, so the text
                            // ends with its name, for example SendPingCmdFailure.
                            rcea.StatusText = "Could not connect\\ping to device, error - " + eConnectionProcess.ToString();
                            eReturnCode = ConnectToDeviceReturnCodes.CantConnectToDevice;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.StartLink:
                            
                            // The module is reset again before the link command, so StartLink
                            // talks to a freshly reset module rather than the one that just
                            // answered the ping.
                            ResetModule();
                            Thread.Sleep(50);

                            // StartLink succeeds on any non-empty LinkStart reply; only a reply
                            // longer than seven bytes refreshes mDeviceInfo.
                            if (StartLink() == true)
                            {
                                rcea.StatusText = "Unlocking device";
                                eConnectionProcess = ReactConnectToDeviceStates.UnlockDevice;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.StartLinkFailure;
                            }
                            break;
                        case ReactConnectToDeviceStates.NotTesterBox:
                            rcea.StatusText = "Tester Box Not Connected";
                            eReturnCode = ConnectToDeviceReturnCodes.NotATesterBox;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;
                        case ReactConnectToDeviceStates.NotAppUnderTest: 
                            rcea.StatusText = "APP FOr Testing Not Connected";
                            eReturnCode = ConnectToDeviceReturnCodes.NotAppTestFirmware;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;
                        case ReactConnectToDeviceStates.StartLinkFailure:
                            rcea.StatusText = "Could not start link to device, error - " + eConnectionProcess.ToString();
                            eReturnCode = ConnectToDeviceReturnCodes.CantConnectToDevice;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.UnlockDevice:
                            // UnlockDevice runs the seed/key exchange. Only after it succeeds does
                            // GetAdditionalDeviceInfo read the EEPROM fields into mDeviceInfo, and
                            // that method swallows its own exceptions.
                            if (this.UnlockDevice() == true)
                            {
                                this.GetAdditionalDeviceInfo();
                                eConnectionProcess = ReactConnectToDeviceStates.Connected;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.UnlockDeviceFailure;
                            }
                            break;

                            

                        case ReactConnectToDeviceStates.UnlockDeviceFailure:
                            rcea.StatusText = "Could not connect to device, error - " + eConnectionProcess.ToString();
                            eReturnCode = ConnectToDeviceReturnCodes.CantConnectToDevice;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;
                        

                        case ReactConnectToDeviceStates.WaitForBootloaderToExit:
                            // Need to wait 3.2 sec for bootloader to run one pass which 
                            // will be the first loop through the bootloader for loop waiting for data
                        
                            // start the timer ...
                            mTimerTicks = 0;
                            // mTimerTicks is zeroed before the timer starts so the count begins at
                            // this wait. The loop checks every 100 ms, raises DoApplicationEvents
                            // each time and ends at 35 ticks, about 3.5 s with the 100 ms
                            // interval.
                            tmrMilliSec.Enabled = true;
                            tmrMilliSec.Start();

                            // wait the 3.2001 seconds ...
                            while (mTimerTicks < 35)
                            {
                                Thread.Sleep(100);
                                HandleDoApplicationEvents();
                            }

                            //stop the timer
                            tmrMilliSec.Enabled = false;
                            // The timer is stopped and its count zeroed so later timed waits start
                            // from 0.
                            tmrMilliSec.Stop();
                            mTimerTicks = 0;

                            // Goto connected
                            eConnectionProcess = ReactConnectToDeviceStates.Connected;

                        break;
                            

                        case ReactConnectToDeviceStates.Error:

                            break;

                        case ReactConnectToDeviceStates.NotConnected:
                            // DisconnectFromDevice purges buffers, resets the module and closes
                            // the port. It raises ConnectionChanged only if this object was
                            // previously marked connected.
                            DisconnectFromDevice();
                            mConnectedToDevice = false;
                            mConnectedDeviceType = ReactSharedObjects.ReactConnectedDeviceTypes.NotSetNotConnected;
                            eConnectionProcess = ReactConnectToDeviceStates.Exit;
                            break;

                        case ReactConnectToDeviceStates.Connected:
                           
                            // The return code and device type are set here. The serial and
                            // location are recorded after the loop, where DevCnt is still in
                            // scope.
                            eReturnCode = ConnectToDeviceReturnCodes.Connected;
                            mConnectedDeviceType = ReactSharedObjects.ReactConnectedDeviceTypes.Connected;

                            if (mConnectedToDevice == false)
                            {
                                mConnectedToDevice = true;
                            }

                            eConnectionProcess = ReactConnectToDeviceStates.Exit;
                            break;

                        case ReactConnectToDeviceStates.Exit:
                            break;
                    }
                } // end while (eConnectionProcess != ReactConnectToDeviceStates.Exit)
                


                // Raise Event 
                    if (mConnectedToDevice == true)
                {
                    // Only a connected outcome records the entry that succeeded and stops the
                    // device walk, so the first device that connects wins.
                    mConnectedFtdiDeviceLocation = mFtdiPort.ConnectedDevices[DevCnt].DeviceLocation;
                    mConnectedFtdiSerialNumber = mFtdiPort.ConnectedDevices[DevCnt].DeviceSerialNumber;
                    
                    // SilentConnectionChangedEvent suppresses only this success notification;
                    // disconnects along the way may still raise ConnectionChanged.
                    if (SilentConnectionChangedEvent == false)
                    {
                        if (ConnectionChanged != null)
                        {
                            // The event carries the FullConnect flag, so listeners can tell a full
                            // connect from a bootloader-wait connect.
                            ConnectionChanged(new ReactSharedObjects.ReactConnectionStatusChangedEventArgs(mConnectedToDevice, mConnectedDeviceType, FullConnect));
                        }
                    }

                    // always connect to first device
                    break;
                }
                else
                {
                    // Rearms the state machine so the next list entry starts again from Start.
                    eConnectionProcess = ReactConnectToDeviceStates.Start;
                }
                }

            }
            catch (Exception ex)
            {
                // throw set
                throw (ex);
            }


            return (eReturnCode);
        }
        #endregion



        #region PUBLIC METHODS
        /// <summary>
        /// Runs the same state machine as the list-based overload, but for one device named by
        /// FtdiSerialNumber. It pauses 150 ms after the reset before the ping instead of 50 ms. It
        /// loads no device list; instead it replaces mFtdiPort with a new SharpFTD2XX built with
        /// the same arguments as in InitFtdiComm. No DeviceCountChanged handler, polling setting or
        /// debug setting is applied to that instance here.
        /// </summary>
        public ConnectToDeviceReturnCodes SearchAndConnectToDevice(string FtdiSerialNumber, bool ClosePortIfOpen, bool SilentConnectionChangedEvent, bool FullConnect)
        {
            ReactConnectToDeviceStates eConnectionProcess = ReactConnectToDeviceStates.Start;
            ConnectToDeviceReturnCodes eReturnCode = ConnectToDeviceReturnCodes.NotSet;
            // For Status Change Communication ....
            ReactSharedObjects.ReactStatusEventArgs rcea = new ReactSharedObjects.ReactStatusEventArgs("Starting connection process");

            try
            {
                // Raise Event for connection Changing
                if (ConnectionStarting != null)
                {
                    ConnectionStarting();
                }

                // Cleared for the duration of the attempt. A success then sets the serial to the
                // argument and the location to -1.
                mConnectedFtdiDeviceLocation = 0;
                mConnectedFtdiSerialNumber = "";
                mApplicationIsValid = false;

                // load devices
                mFtdiPort = new SharpFTD2XX(false, SharpFTD2XX.FT_Device.FT_DEVICE_2232H);
                


                // The machine runs against the fresh port object created just above, so the
                // TestForPortOpen step reads that new instance's DeviceIsOpen.
                while (eConnectionProcess != ReactConnectToDeviceStates.Exit)
                {

                    // Hook timer event
                    HandleDeviceConnectionStatus(rcea);
                    HandleDoApplicationEvents();

                    // Clear status messages
                    rcea.StatusText = "";

                    switch (eConnectionProcess)
                    {
                        case ReactConnectToDeviceStates.Start:
                            rcea.StatusText = "Testing for connected device";
                            eConnectionProcess = ReactConnectToDeviceStates.TestForPortOpen;
                            break;

                        case ReactConnectToDeviceStates.TestForPortOpen:

                            if (mFtdiPort.DeviceIsOpen == true)
                            {
                                if (ClosePortIfOpen == true)
                                {
                                    rcea.StatusText = "Port already open, closing port";
                                    eConnectionProcess = ReactConnectToDeviceStates.CloseOpenPort;
                                }
                                else
                                {
                                    eConnectionProcess = ReactConnectToDeviceStates.SendPingCmd;
                                }
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.OpenPort;
                            }
                            break;

                        case ReactConnectToDeviceStates.CloseOpenPort:
                            rcea.StatusText = "Closing port";
                            mFtdiPort.CloseDevice();
                            eConnectionProcess = ReactConnectToDeviceStates.OpenPort;
                            break;

                        case ReactConnectToDeviceStates.OpenPort:

                            rcea.StatusText = "Opening port";
                            // Uses the caller's serial on every attempt.
                            if (OpenPortBySerialNumber(FtdiSerialNumber) == true)
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.SendPingCmd;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.OpenPortFailure;
                            }
                            break;

                        case ReactConnectToDeviceStates.OpenPortFailure:
                            rcea.StatusText = "Unable to open port!";
                            eReturnCode = ConnectToDeviceReturnCodes.CantOpenPort;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.SendPingCmd:

                            if (FullConnect == false)
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.WaitForBootloaderToExit;
                            }
                            else
                            {
                                ResetModule();
                                // 150 ms here, against 50 ms in the list-based overload, between
                                // the reset and the ping.
                                Thread.Sleep(150);

                                rcea.StatusText = "Port Open, Connecting to device";

                                if (PingDevice() == true)
                                {
                                    rcea.StatusText = "Sending connect command";
                                    eConnectionProcess = ReactConnectToDeviceStates.StartLink;
                                }
                                else
                                {
                                    eConnectionProcess = ReactConnectToDeviceStates.SendPingCmdFailure;
                                }
                            }
                            break;

                        case ReactConnectToDeviceStates.SendPingCmdFailure:
                            rcea.StatusText = "Could not connect\\ping to device, error - " + eConnectionProcess.ToString();
                            eReturnCode = ConnectToDeviceReturnCodes.CantConnectToDevice;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.StartLink:

                            ResetModule();
                            Thread.Sleep(50);
            
                            if (StartLink() == true)
                            {
                                rcea.StatusText = "Unlocking device";
                                eConnectionProcess = ReactConnectToDeviceStates.UnlockDevice;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.StartLinkFailure;
                            }
                            break;
                        case ReactConnectToDeviceStates.NotTesterBox:
                            rcea.StatusText = "Tester Box Not Connected";
                            eReturnCode = ConnectToDeviceReturnCodes.NotATesterBox;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;
                        case ReactConnectToDeviceStates.NotAppUnderTest:
                            rcea.StatusText = "APP FOr Testing Not Connected";
                            eReturnCode = ConnectToDeviceReturnCodes.NotAppTestFirmware;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;
                        case ReactConnectToDeviceStates.StartLinkFailure:
                            rcea.StatusText = "Could not start link to device, error - " + eConnectionProcess.ToString();
                            eReturnCode = ConnectToDeviceReturnCodes.CantConnectToDevice;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.UnlockDevice:
                            if (this.UnlockDevice() == true)
                            {
                                this.GetAdditionalDeviceInfo();
                                eConnectionProcess = ReactConnectToDeviceStates.Connected;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.UnlockDeviceFailure;
                            }
                            break;



                        case ReactConnectToDeviceStates.UnlockDeviceFailure:
                            rcea.StatusText = "Could not connect to device, error - " + eConnectionProcess.ToString();
                            eReturnCode = ConnectToDeviceReturnCodes.CantConnectToDevice;
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;


                        case ReactConnectToDeviceStates.WaitForBootloaderToExit:
                            // Need to wait 3.2 sec for bootloader to run one pass which 
                            // will be the first loop through the bootloader for loop waiting for data

                            // start the timer ...
                            mTimerTicks = 0;
                            tmrMilliSec.Enabled = true;
                            tmrMilliSec.Start();

                            // wait the 3.2001 seconds ...
                            while (mTimerTicks < 35)
                            {
                                Thread.Sleep(100);
                                HandleDoApplicationEvents();
                            }

                            //stop the timer
                            tmrMilliSec.Enabled = false;
                            tmrMilliSec.Stop();
                            mTimerTicks = 0;

                            // Goto connected
                            eConnectionProcess = ReactConnectToDeviceStates.Connected;

                            break;


                        case ReactConnectToDeviceStates.Error:

                            break;

                        case ReactConnectToDeviceStates.NotConnected:
                            DisconnectFromDevice();
                            mConnectedToDevice = false;
                            mConnectedDeviceType = ReactSharedObjects.ReactConnectedDeviceTypes.NotSetNotConnected;
                            eConnectionProcess = ReactConnectToDeviceStates.Exit;
                            break;

                        case ReactConnectToDeviceStates.Connected:
                           
                            eReturnCode = ConnectToDeviceReturnCodes.Connected;
                            mConnectedDeviceType = ReactSharedObjects.ReactConnectedDeviceTypes.Connected;

                            if (mConnectedToDevice == false)
                            {
                                mConnectedToDevice = true;
                            }

                            eConnectionProcess = ReactConnectToDeviceStates.Exit;
                            break;

                        case ReactConnectToDeviceStates.Exit:
                            break;
                    }
                }


                // Raise Event 
                if (mConnectedToDevice == true)
                {
                    // No location is known for a serial-based connect, so -1 is stored alongside
                    // the caller's serial.
                    mConnectedFtdiDeviceLocation = -1;
                    mConnectedFtdiSerialNumber = FtdiSerialNumber;
                    if (SilentConnectionChangedEvent == false)
                    {
                        if (ConnectionChanged != null)
                        {
                            ConnectionChanged(new ReactSharedObjects.ReactConnectionStatusChangedEventArgs(mConnectedToDevice, mConnectedDeviceType, FullConnect));
                        }
                    }
                }
                else
                {
                    eConnectionProcess = ReactConnectToDeviceStates.Start;
                }
            }
            catch (Exception ex)
            {
                // throw set
                throw (ex);
            }


            return (eReturnCode);
        }

        /// <summary>
        /// Probes one module by serial without keeping a connection. The steps are: open, reset and
        /// ping, reset and StartLink, unlock, then read the EEPROM fields. It returns true only
        /// when the unlock succeeds and disconnects in both end states, so an existing connection
        /// of this object is torn down and ConnectionChanged fires. No ConnectionStarting or
        /// DeviceConnectionStatus events are raised. DeviceInfo receives mDeviceInfo on success and
        /// a new empty object on a link failure; otherwise it is left as passed.
        /// </summary>
        public bool TestForReactDevice(string FtdiSerialNumber, ref ReactSharedObjects.ReactDeviceInfo DeviceInfo)
        {
            ReactConnectToDeviceStates eConnectionProcess = ReactConnectToDeviceStates.Start;
            bool bReturnCode = false;

            try
            {
                while (eConnectionProcess != ReactConnectToDeviceStates.Exit)
                {
                    // Hook timer event
                    HandleDoApplicationEvents();

                    switch (eConnectionProcess)
                    {
                        case ReactConnectToDeviceStates.Start:
                            // Skips the open-port test: OpenPortBySerialNumber is called directly,
                            // even if a port is already open.
                            eConnectionProcess = ReactConnectToDeviceStates.OpenPort;
                            break;

                        case ReactConnectToDeviceStates.OpenPort:
                            if (OpenPortBySerialNumber(FtdiSerialNumber) == true)
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.SendPingCmd;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.OpenPortFailure;
                            }
                            break;

                        case ReactConnectToDeviceStates.OpenPortFailure:
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.SendPingCmd:
                            ResetModule();
                            Thread.Sleep(50);

                            if (PingDevice() == true)
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.StartLink;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            }
                            break;

                        case ReactConnectToDeviceStates.StartLink:

                            ResetModule();
                            Thread.Sleep(50);

                            if (StartLink() == true)
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.UnlockDevice;
                            }
                            else
                            {
                                DeviceInfo = new ReactSharedObjects.ReactDeviceInfo();
                                eConnectionProcess = ReactConnectToDeviceStates.StartLinkFailure;
                            }
                            break;

                        case ReactConnectToDeviceStates.StartLinkFailure:
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.UnlockDevice:
                            if (this.UnlockDevice() == true)
                            {
                                // GetAdditionalDeviceInfo fills mDeviceInfo before it is handed
                                // out through DeviceInfo.
                                this.GetAdditionalDeviceInfo();
                                DeviceInfo = mDeviceInfo;
                                eConnectionProcess = ReactConnectToDeviceStates.Connected;
                            }
                            else
                            {
                                eConnectionProcess = ReactConnectToDeviceStates.UnlockDeviceFailure;
                            }
                            break;

                        case ReactConnectToDeviceStates.UnlockDeviceFailure:
                            eConnectionProcess = ReactConnectToDeviceStates.NotConnected;
                            break;

                        case ReactConnectToDeviceStates.NotConnected:

                            // Closes the port even when only the open failed, so a failed probe
                            // leaves no half-open state behind.
                            DisconnectFromDevice();

                            bReturnCode = false;
                            eConnectionProcess = ReactConnectToDeviceStates.Exit;
                            break;

                        case ReactConnectToDeviceStates.Connected:

                            // The port is closed on success too, so a probe never leaves a
                            // connection behind.
                            DisconnectFromDevice();

                            bReturnCode = true;
                            eConnectionProcess = ReactConnectToDeviceStates.Exit;
                            break;

                        case ReactConnectToDeviceStates.Exit:
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                // throw set
                throw (ex);
            }


            return (bReturnCode);
        }

        /// <summary>
        /// Tears down the link. It clears the recorded serial and location, and only when a
        /// connection was marked it raises ConnectionChanged with connected false, type
        /// NotSetNotConnected and full-connect false. It then waits 100 ms, purges both FTDI
        /// buffers and pulses RTS to reset the module. The finally block closes the port and clears
        /// the flags even when a step throws, and the exception is then rethrown.
        /// </summary>
        public void DisconnectFromDevice()
        {
            try
            {
                mConnectedFtdiDeviceLocation = -1;
                mConnectedFtdiSerialNumber = "";
                
                if (mConnectedToDevice == true)
                {
                    mConnectedToDevice = false;
                    mConnectedDeviceType = ReactSharedObjects.ReactConnectedDeviceTypes.NotSetNotConnected;

                    // update connect status ...
                    if (ConnectionChanged != null)
                    {
                        ConnectionChanged(new ReactSharedObjects.ReactConnectionStatusChangedEventArgs(mConnectedToDevice, mConnectedDeviceType, false));
                    }
                }

                Thread.Sleep(100);
                
                // throw away any junk ...
                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_ALL);
                
                // The module is reset after the purge, while the port is still open; CloseDevice
                // follows in the finally block.
                ResetModule();
                
            }
            catch (Exception ex)
            {
                // throw set
                throw (ex);
            }
            finally
            {
                // Runs on every exit path, so after this method mConnectedToDevice and
                // mFtdiPortIsOpen are both false whatever happened above.
                mConnectedToDevice = false;
                mFtdiPort.CloseDevice();
                mFtdiPortIsOpen = false; 
                mConnectedDeviceType = ReactSharedObjects.ReactConnectedDeviceTypes.NotSetNotConnected;
            }
        }

        /// <summary>
        /// Disconnects, then replaces mFtdiPort with a new SharpFTD2XX wired like InitFtdiComm's,
        /// except that device-count polling is always on whatever the constructor argument was. It
        /// always returns true. An exception from DisconnectFromDevice propagates before the
        /// replacement is made.
        /// </summary>
        public bool ResetFtdiLib()
        {
            // Disconnect FTDI Driver
            DisconnectFromDevice();

            // After a test box failure the Ftdi driver could stop connecting,
            // recreating the driver object restores the connection
            mFtdiPort = new SharpFTD2XX(false, SharpFTD2XX.FT_Device.FT_DEVICE_2232H);
            mFtdiPort.DebugMode = false;
            mFtdiPort.PollForDeviceCount = true;
            // Through this subscription, polling events from the new instance reach
            // CheckForConnectedReactModule.
            mFtdiPort.DeviceCountChanged += new SharpFTD2XX.DeviceCountChangedEventHandler(mFtdiPort_DeviceCountChanged);

            return (true);
        }

        /// <summary>
        /// Counts the modules that answer a ping. A separate SharpFTD2XX supplies the device list,
        /// but each entry is opened by location and pinged through mFtdiPort. Up to four passes
        /// run, stopping after the first pass that finds an answering module; a failed
        /// LoadDeviceList costs one pass plus a 10 ms sleep. A port opened successfully by the last
        /// open attempt is still open on return.
        /// </summary>
        public int TestForConnectedReactModule()
        {
            try
            {
                // for return code
                int iDeviceCnt = 0;

                // Used only for enumeration; all opening and pinging goes through mFtdiPort.
                SharpFTD2XX oFtdiPort = new SharpFTD2XX();
                int iRetryCounter = 0;
                // Example: with two devices of which one answers, the first pass ends with a count
                // of 1 and the loop exits. If none answer, four passes run and 0 is returned.
                while ((iRetryCounter < 4) && (iDeviceCnt == 0))
                {
                    if (oFtdiPort.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_2232H) == true)
                    {

                        

                  
                        for (int DevCnt = 0; DevCnt < oFtdiPort.FtdiDevices.Length; DevCnt++)
                        {
                            // OpenPortByLocation disconnects any port this object marked open
                            // before opening the next entry, so at most one port is open at a
                            // time.
                            if (OpenPortByLocation(oFtdiPort.FtdiDevices[DevCnt].DeviceLocation) == true)
                            {
                                if (this.PingDevice() == true)
                                {
                                    iDeviceCnt += 1;
                                }
                            }
                        }

                        // no device answered, count as a retry
                        iRetryCounter = iRetryCounter + 1;
                    }
                    else
                    {
                        //failed LoadDeviceList, try again ...
                        if (iRetryCounter < 4)
                        {
                            iRetryCounter = iRetryCounter + 1;
                            Thread.Sleep(10);
                        }
                    }
                }
                return (iDeviceCnt);

            }
            catch (Exception ex)
            {
                // throw set
                throw (ex);
            }
        }

        #endregion





        #region Open\Close\Read\Write\Ping\Link Device Methods

            #region Com Device Open and Close Methods

        /// <summary>
        /// Opens the first device of the refreshed list by its location, after an optional
        /// disconnect. A failed LoadDeviceList is retried up to four more times with 1 s pauses,
        /// and a failed open up to four more times with 100 ms pauses. Each retry returns to Start
        /// and so reloads the list, and both retry counters persist across those restarts. On
        /// success the port gets 8N1 framing, no flow control, 500 ms read and write timeouts and
        /// 19200 baud, and its buffers are purged.
        /// </summary>
        private bool OpenPort(Boolean ClosePortIfOpen)
           {
               // counters
               // number of devices found
               int iDeviceCnt = 0;

               // index of device to open
               int iDeviceIndex = 0;
   
               // Retry counters
               int iRetryCnt_OpenDevice = 0;
               int iRetryCounter_LoadDeviceList = 0;

               // Hold return code
               bool bReturnCode = false;

               // For call back
               bool bReturnValue = true;

               // define state machine
               Enums.OpenPortStatusStates eOpenPortProcess = Enums.OpenPortStatusStates.Start;

            try
            {

                while (eOpenPortProcess != Enums.OpenPortStatusStates.Exit)
                {
                    // Hook timer event
                    HandleDoApplicationEvents();

                    switch (eOpenPortProcess)
                    {
                        case Enums.OpenPortStatusStates.Start:

                            // The check uses this object's mFtdiPortIsOpen flag, not the port
                            // object's own DeviceIsOpen.
                            if (ClosePortIfOpen == true)
                            {
                                if (this.mFtdiPortIsOpen == true)
                                {
                                    this.DisconnectFromDevice();
                                }
                            }

                            eOpenPortProcess = Enums.OpenPortStatusStates.LoadDeviceList;
                            break;

                        case Enums.OpenPortStatusStates.LoadDeviceList:

                            // use LoadDeviceList, FTD2XX_Net automatically updates ... 
                            if (mFtdiPort.LoadDeviceList() == false)
                            {
                                // If failed, update, delay and retry ...
                                if (iRetryCounter_LoadDeviceList < 4)       // RETRY 5
                                {
                                    iRetryCounter_LoadDeviceList = iRetryCounter_LoadDeviceList + 1;  // Try 5 times
                                    Thread.Sleep(1000);                  // with 1000 ms delay
                                    // Example: five failed loads, the first plus four retries,
                                    // spend about four seconds sleeping before the machine gives
                                    // up with DeviceNotFound.
                                    eOpenPortProcess = Enums.OpenPortStatusStates.Start;              // and start over
                                }
                                else
                                {                                                   // And failing to get the device list
                                    eOpenPortProcess = Enums.OpenPortStatusStates.DeviceNotFound;  // give up
                                }
                            }
                            else
                            {
                                // Zero devices after a successful load is treated as Error rather
                                // than DeviceNotFound, so DisconnectFromDevice also runs.
                                iDeviceCnt = (int)mFtdiPort.DeviceCount;

                                if (iDeviceCnt == 0)
                                {
                                    // If it still fails, Error
                                    eOpenPortProcess = Enums.OpenPortStatusStates.Error;
                                }
                                else
                                {
                                    iDeviceIndex = 0;
                                    eOpenPortProcess = Enums.OpenPortStatusStates.OpenDevice;
                                }
                            }
                            break;

                        case Enums.OpenPortStatusStates.OpenDevice:
                            mSerialNumber = "";
                            // Records the serial of index 0, which is also the entry opened below
                            // because iDeviceIndex stays 0.
                            mFtdiPort.GetSerialNumber(0, out mSerialNumber);

                            // Opens by the location of entry 0. An open failure loops back through
                            // Start, so the list is reloaded before the next attempt.
                            if (mFtdiPort.OpenDevice(mFtdiPort.ConnectedDevices[iDeviceIndex].DeviceLocation) == true)
                            {
                                // Set Characteristics
                                mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);

                                // Set Flow Control
                                mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0, 0);

                                // Set TimeOuts
                                mFtdiPort.SetTimeOuts(500, 500);

                                // Set BaudRate
                                mFtdiPort.SetBaudRate(19200);

                                // Throw away any losse input or output
                                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_ALL);

                                // Signal Device Found
                                eOpenPortProcess = Enums.OpenPortStatusStates.DeviceFound;
                            }
                            else
                            {
                                mSerialNumber = "";

                                // Up to five open attempts in all, each retry reloading the device
                                // list.
                                if (iRetryCnt_OpenDevice < 4)
                                {
                                    iRetryCnt_OpenDevice = iRetryCnt_OpenDevice + 1;
                                    Thread.Sleep(100);
                                    eOpenPortProcess = Enums.OpenPortStatusStates.Start;
                                }
                                else
                                {
                                    eOpenPortProcess = Enums.OpenPortStatusStates.DeviceNotFound;
                                }
                            }

                            break;

                        case Enums.OpenPortStatusStates.DeviceFound:
                            // Return code for OpenDevice
                            bReturnCode = true;
                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.DeviceNotFound:
                            // Return code for OpenDevice
                            bReturnCode = false;

                            mSerialNumber = "";

                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.Error:
                            // Reached only from an empty device list. Disconnecting here also
                            // clears the connection flags before the failure exit.
                            DisconnectFromDevice();

                            // Return code for OpenDevice
                            bReturnCode = false;

                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.PrepareForExit:
                            // A failed open resets and closes the device, so no half-configured
                            // handle stays open.
                            if (bReturnCode == false)
                            {
                                // Cleanup
                                mFtdiPort.ResetDevice();
                                mFtdiPort.CloseDevice();
                            }
                            // Return code for OpenPort
                            bReturnValue = bReturnCode;
                            eOpenPortProcess = Enums.OpenPortStatusStates.Exit;
                            break;


                        case Enums.OpenPortStatusStates.Exit:
                            break;
                    } // end switch (eOpenPortProcess) {
                } // end while (eOpenPortProcess != OpenPortStatusStates.Exit) {
            } // end try {
            catch (Exception ex )
            {
                // Only an FT_DEVICE_NOT_FOUND status lets the exception propagate. Any other
                // exception is absorbed, and the method returns bReturnCode as it stood, which is
                // false unless DeviceFound had been reached.
                if (mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND)
                {
                    bReturnValue = false;
                    throw ex;
                }
            }
                    

            // Written on every exit that does not throw, so mFtdiPortIsOpen tracks the last open
            // attempt.
            mFtdiPortIsOpen = bReturnCode;
            return (bReturnCode);
        } // end OpenPort() {

        /// <summary>
        /// Opens the device at a given FTDI location with the same 8N1, 19200-baud, 500 ms timeout
        /// setup as the other open routines. Start disconnects first whenever this object has
        /// marked a port open, which also raises ConnectionChanged if it was connected. A failed
        /// open is retried twice with 100 ms pauses, three attempts in all, before the device is
        /// reset and closed and false is returned.
        /// </summary>
        private bool OpenPortByLocation(Int64 Location)
        {
            // Retry counters
            int iRetryCnt_OpenDevice = 0;

            // Hold return code
            bool bReturnCode = false;

            // For call back
            bool bReturnValue = true;

            // define state machine
            Enums.OpenPortStatusStates eOpenPortProcess = Enums.OpenPortStatusStates.Start;

            try
            {

                while (eOpenPortProcess != Enums.OpenPortStatusStates.Exit)
                {
                    // Hook timer event
                    HandleDoApplicationEvents();

                    switch (eOpenPortProcess)
                    {
                            
                        case Enums.OpenPortStatusStates.Start:

                            // Close device if open ...
                            if (mFtdiPortIsOpen == true)
                            {
                                DisconnectFromDevice();
                            }

                            // handle start code ...
                            eOpenPortProcess = Enums.OpenPortStatusStates.OpenDevice;
                            break;

                        case Enums.OpenPortStatusStates.OpenDevice:
                            if (mFtdiPort.OpenDevice(Location) == true)
                            {
                                // Set Characteristics
                                mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);

                                // Set Flow Control
                                mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0, 0);

                                // Set TimeOuts
                                mFtdiPort.SetTimeOuts(500, 500);

                                // Set BaudRate
                                mFtdiPort.SetBaudRate(19200);

                                // Throw away any losse input or output
                                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_ALL);

                                // Signal Device Found
                                eOpenPortProcess = Enums.OpenPortStatusStates.DeviceFound;
                            }
                            else
                            {
                                if (iRetryCnt_OpenDevice < 2)
                                {
                                    iRetryCnt_OpenDevice = iRetryCnt_OpenDevice + 1;
                                    Thread.Sleep(100);
                                    eOpenPortProcess = Enums.OpenPortStatusStates.Start;
                                }
                                else
                                {
                                    eOpenPortProcess = Enums.OpenPortStatusStates.DeviceNotFound;
                                }
                            }

                            break;

                        case Enums.OpenPortStatusStates.DeviceFound:
                            // Return code for OpenDevice
                            bReturnCode = true;
                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.DeviceNotFound:
                            // Return code for OpenDevice
                            bReturnCode = false;

                            mSerialNumber = "";

                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.Error:
                            DisconnectFromDevice();

                            // Return code for OpenDevice
                            bReturnCode = false;

                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.PrepareForExit:
                            if (bReturnCode == false)
                            {
                                // Cleanup
                                mFtdiPort.ResetDevice();
                                mFtdiPort.CloseDevice();
                            }
                            // Return code for OpenPort
                            bReturnValue = bReturnCode;
                            eOpenPortProcess = Enums.OpenPortStatusStates.Exit;
                            break;


                        case Enums.OpenPortStatusStates.Exit:
                            break;
                    } // end switch (eOpenPortProcess) {
                } // end while (eOpenPortProcess != OpenPortStatusStates.Exit) {
            } // end try {
            catch (Exception ex)
            {
                // Same exception rule as OpenPort: only an FT_DEVICE_NOT_FOUND status is rethrown.
                if (mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND)
                {
                    bReturnValue = false;
                    throw ex;
                }
            }


            mFtdiPortIsOpen = bReturnCode;
            return (bReturnCode);
        } // end OpenPortByLocation() {

        /// <summary>
        /// Opens the device with the given FTDI serial and applies the standard 8N1, 19200-baud,
        /// 500 ms setup. Unlike OpenPortByLocation it does not close an existing port first, so
        /// callers must handle that. A failed open is retried four times with 200 ms pauses, five
        /// attempts and about 0.8 s of sleep in all. The device is then reset and closed in
        /// DeviceNotFound.
        /// </summary>
        private bool OpenPortBySerialNumber(string SerialNumber)
        {
            // Retry counters
            int iRetryCounter_OpenDevice = 0;

            // Hold return code
            bool bReturnCode = false;

            // For call back
            bool bReturnValue = true;

            // define state machine
            Enums.OpenPortStatusStates eOpenPortProcess = Enums.OpenPortStatusStates.Start;


            try
            {
                while (eOpenPortProcess != Enums.OpenPortStatusStates.Exit)
                {
                    // Hook timer event
                    HandleDoApplicationEvents();

                    // OpenPortProcess loop
                    switch (eOpenPortProcess)
                    {

                        case Enums.OpenPortStatusStates.Start:

                            // handle start code ...

                            eOpenPortProcess = Enums.OpenPortStatusStates.OpenDevice;
                            break;

                        case Enums.OpenPortStatusStates.OpenDevice:

                            if (mFtdiPort.OpenDevice(SerialNumber) == true)
                            {
                                // Set Characteristics
                                mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);

                                // Set Flow Control
                                mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0, 0);

                                // Set TimeOuts
                                mFtdiPort.SetTimeOuts(500, 500);

                                // Set BaudRate
                                mFtdiPort.SetBaudRate(19200);

                                // Throw away any losse input or output
                                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_ALL);

                                // Signal Device Found
                                eOpenPortProcess = Enums.OpenPortStatusStates.DeviceFound;
                            }
                            else
                            {
                                if (iRetryCounter_OpenDevice < 4)
                                {
                                    iRetryCounter_OpenDevice = iRetryCounter_OpenDevice + 1;
                                    Thread.Sleep(200);
                                    eOpenPortProcess = Enums.OpenPortStatusStates.Start;
                                }
                                else
                                {
                                    eOpenPortProcess = Enums.OpenPortStatusStates.DeviceNotFound;
                                }
                            }

                            break;

                        case Enums.OpenPortStatusStates.DeviceFound:
                            // Return code for OpenDevice
                            bReturnCode = true;
                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.DeviceNotFound:
                            // Return code for OpenDevice
                            bReturnCode = false;

                            // Cleanup happens here rather than in PrepareForExit, which in this
                            // method only copies the return value.
                            mFtdiPort.ResetDevice();
                            mFtdiPort.CloseDevice();
                            mSerialNumber = "";

                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.Error:
                            DisconnectFromDevice();

                            // Return code for OpenDevice
                            bReturnCode = false;

                            eOpenPortProcess = Enums.OpenPortStatusStates.PrepareForExit;
                            break;

                        case Enums.OpenPortStatusStates.PrepareForExit:

                            bReturnValue = bReturnCode;
                            eOpenPortProcess = Enums.OpenPortStatusStates.Exit;
                            break;


                        case Enums.OpenPortStatusStates.Exit:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only FT_DEVICE_NOT_FOUND is rethrown. Any other exception ends with the result
                // of whatever state was reached.
                if (mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND)
                {
                    bReturnValue = false;
                    throw ex;
                }
            }


            mFtdiPortIsOpen = bReturnCode;
            return (bReturnCode);

        }

            #endregion



            #region PUBLIC METHODS: Mid Level FTDI commands
            /// <summary>
            /// Needs a cached, non-empty serial number in mDeviceInfo, normally from a prior
            /// connect. It erases the EEPROM and then rewrites serial, part number and personality
            /// type from that cache in that order, stopping at the first failure. It then rereads
            /// the device's EEPROM fields and returns true only if all three match what was
            /// written.
            /// </summary>
            public bool ResetToFactorySettings()
            {
                bool bReturnCode = false;


                // check to determine if serial number is available
                if ((mDeviceInfo != null) && (mDeviceInfo.SerialNumber != ""))
                {

                    // erase eeprom
                    if (this.EraseEeprom() == true)
                    {

                        // write serial number back
                        if (this.WriteSerialNumberToEeprom(mDeviceInfo.SerialNumber) == true)
                        {

                            // Write part number
                            if (this.WritePartNumberToEeprom(mDeviceInfo.PartNumber) == true)
                            {

                                // Write personality type
                                if (this.WritePersonalityTypeToEeprom(mDeviceInfo.RawPersonalityTypeValue) == true)
                                {

                                    // get new device info, verify
                                    ReactSharedObjects.ReactDeviceInfo oDeviceInfoCheck = new ReactSharedObjects.ReactDeviceInfo();
                                    // The expected values are copied out first because
                                    // GetAdditionalDeviceInfo below overwrites these same fields
                                    // of mDeviceInfo with what the device now reports.
                                    oDeviceInfoCheck.SerialNumber = mDeviceInfo.SerialNumber;
                                    oDeviceInfoCheck.PartNumber = mDeviceInfo.PartNumber;
                                    oDeviceInfoCheck.RawPersonalityTypeValue = mDeviceInfo.RawPersonalityTypeValue;

                                    // Reads back through six EEPROM slot reads into mDeviceInfo.
                                    this.GetAdditionalDeviceInfo();

                                    // verify
                                    if ((oDeviceInfoCheck.SerialNumber == mDeviceInfo.SerialNumber) &&
                                        (oDeviceInfoCheck.PartNumber == mDeviceInfo.PartNumber) &&
                                        (oDeviceInfoCheck.RawPersonalityTypeValue == mDeviceInfo.RawPersonalityTypeValue))
                                    {
                                        bReturnCode = true;
                                    }
                                    else
                                    {
                                        bReturnCode = false;
                                    }
                                }
                                else
                                {
                                    bReturnCode = false;
                                }
                            }
                            else
                            {
                                bReturnCode = false;
                            }
                        }
                        else
                        {
                            bReturnCode = false;
                        }
                    }
                    else
                    {
                        bReturnCode = false;
                    }
                }
                else
                {
                    bReturnCode = false;
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Writes ten zero bytes to parameter addresses 10 through 19 in a single
            /// WriteParamaterMemory packet.
            /// </summary>
            public bool ClearDeviceMapGains()
            {
                bool bReturnCode = false;

                byte[] bytePayload = new byte[10];

                try
                {
                    for (int CNT = 0; CNT < bytePayload.Length; CNT++)
                    {
                        bytePayload[CNT] = 0;
                    }

                    // The arguments are buffer, device address, buffer offset and length: address
                    // 10, offset 0, length 10. Address 10 plus 10 stays under the 720 limit, so
                    // the write is not rejected.
                    bReturnCode = this.WriteParamaterMemory(ref bytePayload, 10, 0, (UInt32)bytePayload.Length);


                    return (bReturnCode);
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }
            }

            /// <summary>
            /// Public wrapper around the private EraseEeprom command and its two-second read
            /// timeout.
            /// </summary>
            public bool EraseEEPROM()
            {
                return (this.EraseEeprom());
            }
            #endregion


            #region PUBLIC METHODS: High Level FTDI commands
            /// <summary>
            /// Reads the first four bytes of parameter memory and returns them as a UInt32, or 0
            /// when the read fails, so a failure cannot be told apart from a stored 0.
            /// </summary>
            public UInt32 GetImageDatabaseVersion()
            {
                UInt32 iDbVer = 0;

                // read off the version and recycle
                byte[] bytePayloadOut = new byte[4]; ;

                try
                {
                    // zero array
                    Array.Clear(bytePayloadOut, 0, bytePayloadOut.Length);

                    if (this.ReadParamaterMemory(ref bytePayloadOut, 0, (UInt32)bytePayloadOut.Length) == true)
                    {
                        // BitConverter uses host byte order, which is little-endian on x86 and
                        // x64, so bytes 01 00 00 00 give 1.
                        iDbVer = BitConverter.ToUInt32(bytePayloadOut, 0);
                    }
                    else
                    {
                        iDbVer = 0;
                    }

                    return (iDbVer);
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }
            }

            /// <summary>
            /// Returns 592 bytes of the parameter database, or null on failure.
            /// </summary>
            public byte[] ReadCurveSetDatabaseFromModule()
            {
                bool bReturnCode = false;

                byte[] bytesOut = new byte[0];

                try
                {
                    // The arguments are address then length: address MAX_DATA_PAYLOAD (128) and
                    // length 592, which ends exactly at the 720-byte limit. The read goes out as
                    // four 128-byte packets and one 80-byte packet.
                    bReturnCode = ReadParamaterMemory(ref bytesOut, MAX_DATA_PAYLOAD, 592);
                    if ((bReturnCode == false) || (bytesOut == null))
                    {
                        // ReadParamaterMemory sizes the buffer before reading, so without this a
                        // partial read would come back as a full-length, partly zero array.
                        bytesOut = null;
                    }
                }
                catch (Exception ex)
                {
                    bytesOut = null;

                    // throw set
                    throw (ex);
                }

                return (bytesOut);
            }

            /// <summary>
            /// Returns the whole 720-byte database read from address 0, or null on failure.
            /// </summary>
            public byte[] ReadFullParameterDatabaseFromModule()
            {
                bool bReturnCode = false;

                byte[] bytesOut = new byte[0];

                try
                {
                    bReturnCode = ReadParamaterMemory(ref bytesOut, 0, PARAMETER_DATABASE_SIZE_DbVer1);

                    if ((bReturnCode == false) || (bytesOut == null))
                    {
                        bytesOut = null;
                    }
                }
                catch (Exception ex)
                {
                    bytesOut = null;

                    // throw set
                    throw (ex);
                }

                return (bytesOut);
            }


            /// <summary>
            /// Returns 240 bytes, sixteen EEPROM slots of 15 bytes each, or null on failure.
            /// </summary>
            public byte[] ReadFullEEPROMFromModule()
            {
                bool bReturnCode = false;

                byte[] bytesOut = new byte[0];

                try
                {
                    bReturnCode = ReadFullEepromMemory(ref bytesOut);

                    if ((bReturnCode == false) || (bytesOut == null))
                    {
                        bytesOut = null;
                    }
                }
                catch (Exception ex)
                {
                    bytesOut = null;

                    // throw set
                    throw (ex);
                }

                return (bytesOut);
            }

            /// <summary>
            /// Returns bytes 1 and 2 of the PersonalityParameters slot as a UInt16, or 0 when the
            /// read fails.
            /// </summary>
            public UInt16 ReadPersonalityTypeFromEeprom()
            {
                UInt16 iReturnCode = 0;

                // read off the version and recycle
                byte[] bytePayloadOut = new byte[0];

                if (this.ReadEepromMemory(ref bytePayloadOut, EepromLocations.PersonalityParameters) == true)
                {
                    if (bytePayloadOut != null)
                    {
                        // Example on a little-endian host: slot bytes 03 34 12 give 0x1234. Byte 0
                        // holds the LED and data-log bits read by the next two methods. A reply
                        // shorter than three bytes makes BitConverter throw.
                        iReturnCode = BitConverter.ToUInt16(bytePayloadOut, 1);
                    }
                    else
                    {
                        iReturnCode = 0;
                    }
                }
                else
                {
                    iReturnCode = 0;
                }

                return (iReturnCode);
            }

            /// <summary>
            /// Decodes bit 0 of PersonalityParameters byte 0: set means AutoOffIsOn and clear means
            /// AlwaysOn. A failed read also reports AutoOffIsOn.
            /// </summary>
            public ReactSharedObjects.LedAutoOffSettings ReadLedAutoOffSettingFromEeprom()
            {
                ReactSharedObjects.LedAutoOffSettings oReturnCode = ReactSharedObjects.LedAutoOffSettings.AutoOffIsOn;

                // read off the version and recycle
                byte[] bytePayloadOut = new byte[0];

                if (this.ReadEepromMemory(ref bytePayloadOut, EepromLocations.PersonalityParameters) == true)
                {
                    if (bytePayloadOut != null)
                    {
                        if ((bytePayloadOut[0] & 0x01) == 0x01)
                        {
                            oReturnCode = ReactSharedObjects.LedAutoOffSettings.AutoOffIsOn;
                        }
                        else
                        {
                            oReturnCode = ReactSharedObjects.LedAutoOffSettings.AlwaysOn;
                        }
                    }
                }
                else
                {
                    oReturnCode = ReactSharedObjects.LedAutoOffSettings.AutoOffIsOn;
                }

                return (oReturnCode);
            }

            /// <summary>
            /// Decodes bit 1 of PersonalityParameters byte 0: set means On and clear means Off. A
            /// failed read reports Unknown.
            /// </summary>
            public ReactSharedObjects.OnOff ReadDataLogSettingFromEeprom()
            {
                ReactSharedObjects.OnOff oReturnCode = ReactSharedObjects.OnOff.Unknown;

                // read off the version and recycle
                byte[] bytePayloadOut = new byte[0];

                if (this.ReadEepromMemory(ref bytePayloadOut, EepromLocations.PersonalityParameters) == true)
                {
                    if (bytePayloadOut != null)
                    {
                        // Example: a byte 0 of 0x03 has both bits set, so LED auto-off and data
                        // logging both read as on.
                        if ((bytePayloadOut[0] & 0x02) == 0x02)
                        {
                            oReturnCode = ReactSharedObjects.OnOff.On;
                        }
                        else
                        {
                            oReturnCode = ReactSharedObjects.OnOff.Off;
                        }
                    }
                }
                else
                {
                    oReturnCode = ReactSharedObjects.OnOff.Unknown;
                }

                return (oReturnCode);
            }

            /// <summary>
            /// Reads at most one DataLog frame and raises DataLogDataReceived once per payload
            /// byte, in order. The read timeout drops to 50 ms for the call and is restored in the
            /// finally block, so an idle module makes this return after one 50 ms read timeout.
            /// </summary>
            public void PoolForDataLogData()
            {
                byte[] bytePayloadOut = new byte[0];
                // save off rx timeout, restore at the end
                UInt32 OldRxTimeout = this.mFtdiPort.RX_TimeOut;

                //  set the rx timer to a lower number, only the frame waiting is read: one a call, so a module
                //  that keeps sending never holds the caller here
                this.mFtdiPort.SetTimeOuts(50, this.mFtdiPort.TX_TimeOut);
                try
                {
                    // An empty array means no frame, a frame for another command or a bad
                    // checksum. In the last two cases ReadDataMessage has already purged the
                    // receive buffer.
                    bytePayloadOut = this.ReadDataMessage(Cmd.DataLog);
                    if (bytePayloadOut.Length != 0)
                    {
                        // one event per log byte
                        foreach (byte bLogByte in bytePayloadOut)
                        {
                            if (DataLogDataReceived != null)
                            {
                                // One event per byte, raised synchronously in payload order.
                                DataLogDataReceived(new ReactSharedObjects.ReactDatalogDataReceivedEventArgs(bLogByte));
                            }
                        }
                    }
                }
                finally
                {
                    // restore the rx timeout
                    this.mFtdiPort.SetTimeOuts(OldRxTimeout, this.mFtdiPort.TX_TimeOut);
                }
            }

            /// <summary>
            /// Polls for a ControlHeadStatus frame until one carrying exactly one byte arrives or
            /// timeOutInMilliSecs / 100 timer ticks pass. For example, 5000 gives 50 ticks, about 5
            /// s, while a value under 100 gives 0 ticks so no read happens. Reply byte 0 maps to
            /// Success, 1 to ControlHeadProgrammingStarted and 3 to IncorrectFW; anything else, or
            /// no reply, is ControlHeadProgStatusUnknown.
            /// </summary>
            public ReactSharedObjects.ControlHeadProgStatus PoolForControlHeadProgStatus(int timeOutInMilliSecs)
            {
                ReactSharedObjects.ControlHeadProgStatus oReturnCode = ReactSharedObjects.ControlHeadProgStatus.ControlHeadProgStatusUnknown;

                byte[] bytesOut = new byte[0];
                // need to do a few things here.  first save off rx timeout, restore at the end.
                UInt32 OldRxTimeout = this.mFtdiPort.RX_TimeOut;

                //  set the rx timer to a lower number, we want this to happen often
                this.mFtdiPort.SetTimeOuts(50, this.mFtdiPort.TX_TimeOut);

                // start the timer
                mTimerTicks = 0;
                // Ticks are zeroed before starting so the deadline counts from now. The 50 ms
                // receive timeout makes each pass return quickly when nothing is waiting.
                tmrMilliSec.Enabled = true;
                tmrMilliSec.Start();

                //  try to communicate for 'n' seconds
                while (mTimerTicks < timeOutInMilliSecs / 100)
                {
                    // Each pass sleeps 10 ms, makes one read attempt, then raises
                    // DoApplicationEvents.
                    Thread.Sleep(10);

                    bytesOut = this.ReadDataMessage(Cmd.ControlHeadStatus);

                    //  if there have been 1 or more bytes, get out, we have a status
                    if (bytesOut.Length == 1)
                    {
                        // Only a one-byte payload ends the wait early; payloads of any other
                        // length keep the loop polling until the deadline.
                        break;
                    }

                    HandleDoApplicationEvents();
                }
                //stop the timer
                tmrMilliSec.Enabled = false;
                tmrMilliSec.Stop();
                mTimerTicks = 0;

                HandleDoApplicationEvents();


                // restore the rx timeout
                this.mFtdiPort.SetTimeOuts(OldRxTimeout, this.mFtdiPort.TX_TimeOut);



                // parse out response
                if (bytesOut.Length == 1)
                {
                    if (bytesOut[0] == 0)
                    {
                        oReturnCode = ReactSharedObjects.ControlHeadProgStatus.Success;
                    }
                    else if (bytesOut[0] == 1)
                    {
                        oReturnCode = ReactSharedObjects.ControlHeadProgStatus.ControlHeadProgrammingStarted;
                    }
                    else if (bytesOut[0] == 3)
                    {
                        oReturnCode = ReactSharedObjects.ControlHeadProgStatus.IncorrectFW;
                    }
                    else
                    {
                        oReturnCode = ReactSharedObjects.ControlHeadProgStatus.ControlHeadProgStatusUnknown;
                    }



                }
                else
                {
                    oReturnCode = ReactSharedObjects.ControlHeadProgStatus.ControlHeadProgStatusUnknown;
                }

                return (oReturnCode);
            }

            /// <summary>
            /// Returns the low two bits of byte 12 of the InternalParameters slot, a value from 0
            /// to 3, or -1 when the read fails. A reply shorter than 13 bytes makes the index
            /// throw.
            /// </summary>
            public int ReadAutoLearnStatusSettingFromEeprom()
            {
                // read off the version and recycle
                byte[] bytePayloadOut = new byte[0];

                // default return code
                int iReturnCode = -1;

                // This value is persistant and accross both addresses for some things like Cal_Parameters but not all Personality
                // Searching in all three till we found it is the right thing to do but ther may be an issue if anther firmware reads from a different location



                // get data
                if (this.ReadEepromMemory(ref bytePayloadOut, EepromLocations.InternalParameters) == true)
                {
                    // check return code ...
                    // 0 AOFF DEFAULT, REAL GAINS if no gains
                    // 1 AOFF PLUS FORCE GAIN PERSISTANCE
                    // 2 AON
                    // 3 AON PLUS FORCE GAIN PERSISTANCE
                    if (bytePayloadOut != null)
                    {
                        // Example: a byte 12 of 0x06 gives 0x06 & 0x03 = 2.
                        iReturnCode = (int)bytePayloadOut[12] & 0x03;
                    }
                }
                else
                {
                    iReturnCode = -1;
                }


                return (iReturnCode);

            }

            /// <summary>
            /// Returns the slot's bytes as characters up to the first zero byte, or an empty string
            /// when the read fails.
            /// </summary>
            public string ReadSerialNumberFromEeprom()
            {
                string strReturnCode = "";

                // read off the version and recycle
                byte[] bytePayloadOut = new byte[15];


                // ReadEepromMemory replaces the 15-byte array with one sized to the reply, so the
                // loop below runs over the reply's length.
                if (this.ReadEepromMemory(ref bytePayloadOut, EepromLocations.SerialNumber) == true)
                {
                    for (int i = 0; i < bytePayloadOut.Length; i++)
                    {

                        if (bytePayloadOut[i] == 0x00)
                        {
                            break;
                        }

                        // Each byte becomes the char with the same code (0 to 255); for example,
                        // 41 42 31 00 gives "AB1".
                        strReturnCode = strReturnCode + ((char)bytePayloadOut[i]).ToString();
                    }
                }
                else
                {
                    strReturnCode = "";
                }

                return (strReturnCode);
            }

            /// <summary>
            /// Decodes the PartNumber slot the same way as ReadSerialNumberFromEeprom, but a failed
            /// read returns "?" instead of an empty string.
            /// </summary>
            public string ReadPartNumberFromEeprom()
            {
                string strReturnCode = "?";

                // read off the version and recycle
                byte[] bytePayloadOut = new byte[15];

                try
                {
                    if (this.ReadEepromMemory(ref bytePayloadOut, EepromLocations.PartNumber) == true)
                    {
                        // Cleared only once the read has succeeded, so the "?" default survives
                        // every failure path.
                        strReturnCode = "";

                        for (int i = 0; i < bytePayloadOut.Length; i++)
                        {

                            if (bytePayloadOut[i] == 0x00)
                            {
                                break;
                            }

                            strReturnCode = strReturnCode + ((char)bytePayloadOut[i]).ToString();
                        }
                    }
                    else
                    {
                        strReturnCode = "?";
                    }
                }
                catch (Exception ex)
                {
                    strReturnCode = "?";

                    // throw set
                    throw (ex);
                }

                return (strReturnCode);
            }

            /// <summary>
            /// Read-modify-write of bit 0 in PersonalityParameters byte 0. The slot is read, the
            /// bit set or cleared and the whole slot written back, so the other bits and bytes are
            /// kept.
            /// </summary>
            public bool WriteLedAutoOffSettingToEeprom(ReactSharedObjects.LedAutoOffSettings Setting)
            {
                bool bReturnCode = false;

                // WriteEepromMemory needs to replace write buffers but with a 15 byte buffer ...
                byte[] byteDataIn = new byte[15];
                // The zeroed 15 bytes are replaced by whatever ReadEepromMemory returns.
                // WriteEepromMemory then refuses the write unless that reply was exactly 15 bytes.
                for (int cnt = 0; cnt < byteDataIn.Length; cnt++)
                {
                    byteDataIn[cnt] = 0;
                }

                // first must read to get valid data from the EEPROM ...
                if (this.ReadEepromMemory(ref byteDataIn, EepromLocations.PersonalityParameters) == true)
                {
                    // Check data
                    if ((byteDataIn != null) && (byteDataIn.Length != 0))
                    {

                        // Update, write back with Led value changed ...
                        if (Setting == ReactSharedObjects.LedAutoOffSettings.AutoOffIsOn)
                        {
                            // Example: a byte 0 of 0x02 becomes 0x03 for AutoOffIsOn, while for
                            // AlwaysOn 0x03 & 0xFE gives 0x02.
                            byteDataIn[0] = (byte)(byteDataIn[0] | 0x01);
                        }
                        else
                        {
                            byteDataIn[0] = (byte)(byteDataIn[0] & 0xFE);
                        }

                        if (this.WriteEepromMemory(ref byteDataIn, EepromLocations.PersonalityParameters) == true)
                        {
                            bReturnCode = true;
                        }
                        else
                        {
                            bReturnCode = false;
                        }
                    }
                    else
                    {
                        bReturnCode = false;
                    }
                }
                else
                {
                    bReturnCode = false;
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Same read-modify-write as the LED setting, but for bit 1. Unknown is refused before
            /// any device traffic.
            /// </summary>
            public bool WriteDataLogOnOffToEeprom(ReactSharedObjects.OnOff Setting)
            {
                bool bReturnCode = false;

                // WriteEepromMemory needs to replace write buffers but with a 15 byte buffer ...
                byte[] byteDataIn = new byte[15];
                for (int cnt = 0; cnt < byteDataIn.Length; cnt++)
                {
                    byteDataIn[cnt] = 0;
                }
                if (Setting != ReactSharedObjects.OnOff.Unknown)
                {
                    // first must read to get valid data from the EEPROM ...
                    if (this.ReadEepromMemory(ref byteDataIn, EepromLocations.PersonalityParameters) == true)
                    {
                        // Check data
                        if ((byteDataIn != null) && (byteDataIn.Length != 0))
                        {

                            // Update, write back with data log value changed ...
                            if (Setting == ReactSharedObjects.OnOff.On)
                            {
                                // Example: 0x01 | 0x02 gives 0x03 for On, while for Off 0x03 &
                                // 0xFD gives 0x01.
                                byteDataIn[0] = (byte)(byteDataIn[0] | 0x02);
                            }
                            else
                            {
                                byteDataIn[0] = (byte)(byteDataIn[0] & 0xFD);
                            }

                            if (this.WriteEepromMemory(ref byteDataIn, EepromLocations.PersonalityParameters) == true)
                            {
                                bReturnCode = true;
                            }
                            else
                            {
                                bReturnCode = false;
                            }
                        }
                        else
                        {
                            bReturnCode = false;
                        }
                    }
                    else
                    {
                        bReturnCode = false;
                    }
                }
                else
                {
                    bReturnCode = false;
                }
                return (bReturnCode);
            }

            /// <summary>
            /// Replaces bytes 1 and 2 of PersonalityParameters with PersonalityTypeValue in host
            /// byte order, keeping byte 0's flags and the other bytes. On a little-endian host
            /// 0x1234 is stored as 34 12, the layout ReadPersonalityTypeFromEeprom reads back.
            /// </summary>
            public bool WritePersonalityTypeToEeprom(UInt16 PersonalityTypeValue)
            {
                bool bReturnCode = false;

                // WriteEepromMemory needs to replace write buffers but with a 15 byte buffer ...
                byte[] byteDataIn = new byte[15];
                for (int cnt = 0; cnt < byteDataIn.Length; cnt++)
                {
                    byteDataIn[cnt] = 0;
                }

                // first must read to get valid data from the EEPROM ...
                if (this.ReadEepromMemory(ref byteDataIn, EepromLocations.PersonalityParameters) == true)
                {
                    // Check data
                    if ((byteDataIn != null) && (byteDataIn.Length != 0))
                    {

                        // Update, needs to create and array from a value that needs conversions
                        System.Array.Copy(BitConverter.GetBytes(PersonalityTypeValue), 0, byteDataIn, 1, 2);

                        // Send updated array back with new Personality Type value
                        if (this.WriteEepromMemory(ref byteDataIn, EepromLocations.PersonalityParameters) == true)
                        {
                            bReturnCode = true;
                        }
                        else
                        {
                            bReturnCode = false;
                        }
                    }
                    else
                    {
                        bReturnCode = false;
                    }
                }
                else
                {
                    bReturnCode = false;
                }

                return (bReturnCode);
            }




            /// <summary>
            /// Writes the serial one byte per character into a zero-padded 15-byte slot, keeping
            /// only the low byte of characters above 255. A serial longer than 15 characters
            /// indexes past the buffer and throws IndexOutOfRangeException, and a null serial
            /// throws on Length.
            /// </summary>
            public bool WriteSerialNumberToEeprom(string SerialNumber)
            {
                bool bReturnCode = false;

                byte[] byteSerialBuffer = new byte[15];
                // zero fill buffer and transpose data
                for (int cnt = 0; cnt < byteSerialBuffer.Length; cnt++)
                {
                    byteSerialBuffer[cnt] = 0;
                }
                for (int cnt = 0; cnt < SerialNumber.Length; cnt++)
                {
                    byteSerialBuffer[cnt] = (byte)SerialNumber[cnt];
                }



                // The whole slot is always written, so a shorter serial overwrites the rest of the
                // old one with zeros.
                if (this.WriteEepromMemory(ref byteSerialBuffer, EepromLocations.SerialNumber) == true)
                {
                    bReturnCode = true;
                }
                else
                {
                    bReturnCode = false;
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Same encoding and 15-character limit as WriteSerialNumberToEeprom, written to the
            /// PartNumber slot.
            /// </summary>
            public bool WritePartNumberToEeprom(string PartNumber)
            {
                bool bReturnCode = false;

                byte[] bytePartNumberBuffer = new byte[15];
                // zero fill buffer and transpose data
                for (int cnt = 0; cnt < bytePartNumberBuffer.Length; cnt++)
                {
                    bytePartNumberBuffer[cnt] = 0;
                }
                for (int cnt = 0; cnt < PartNumber.Length; cnt++)
                {
                    bytePartNumberBuffer[cnt] = (byte)PartNumber[cnt];
                }

                if (this.WriteEepromMemory(ref bytePartNumberBuffer, EepromLocations.PartNumber) == true)
                {
                    bReturnCode = true;
                }
                else
                {
                    bReturnCode = false;
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Writes dataIn to parameter memory from address 0. WriteParamaterMemory refuses a
            /// buffer longer than 720 bytes before sending anything and otherwise sends 128-byte
            /// packets.
            /// </summary>
            public bool WriteParametersDatabaseToModule(ref byte[] dataIn)
            {
                bool bReturnCode = false;

                try
                {
                    bReturnCode = WriteParamaterMemory(ref dataIn, 0, 0, (UInt32)dataIn.Length);

                    return (bReturnCode);
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }
            }


            /// <summary>
            /// Returns false without any device traffic when the file does not exist. Otherwise the
            /// whole file is loaded into memory and passed to the buffer overload.
            /// </summary>
            public bool WriteApplicationToProgramMemory(string FilePath)
            {
                // Call WriteProgramMemory to write FilePath file to device

                bool bReturnCode = false;
                byte[] bytesOut = new byte[0];

                if (System.IO.File.Exists(FilePath) == false)
                {
                    bReturnCode = false;
                }
                else
                {
                    bytesOut = System.IO.File.ReadAllBytes(FilePath);

                    bReturnCode = WriteApplicationToProgramMemory(ref bytesOut);
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Erases program memory, then writes dataIn from address 0 only if the erase was
            /// acknowledged.
            /// </summary>
            public bool WriteApplicationToProgramMemory(ref byte[] dataIn)
            {
                bool bReturnCode = false;

                try
                {
                    bReturnCode = EraseProgramMemory();

                    if (bReturnCode == true)
                    {
                        bReturnCode = WriteProgramMemory(ref dataIn, 0);
                    }

                    return (bReturnCode);
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }
            }

            /// <summary>
            /// Writes dataIn from parameter address 128, so a buffer longer than 592 bytes is
            /// refused (128 plus its length would exceed 720). Example: 592 bytes go as four
            /// 128-byte packets at addresses 128, 256, 384 and 512, then one 80-byte packet at 640.
            /// </summary>
            public bool WriteCurveDataSetToModule(ref byte[] dataIn)
            {
                bool bReturnCode = false;

                try
                {
                    bReturnCode = WriteParamaterMemory(ref dataIn, MAX_DATA_PAYLOAD, 0, (UInt32)dataIn.Length);

                    return (bReturnCode);
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }
            }
            #endregion



            #region PRIVATE METHODS: Low level commands
            /// <summary>
            /// Commands which read or write to the product
            /// Note these commands utilized SendDeviceMessage() and return status. Because the command is program dependent,
            /// can not read in response.  Responses must be user determined.
            /// </summary>


            // Erase Elbevia EPPROM memory
            private bool EraseEeprom()
            {
                // Sends the EraseEeprom command without payload and waits for its five-byte
                // acknowledgement under a 2 s read timeout. It then sets both timeouts back to 500
                // ms, whatever they were before.
                bool bReturnCode = false;

                // Set Timeout up by too 2 second, at board is set to inf, for retreiving an unkown size file
                mFtdiPort.SetTimeOuts(2000, 500);

                // Erase EPROM 23
                if (this.SendDeviceMessage(Cmd.EraseEeprom) == true)
                {
                    // Read Response
                    if (this.ReadResponseMessage(Cmd.EraseEeprom) == true)
                    {
                        bReturnCode = true;
                    }
                    else
                    {
                        bReturnCode = false;
                    }
                }
                else
                {
                    bReturnCode = false;
                }

                // Restore default timeouts
                mFtdiPort.SetTimeOuts(500, 500);

                return (bReturnCode);
            }

            // Erase program memory
            private bool EraseProgramMemory()
            {
                // Same pattern as EraseEeprom, but for EraseProgramMemory. The 500 ms timeouts are
                // restored in a finally block, so they are reset even when an exception is
                // rethrown.
                bool bReturnCode = false;

                try
                {
                    // Set Timeout up to 2 seconds, the erase takes a while on the board
                    mFtdiPort.SetTimeOuts(2000, 500);

                    // Erase program memory 35
                    if (this.SendDeviceMessage(Cmd.EraseProgramMemory) == true)
                    {
                        // Read Response
                        if (this.ReadResponseMessage(Cmd.EraseProgramMemory) == true)
                        {
                            bReturnCode = true;
                        }
                        else
                        {
                            bReturnCode = false;
                        }
                    }
                    else
                    {
                        bReturnCode = false;
                    }
                }
                catch (Exception ex)
                {
                    bReturnCode = false;
                    // throw set
                    throw (ex);
                }
                finally
                {
                    // Restore default timeouts
                    mFtdiPort.SetTimeOuts(500, 500);
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Mid level commands used his class for tasks
            /// </summary>
            private void GetAdditionalDeviceInfo()
            {
                // Fills mDeviceInfo's EEPROM-backed fields with six slot reads, in this order:
                // part number, personality type, LED setting, auto-learn value, serial number,
                // data-log setting. The serial read here overwrites the one StartLink took from
                // the link reply. Any exception is swallowed, leaving the fields read so far
                // updated and the rest unchanged.
                string strResponse = "";

                try
                {
                    strResponse = this.ReadPartNumberFromEeprom();
                    mDeviceInfo.PartNumber = strResponse;

                    mDeviceInfo.RawPersonalityTypeValue = this.ReadPersonalityTypeFromEeprom();

                    mDeviceInfo.LedSetting = this.ReadLedAutoOffSettingFromEeprom();

                    mDeviceInfo.AutoLearnModeValue = this.ReadAutoLearnStatusSettingFromEeprom();

                    mDeviceInfo.SerialNumber = this.ReadSerialNumberFromEeprom();

                    mDeviceInfo.DataLogging = this.ReadDataLogSettingFromEeprom();
                }
                catch
                {
                }
            }


            /// <summary>
            /// Ping - to product to determine if communication is possible and proper application is up and running ...
            /// Command issued:
            ///       Either: OpenPortbySerialNumber ( inlcudes PingDevice - connect process )
            /// Or: Click button post connection which is primary used for diagnostic. Normal operation should maintain the connection ... 
            /// </summary>
            private bool PingDevice()
            {
                // Command issued:
                //       Either: OpenPortbySerialNumber ( inlcudes PingDevice - connect process )
                // Or: Click button post connection
                bool bReturnCode = false;

                // Sends a payload-less Ping frame and returns true only if ReadResponseMessage
                // gets a well-formed Ping acknowledgement. A send failure gives false, and
                // exceptions are rethrown.
                try
                {
                    // Send connect command
                    if (this.SendDeviceMessage(Cmd.Ping) == true)
                    {
                        // Read response
                        bReturnCode = this.ReadResponseMessage(Cmd.Ping);
                    }
                    else
                    {
                        bReturnCode = false;
                    }
                }
                catch (Exception ex)
                {
                    bReturnCode = false;

                    // throw set
                    throw (ex);
                }

                return (bReturnCode);
            }


            /// <summary>
            /// Start Link to product to read generic product property information
            /// Command issued: ConnectToDevice.
            /// </summary>
            private bool StartLink()
            {
                // Command issued:
                //       Connect To Device
                bool bReturnCode = false;
                // Lengths PCL & Commands removed due to inconsisten behavior

                try
                {
                    // Send connect command
                    if (this.SendDeviceMessage(Cmd.LinkStart) == true)
                    {
                        // Read response
                        byte[] byteRxData = this.ReadDataMessage(Cmd.LinkStart);

                        // StartLink sends LinkStart and reads a data reply. Any non-empty reply
                        // counts as success, but only a reply of more than seven bytes rebuilds
                        // mDeviceInfo. An empty reply or a failed send returns false.
                        if ((byteRxData != null) && (byteRxData.Length != 0))
                        {
                            // check it, < 7 there throw away response, 0 payload length , 1 Command (24) sent back, 2 checksum sent back

                            if (byteRxData.Length > 7)
                            {
                                // Clear for conection info, used properties in next two lines
                                mDeviceInfo = new ReactSharedObjects.ReactDeviceInfo();

                                // Byte 0 is the PCL version; bytes 1 and 2 are not used here.
                                mDeviceInfo.PclVersion = (UInt32)(byteRxData[0]) & 0xFF;

                                // Bytes 3 and 4 form the application version in host byte order.
                                // Example: 05 02 gives 0x0205 (517) and the string "2.005", with
                                // the major part from byte 4 and the minor part from byte 3 padded
                                // to three digits.
                                mDeviceInfo.AppVersion = BitConverter.ToUInt16(byteRxData, 3);
                                mDeviceInfo.AppVersionString = byteRxData[4].ToString() + "." + byteRxData[3].ToString("000");

                                // Grab Harware info
                                mDeviceInfo.HardwareId = BitConverter.ToUInt16(byteRxData, 5);

                                // Populate mSerialNumer too, get length, write bytes out
                                int iCnt = 7;
                                // Bytes 5 and 6 give the hardware id set above. From byte 7 on,
                                // the serial is read as characters until a zero byte or the end of
                                // the reply, and appended to the serial field of the newly created
                                // ReactDeviceInfo.
                                while (iCnt < (byteRxData.Length))
                                {
                                    if (byteRxData[iCnt] == 0x00)
                                    {
                                        break;
                                    }

                                    mDeviceInfo.SerialNumber = mDeviceInfo.SerialNumber + ((char)byteRxData[iCnt]).ToString();
                                    iCnt = iCnt + 1;
                                }
                            }

                            bReturnCode = true;
                        }
                        else
                        {
                            bReturnCode = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    bReturnCode = false;

                    // throw set
                    throw (ex);
                }

                return (bReturnCode);
            }



            /// <summary>
            /// Read Memory Types
            /// </summary>
            private bool ReadEepromMemory(ref byte[] fileBufferOut, EepromLocations EepromLocation)
            {
                // ReadEepromMemory sends ReadEeprom with the one-byte slot number and, on a
                // non-empty reply, replaces fileBufferOut with a copy sized to the reply.
                // Read-started and read-ended events bracket the call; the ended event is raised
                // in finally with the reply length and the outcome. A failed send or an empty
                // reply returns false and leaves fileBufferOut untouched.
                bool bReturnCode = false;

                byte[] byteDataOut = new byte[1];

                byte[] byteDataIn = new byte[0];

                try
                {
                    // notify applicaton that read has started
                    HandleDeviceReadStarted(new ReactSharedObjects.ReactReadStartedEventArgs(15, "Read Started"));

                    // The slot number travels as the single payload byte; for example,
                    // PersonalityParameters gives the frame A0 C9 01 18 0E 70.
                    byteDataOut[0] = (byte)EepromLocation;

                    if (this.SendDeviceMessage(Cmd.ReadEeprom, ref byteDataOut) == true)
                    {

                        // Read Response
                        byteDataIn = this.ReadDataMessage(Cmd.ReadEeprom);

                        if ((null != byteDataIn) && (byteDataIn.Length != 0))
                        {
                            // Resize the read file array and populate with the read data ...
                            fileBufferOut = new byte[byteDataIn.Length];
                            byteDataIn.CopyTo(fileBufferOut, 0);
                            // Update client with packet status ..
                            HandlePackerReadFromDevice(new ReactSharedObjects.ReactFilePacketReadEventArgs(byteDataIn.Length, byteDataIn.Length, byteDataIn.Length));

                            bReturnCode = true;
                        }
                        else
                        {
                            bReturnCode = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    fileBufferOut = null;
                    bReturnCode = false;
                    // throw set
                    throw (ex);
                }
                finally
                {
                    // notify applicaton that read has ended
                    HandleDeviceReadEnded(new ReactSharedObjects.ReactReadEndedEventArgs((UInt32)byteDataIn.Length, (UInt32)byteDataIn.Length, "Read Ended", bReturnCode));
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Reads EEPROM slots 1 through 16 into one 240-byte image, from SerialNumber to
            /// SignalParameters and including the unnamed numbers in between. Each slot lands at
            /// offset (slot - 1) * 15, so slot 0x0E lands at 195. Any failed send or empty reply
            /// stops the walk and returns an empty buffer with false.
            /// </summary>
            private bool ReadFullEepromMemory(ref byte[] fileBufferOut)
            {
                bool bReturnCode = false;

                byte[] byteDataOut = new byte[1];

                byte[] byteDataIn = new byte[0];

                byte[] byteDataTotal = new byte[16 * 15];

                // Because 16 reads does not return a full buffer without data, create our own buffer making the length totally available
                for (int CNT = 0; CNT < byteDataTotal.Length; CNT++)
                {
                    byteDataTotal[CNT] = 0x00;
                }

                try
                {
                    // notify applicaton that read has started
                    HandleDeviceReadStarted(new ReactSharedObjects.ReactReadStartedEventArgs(15 * 16, "Diagnostic Read Started"));
                    
                    // Incrementing the enum steps through every byte value from 1 to 16, not only
                    // the named members.
                    for (EepromLocations EepromLocation = EepromLocations.SerialNumber; EepromLocation <= EepromLocations.SignalParameters; EepromLocation++)
                    {
                        byteDataOut[0] = (byte)EepromLocation;

                        if (this.SendDeviceMessage(Cmd.ReadEeprom, ref byteDataOut) == true)
                        {
                            // Read Response
                            byteDataIn = this.ReadDataMessage(Cmd.ReadEeprom);

                            if ((null != byteDataIn) && (byteDataIn.Length != 0))
                            {
                                // Resize the read file array and populate with the read data ...
                                // For every location
                                Array.Copy(byteDataIn, 0, byteDataTotal, ((int)EepromLocation-1) * 15, byteDataIn.Length);
                                // Update client with packet status ..
                                HandlePackerReadFromDevice(new ReactSharedObjects.ReactFilePacketReadEventArgs((int)EepromLocation * 15, 15 * 16, 15));

                                bReturnCode = true;
                            }
                            else
                            {
                                byteDataTotal = new byte[0];

                                bReturnCode = false;
                                break;
                            }
                        }
                        else
                        {
                            byteDataTotal = new byte[0];

                            bReturnCode = false;
                            break;
                        }
                    }

                    // The image is copied out only when every slot read succeeded, since any
                    // failure broke out of the loop with bReturnCode false.
                    if (bReturnCode == true)
                    {
                        fileBufferOut = new byte[byteDataTotal.Length];
                        byteDataTotal.CopyTo(fileBufferOut, 0);
                    }
                    else
                    {
                        fileBufferOut = new byte[0];
                    }
                }
                catch (Exception ex)
                {
                    byteDataTotal = new byte[0];
                    fileBufferOut = null;
                    bReturnCode = false;
                    // throw set
                    throw (ex);
                }
                finally
                {
                    // notify applicaton that read has ended
                    HandleDeviceReadEnded(new ReactSharedObjects.ReactReadEndedEventArgs((UInt32)fileBufferOut.Length, (15*16), "Read Ended", bReturnCode));
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Reads the whole 720-byte parameter database from address 0. On an exception the
            /// buffer is set to null before rethrowing.
            /// </summary>
            private bool ReadFullParamaterMemory(ref byte[] fileBufferOut)
            {

                try
                {
                    return (ReadParamaterMemory(ref fileBufferOut, 0, PARAMETER_DATABASE_SIZE_DbVer1));
                }
                catch (Exception ex)
                {
                    fileBufferOut = null;

                    // throw set
                    throw (ex);
                }
            }

            /// <summary>
            /// Reads Len bytes of parameter memory from Address into a new buffer of exactly Len
            /// bytes, with one ReadParameters request per chunk of at most 128 bytes. A request
            /// past the 720-byte limit is refused with no traffic. Each reply must be exactly the
            /// requested length; a mismatch or a send failure stops the read and returns false,
            /// leaving the buffer partly filled. Example: Address 0 with Len 4 sends a single
            /// request for 4 bytes.
            /// </summary>
            private bool ReadParamaterMemory(ref byte[] fileBufferOut, UInt32 Address, UInt32 Len)
            {
                // Address 
                //     Address to read on device, 16 bit Address Address
                // Len 
                //     Length of data to read, increasing will increase number of transations/packets that have be used to read the data back from the device

                // Total length of read bytes
                UInt32 iLenTotal = Len;

                // Read file buffer ...
                // Resize the read file array to the total read length
                fileBufferOut = new byte[Len];

                UInt32 iDeviceAddress = Address;

                // total of read words from file so far
                UInt32 iBufferOffset = 0;

                UInt16 uiDataSetLen = 0;

                bool bAbnormalCondition = false;

                try
                {

                    //  Stop requested at bottome of page ...
                    if ((iDeviceAddress + Len) > (PARAMETER_DATABASE_SIZE_DbVer1))
                    {
                        // A refused request returns false without a read-started event, but the
                        // finally block still raises read-ended with 0 of Len bytes.
                        bAbnormalCondition = true;
                    }
                    else
                    {

                        // notify applicaton that read has started
                        HandleDeviceReadStarted(new ReactSharedObjects.ReactReadStartedEventArgs(iLenTotal, "Read Started"));

                        // Read packet containing Address and data length
                        while ((iDeviceAddress < PARAMETER_DATABASE_SIZE_DbVer1) && (iBufferOffset < Len) && (bAbnormalCondition == false))
                        {

                            // Determine data length of each sent packet, increasing dataset length will limit the amount of writes the program has to perform
                            // to retreive the complete EPPROM
                            if ((Len - iBufferOffset) < MAX_DATA_PAYLOAD)
                            {
                                // Sizes the final partial chunk. Example for Len 720: offsets 0,
                                // 128, 256, 384 and 512 take 128 bytes each, and offset 640 takes
                                // 80.
                                uiDataSetLen = (UInt16)(Len - iBufferOffset);
                            }
                            else
                            {
                                uiDataSetLen = (UInt16)MAX_DATA_PAYLOAD;
                            }

                            // Request payload: bytes 0 to 3 hold the device address and bytes 4
                            // and 5 the chunk length, both in host byte order. Example: address
                            // 128 with length 128 gives 80 00 00 00 80 00.
                            byte[] byteDataOut = new byte[6];
                            byte[] bytesTmp = new byte[4];

                            bytesTmp = BitConverter.GetBytes(iDeviceAddress);
                            bytesTmp.CopyTo(byteDataOut, 0);

                            bytesTmp = new byte[2];
                            bytesTmp = BitConverter.GetBytes(uiDataSetLen);
                            bytesTmp.CopyTo(byteDataOut, 4);

                            // Write Address to EEProm data mem ...
                            // Send Host Receive Data Request packet
                            if (this.SendDeviceMessage(Cmd.ReadParameters, ref byteDataOut) == true)
                            {
                                // returned value 
                                byte[] byteDataIn;

                                // Read Response, note must specfiy length, should be a responce go determine .. read timeout ...

                                byteDataIn = this.ReadDataMessage(Cmd.ReadParameters);

                                // A short or empty reply, including one for another command or one
                                // with a bad checksum, ends the read as abnormal.
                                if (byteDataIn.Length == (int)uiDataSetLen)
                                {
                                    // The reply is placed at the running buffer offset, which
                                    // advances in step with the device address.
                                    byteDataIn.CopyTo(fileBufferOut, iBufferOffset);

                                    // Increment Address
                                    iDeviceAddress = iDeviceAddress + uiDataSetLen;

                                    // Increment buffer count ...
                                    iBufferOffset = iBufferOffset + uiDataSetLen;

                                    bAbnormalCondition = false;

                                    // Update client with packet status ..
                                    HandlePackerReadFromDevice(new ReactSharedObjects.ReactFilePacketReadEventArgs((int)iBufferOffset, (int)iLenTotal, (int)uiDataSetLen));
                                }
                                else
                                {
                                    bAbnormalCondition = true;
                                    break;
                                }
                            }
                            else
                            {
                                bAbnormalCondition = true;
                                break;
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    fileBufferOut = null;
                    bAbnormalCondition = true;


                    // throw set
                    throw (ex);
                }
                finally
                {
                    // notify applicaton that read has ended
                    HandleDeviceReadEnded(new ReactSharedObjects.ReactReadEndedEventArgs(iBufferOffset, iLenTotal, "Read Ended", !(bAbnormalCondition)));
                }

                // this or state is a return code ...
                return (!(bAbnormalCondition));
            }


            /// <summary>
            /// Write Memory Types
            /// </summary>
            private bool WriteEepromMemory(ref byte[] fileBufferIn, EepromLocations EepromLocation)
            {
                // WriteEepromMemory writes one 15-byte slot. InternalParameters, SignalParameters
                // and any buffer that is not exactly 15 bytes are refused before any events or
                // traffic. Success needs the five-byte WriteEeprom acknowledgement.
                bool bReturnCode = false;

                // Check input
                if (((EepromLocation == EepromLocations.InternalParameters) || ((EepromLocation == EepromLocations.SignalParameters))) || (fileBufferIn.Length != 15))
                {
                    bReturnCode = false;
                }

                else
                {
                    // Structure used for a data request
                    // Message ID Payload length Payload variable
                    byte[] byteDataOut = new byte[16];

                    try
                    {
                        // notify applicaton that write has started
                        HandleDeviceWriteStarted(new ReactSharedObjects.ReactWriteStartedEventArgs(15, "Device Write Started"));

                        // Payload layout: byte 0 holds the slot number and bytes 1 to 15 the slot
                        // data, 16 bytes in all.
                        byteDataOut[0] = (byte)EepromLocation;
                        // Populate remainder of data
                        fileBufferIn.CopyTo(byteDataOut, 1);
                        if (this.SendDeviceMessage(Cmd.WriteEeprom, ref byteDataOut) == true)
                        {

                            // Read Response
                            if (this.ReadResponseMessage(Cmd.WriteEeprom) == true)
                            {
                                // Update client with packet status ..
                                HandlePackerWrittenToDevice(new ReactSharedObjects.ReactFilePacketWrittenEventArgs(15, 15, 15));

                                bReturnCode = true;
                            }
                            else
                            {
                                bReturnCode = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        bReturnCode = false;

                        // throw set
                        throw (ex);
                    }
                    finally
                    {
                        // notify applicaton that write has ended
                        HandleDeviceWriteEnded(new ReactSharedObjects.ReactWriteEndedEventArgs(15, 15, "Write Ended", bReturnCode));
                    }
                }

                return (bReturnCode);
            }

            /// <summary>
            /// Writes Len bytes from fileBufferIn, starting at BufferOffset, to parameter memory
            /// from Address. Packets carry up to 128 data bytes, and each must be acknowledged
            /// before the next is sent. The buffer must hold at least Len bytes past BufferOffset,
            /// and Address plus Len must not pass 720; otherwise nothing is sent and false is
            /// returned. Any failed send or missing acknowledgement stops the write.
            /// </summary>
            private bool WriteParamaterMemory(ref byte[] fileBufferIn, UInt32 Address, UInt32 BufferOffset, UInt32 Len)
            {
                // Address 
                //      Address to start at to write to EPPROM on device, 2 byte
                // fileBufferIn
                //      range check bounds on buffer
                // BufferOffset
                //     
                // Len 
                //     Length of data to write, increasing will increase the number of transactions /packets that have to be created in order to write to the device
                //

                UInt32 iDeviceAddress = Address;
                // The loop compares this offset against Len, the total length; every caller here
                // passes offset 0.
                UInt32 iBufferOffset = BufferOffset;

                byte[] bytesTmp;

                // This constant defines the data payload
                UInt32 iLenTotal = Len;

                UInt16 uiDataSetLen = 0;

                // Default flags
                bool bAbnormalCondition = false;


                try
                {

                    //  Stop requested at bottom of page ...
                    if ((((Int64)fileBufferIn.Length - BufferOffset < Len) ||
                        (iDeviceAddress + Len > PARAMETER_DATABASE_SIZE_DbVer1)))
                    {
                        // The finally block still raises write-ended for a refused request,
                        // without a matching write-started.
                        bAbnormalCondition = true;
                    }
                    else
                    {
                        // notify applicaton that write has started
                        HandleDeviceWriteStarted(new ReactSharedObjects.ReactWriteStartedEventArgs(iLenTotal, "Device Write Started"));

                        // do while in bounds
                        while ((iDeviceAddress < PARAMETER_DATABASE_SIZE_DbVer1) && (iBufferOffset < iLenTotal) && (bAbnormalCondition == false))
                        {
                            // Determine if we are at fractional inscrement ...
                            // data set length is the data load portion of the send packet
                            if ((iLenTotal - iBufferOffset) < MAX_DATA_PAYLOAD)
                            {
                                // Sizes the final partial packet; for example, the 10 bytes from
                                // ClearDeviceMapGains go as a single 10-byte packet.
                                uiDataSetLen = (UInt16)(iLenTotal - iBufferOffset);
                            }
                            else
                            {
                                uiDataSetLen = (UInt16)MAX_DATA_PAYLOAD;
                            }

                            // Send packet containing Address and data set in groups consistent with determined send packet ...
                            // Populate
                            // Address (4 bytes)
                            // Data up to 128 bytes
                            byte[] byteDataOut = new byte[uiDataSetLen + 4];
                            // Convert Address to bytes and load into frame return ...
                            bytesTmp = BitConverter.GetBytes(iDeviceAddress);
                            // Packet layout: a 4-byte device address in host byte order followed
                            // by the data chunk, so a full packet is 132 bytes.
                            bytesTmp.CopyTo(byteDataOut, 0);
                            // Load data block into packet ...
                            Array.Copy(fileBufferIn, iBufferOffset, byteDataOut, 4, uiDataSetLen);

                            // Write Address to memory device
                            // Send Host Receive Data Request packet
                            if (this.SendDeviceMessage(Cmd.WriteParameters, ref byteDataOut) == true)
                            {
                                // Read Response, note must specfiy length, should be a responce go determine .. read timeout ...
                                if (this.ReadResponseMessage(Cmd.WriteParameters) == true)
                                {
                                    // Check packet response, then send back ...
                                    iDeviceAddress = iDeviceAddress + uiDataSetLen;

                                    // bump contsrs
                                    iBufferOffset = iBufferOffset + uiDataSetLen;

                                    bAbnormalCondition = false;


                                    // Update client with packet status ..
                                    HandlePackerWrittenToDevice(new ReactSharedObjects.ReactFilePacketWrittenEventArgs(iBufferOffset, iLenTotal, (UInt32)uiDataSetLen));
                                }
                                else
                                {
                                    bAbnormalCondition = true;
                                    break;
                                }
                            }
                            else
                            {
                                bAbnormalCondition = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    bAbnormalCondition = true;

                    // throw set
                    throw (ex);
                }
                finally
                {
                    // notify applicaton that write has ended
                    HandleDeviceWriteEnded(new ReactSharedObjects.ReactWriteEndedEventArgs(iBufferOffset, iLenTotal, "Write Ended", !(bAbnormalCondition)));
                }

                return (!(bAbnormalCondition));
            }

            /// <summary>
            /// WriteProgramMemory streams the whole buffer from Address in 128-byte packets. Each
            /// packet has a 4-byte address prefix and must be acknowledged before the next. Buffers
            /// over the size limit checked below are refused without traffic. The read timeout
            /// rises to 2 s for the transfer, and both timeouts are set to 500 ms in finally.
            /// Example: 300 bytes go as 128, 128 and 44 bytes at addresses 0, 128 and 256.
            /// </summary>
            private bool WriteProgramMemory(ref byte[] fileBufferIn, UInt32 Address)
            {
                // Write program memory

                // Address 
                //      Address to start at to write to program on device, note Address must be on 128 byte boundary
                // fileBufferIn
                //      range check bounds on buffer

                UInt32 iDeviceAddress = Address;
                UInt32 iBufferOffset = 0;

                byte[] bytesTmp;

                // This constant defines the data payload, also use for return ...
                uint iLenTotal = (uint)fileBufferIn.Length;
                UInt16 uiDataSetLen = 0;

                // Default flags
                bool bAbnormalCondition = false;


                try
                {
                    // Bounds check
                    if (iLenTotal > 475136)
                    {
                        bAbnormalCondition = true;
                    }
                    else
                    {
                        // Increase timeout to 2 seconds so Host doesn't timeout while waiting on device
                        mFtdiPort.SetTimeOuts(2000, 500);


                        // notify applicaton that write has started
                        HandleDeviceWriteStarted(new ReactSharedObjects.ReactWriteStartedEventArgs(iLenTotal, "Device Write Started"));

                        // Unlike the parameter writes there is no device-address bound here; only
                        // the buffer length limits the loop.
                        while ((iBufferOffset < iLenTotal) && (bAbnormalCondition == false))
                        {
                            // Determine if we are at fractional inscrement ...
                            if ((iLenTotal - iBufferOffset) < MAX_DATA_PAYLOAD)
                            {
                                uiDataSetLen = (UInt16)(iLenTotal - iBufferOffset);
                            }
                            else
                            {
                                uiDataSetLen = (UInt16)MAX_DATA_PAYLOAD;
                            }

                            // Send packet containing address and data set in groups of max 128 byets
                            // Address (4 bytes)
                            // Data up to 128 bytes
                            byte[] byteDataOut = new byte[uiDataSetLen + 4];
                            // Convert address to bytes and load into frame return ...
                            bytesTmp = BitConverter.GetBytes(iDeviceAddress);
                            bytesTmp.CopyTo(byteDataOut, 0);
                            // Load data block into packet ...
                            Array.Copy(fileBufferIn, iBufferOffset, byteDataOut, 4, uiDataSetLen);

                            // Write address to device memory
                            // Send Host Receive Data Request packet
                            if (this.SendDeviceMessage(Cmd.WriteProgramMemory, ref byteDataOut) == true)
                            {
                                // Read Response, note must specfiy length, should be a responce go determine .. read timeout ...
                                if (this.ReadResponseMessage(Cmd.WriteProgramMemory) == true)
                                {
                                    // Check packet response, then send back ...
                                    iDeviceAddress = iDeviceAddress + uiDataSetLen;

                                    // bump contsrs
                                    iBufferOffset = iBufferOffset + uiDataSetLen;

                                    bAbnormalCondition = false;

                                    // Update client with packet status ..
                                    HandlePackerWrittenToDevice(new ReactSharedObjects.ReactFilePacketWrittenEventArgs(iBufferOffset, iLenTotal, (UInt32)uiDataSetLen));
                                }
                                else
                                {
                                    bAbnormalCondition = true;
                                    break;
                                }
                            }
                            else
                            {
                                bAbnormalCondition = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    bAbnormalCondition = true;
                    // throw set
                    throw (ex);
                }
                finally
                {
                    // Restore timeouts to default
                    mFtdiPort.SetTimeOuts(500, 500);

                    // notify applicaton that write has ended
                    HandleDeviceWriteEnded(new ReactSharedObjects.ReactWriteEndedEventArgs(iBufferOffset, iLenTotal, "Write Ended", !(bAbnormalCondition)));

                }

                return (!(bAbnormalCondition));
            }


            /// <summary>
            /// Issue key based on seed, will be used to unlock device
            /// </summary>
            private bool UnlockDevice()
            {
                // UnlockDevice requests a seed, which must arrive as exactly three payload bytes,
                // and derives a three-byte key from it with GenerateKeyFromSeed. It sends the key
                // as a KeyRequest and returns whether a well-formed KeyRequest acknowledgement
                // comes back. A seed reply of any other length returns false without sending a
                // key.
                bool bReturnCode = false;
                try
                {
                    if (this.SendDeviceMessage(Cmd.SeedRequest) == true)
                    {
                        byte[] byteSeedOut = this.ReadDataMessage(Cmd.SeedRequest);

                        // Generate keys from seed ...
                        if ((byteSeedOut != null) && (byteSeedOut.Length == 3))
                        {
                            // Matches key returned by ASM2
                            byte[] byteKeyIn = this.GenerateKeyFromSeed(ref byteSeedOut);

                            // Read response should return unlocked ...
                            if (this.SendDeviceMessage(Cmd.KeyRequest, ref byteKeyIn) == true)
                            {
                                bReturnCode = this.ReadResponseMessage(Cmd.KeyRequest);
                            }
                            else
                            {
                                bReturnCode = false;
                            }
                        }
                    }
                    else
                    {
                        bReturnCode = false;
                    }
                }
                catch (Exception ex)
                {
                    bReturnCode = false;

                    // throw set
                    throw (ex);
                }

                return (bReturnCode);

            }
            #endregion




            #region Private Methods: Mid Level  Processes

            /// <summary>
            /// Sends payload / checksum to the device
            /// 
            /// All packets sent the device will be adorned:
            /// 0 _ Start of packet = 0xA0
            /// 1 _ Start of packet = 0xC9
            /// 2 _ Length = length of payload
            /// 3 _ Message Id (Cmd.XXXX)
            /// 4 - n Payload bytes
            /// n+1 _ Sume of preceding bytes
            /// </summary>
            private bool SendDeviceMessage(Cmd Cmd, ref byte[] dataIn)
            {
                // The payload overload builds A0 C9, the payload length byte, the command id, the
                // payload and a checksum byte, 5 + n bytes in all, then writes the frame. A full
                // write returns true. A write of zero bytes purges both buffers, waits 25 ms and
                // tries once more. A partial write, or -1 when no port object exists, returns
                // false.
                int iRetryCnt = 0;

                byte[] dataOut = new byte[5 + dataIn.Length];

                try
                {
                    // Clear array
                    Array.Clear(dataOut, 0, dataOut.Length);
                    // Build header
                    dataOut[0] = 0xA0;
                    dataOut[1] = 0xC9;
                    // Only the low byte of the length is sent, so the length byte is exact only
                    // for payloads up to 255 bytes; the largest payload built here is 132 bytes.
                    dataOut[2] = (byte)(dataIn.Length & 0xFF);
                    dataOut[3] = (byte)Cmd;      //data length, cmd

                    Array.Copy(dataIn, 0, dataOut, 4, dataIn.Length);

                    // The checksum slot is still zero from Array.Clear, so summing the whole array
                    // equals summing everything before that slot. Example for a ReadEeprom of slot
                    // 1: A0 C9 01 18 01 sums to 387, and -387 & 0xFF is 0x7D.
                    byte bChecksum = this.CalculateChecksum(ref dataOut);
                    dataOut[dataOut.Length - 1] = bChecksum;

                    iRetryCnt = this.Write(ref dataOut);

                    // check socket error ...
                    if (iRetryCnt == dataOut.Length)
                    {
                        return (true);
                    }
                    else if (iRetryCnt == 0)
                    {
                        // purge buffers here
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_ALL);
                        System.Threading.Thread.Sleep(25);
                        iRetryCnt = this.Write(ref dataOut);

                        // check packet retransmission
                        if (iRetryCnt == dataOut.Length)
                        {
                            return (true);
                        }
                        else
                        {
                            return (false);
                        }
                    }
                    else
                    {
                        return (false);
                    }
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }

            }

            /// <summary>
            /// Overload for when Byte arrary is not used because there is no payload
            /// </summary>
            /// <param name="Cmd"></param>
            private bool SendDeviceMessage(Cmd Cmd)
            {
                // Payload-less overload: the frame is a fixed five bytes with length 0. After a
                // zero-byte write it waits 25 ms and retries once, without purging the buffers
                // first.
                int iRetryCnt = 0;

                byte[] dataOut = new byte[] { 0xA0, 0xC9, 0x00, 0x00, 0x00 };

                try
                {
                    dataOut[3] = (byte)Cmd;      //data length, cmd is cleared in constructor 

                    // Example for Ping: A0 C9 00 00 sums to 361, and -361 & 0xFF is 0x97, giving
                    // the frame A0 C9 00 00 97. Those five bytes total 512, whose low byte is 0.
                    byte bChecksum = this.CalculateChecksum(ref dataOut);
                    dataOut[4] = bChecksum;

                    // Bytes / Sent
                    iRetryCnt = this.Write(ref dataOut);

                    // check socket error ...
                    if (iRetryCnt == dataOut.Length)
                    {
                        return (true);
                    }
                    else if (iRetryCnt == 0)
                    {
                        // retry ..
                        System.Threading.Thread.Sleep(25);
                        iRetryCnt = this.Write(ref dataOut);

                        // check packet retransmission
                        if (iRetryCnt == dataOut.Length)
                        {
                            return (true);
                        }
                        else
                        {
                            return (false);
                        }
                    }
                    else
                    {
                        return (false);
                    }
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }

            }

            /// <summary>
            /// Sends payload / checksum to the device
            /// </summary>
            /// <param name="data"></param>
            private int Write(ref byte[] data)
            {
                // Send data back to device
                try
                {
                    // Returns the byte count reported by the port, or -1 when no port object
                    // exists, which the senders treat as a failure.
                    if (mFtdiPort != null)
                    {
                        UInt32 bytesActuallyWritten = mFtdiPort.Write(ref data);
                        // Every frame write is followed by a fixed 10 ms pause before the count is
                        // returned.
                        System.Threading.Thread.Sleep(10);
                        return ((int)bytesActuallyWritten);
                    }
                    else
                    {
                        return (-1);
                    }
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }

            }

            /// <summary>
            /// Reads a response message from the product and checks it
            /// </summary>
            private bool ReadResponseMessage(Cmd cmd)
            {
                // Returned Checksum
                int iChecksum;

                // Response message length
                const int iResponseLength = 5;

                // Default Buffer read size for buffer
                byte[] byteRxData = new byte[1];

                // ReadResponseMessage reads a five-byte acknowledgement: A0, C9, length, command,
                // checksum. It skips up to ten bytes while looking for A0, and any read that
                // returns fewer bytes than asked means false. The length byte is not checked, but
                // the command byte must match cmd and the checksum must match CalculateRxChecksum.
                // Either mismatch purges the receive buffer.
                UInt32 bytesActualRead = 0;
                int iRetryCnt = 0;

                // create buffer array for data and checksum
                byte[] dataIn = new byte[iResponseLength];

                // loop until flag then read real pay load ...

                byteRxData = new byte[1];
                try
                {
                    // Read first 0xA0, Retry if receive data is corrupt ...
                    while (iRetryCnt < 10)
                    {
                        bytesActualRead = mFtdiPort.Read(ref byteRxData, 1);
                        if (bytesActualRead != 1)
                        {
                            return (false);
                        }

                        if (byteRxData[0] == 0xA0)
                        {
                            dataIn[0] = byteRxData[0];
                            break;
                        }

                        iRetryCnt = iRetryCnt + 1;
                    }


                    // Read C9
                    byteRxData = new byte[1];
                    bytesActualRead = mFtdiPort.Read(ref byteRxData, 1);
                    if (bytesActualRead != 1)
                    {
                        return (false);
                    }

                    if (byteRxData[0] == 0xC9)
                    {
                        dataIn[1] = byteRxData[0];
                    }
                    else
                    {
                        return (false);
                    }

                    // Read remaining 3 bytes
                    byteRxData = new byte[3];
                    // Length, command and checksum arrive in one three-byte read, stored at
                    // offsets 2 to 4.
                    bytesActualRead = mFtdiPort.Read(ref byteRxData, 3);
                    if (bytesActualRead != 3)
                    {
                        // Throw away bad packet ...
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        return (false);
                    }

                    // Move the read Bytes into dataIn buffer beginning at 2 ...
                    System.Array.Copy(byteRxData, 0, dataIn, 2, byteRxData.Length);


                    // Check message id against expected response ...
                    if (dataIn[3] != (byte)cmd)
                    {
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        return (false);
                    }

                    // Verify Checksum
                    iChecksum = (int)(dataIn[4]) & 0xFF;

                    // Compare host generated checksum to device sent ...
                    if (iChecksum != this.CalculateRxChecksum(ref dataIn))
                    {
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        return (false);
                    }

                    return (true);
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }
            }


            /// <summary>
            /// Reads data message from product, parses out payload
            /// </summary>
            private byte[] ReadDataMessage(Cmd cmd)
            {
                // Read response
                // Format
                // Read one byte to find start of packet 0xA0
                // Read second byte to check start of packet 0xC9
                // Using returned length read response ...  NOTE - Length return value includes command and checksum
                // Read remaining two bytes for debug only, payload length consistenacy with device ...
                // Read remainder of buffer
                // Checksum
                // return only read portion ...

                const int iPayloadBufferLen = 128;

                // Default Buffer read size
                byte[] byteRxData = new byte[1];

                // 4 byte header buffer ...
                byte[] bytesHdr = new byte[4]; ;

                // Return databuffer
                byte[] byteDataIn;
                // ReadDataMessage reads A0 C9 length command, then length + 1 bytes of payload and
                // checksum. It verifies the command byte and a checksum over every byte but the
                // last, and returns only the payload. Every failure returns an empty array, never
                // null, and failures after the two start bytes purge the receive buffer. Example:
                // the header A0 C9 03 01 makes it read four more bytes and return three.
                byte[] bytesOut = new byte[0];

                UInt32 bytesActualRead = 0;
                int iRetryCnt = 0;

                try
                {
                    // Read first 0xA0, Retry if receive data is corrupt ...
                    while (iRetryCnt < 10)
                    {
                        // Up to ten bytes are discarded while searching for A0; a read timeout at
                        // any point ends the call.
                        byteRxData = new byte[1];
                        bytesActualRead = mFtdiPort.Read(ref byteRxData, 1);
                        if (bytesActualRead != 1)
                        {
                            return (new byte[0]);
                        }

                        if (byteRxData[0] == 0xA0)
                        {
                            bytesHdr[0] = byteRxData[0];
                            break;
                        }

                        iRetryCnt = iRetryCnt + 1;
                    }

                    // Read C9
                    byteRxData = new byte[1];
                    bytesActualRead = mFtdiPort.Read(ref byteRxData, 1);
                    if (bytesActualRead != 1)
                    {
                        return (new byte[0]);
                    }

                    if (byteRxData[0] == 0xC9)
                    {
                        bytesHdr[1] = byteRxData[0];
                    }
                    else
                    {
                        return (new byte[0]);
                    }

                    // We now have to read 2 bytes from the device, payload length and a port pipe, port pipe consists of 1 byte, debug only
                    byteRxData = new byte[2];
                    // The third byte gives the payload length, and the fourth must be the expected
                    // command id.
                    bytesActualRead = mFtdiPort.Read(ref byteRxData, 2);
                    if (bytesActualRead != 2)
                    {
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        return (new byte[0]);
                    }

                    // Move the read Bytes into all messages buffer
                    System.Array.Copy(byteRxData, 0, bytesHdr, 2, 2);


                    // confirm command ...
                    if (bytesHdr[3] != (byte)cmd)
                    {
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        return (new byte[0]);
                    }


                    // Convert the first byte into length, read Length from packet ...
                    // The payload length includes the Command and Checksum
                    UInt32 payloadLength = (UInt32)(bytesHdr[2] & 0xFF) + 1;

                    // Bounds check
                    if (payloadLength > iPayloadBufferLen+1)
                    {
                        // A length byte above 128 is refused, so a reply holds at most one
                        // MAX_DATA_PAYLOAD block plus its checksum.
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        return (new byte[0]);
                    }

                    // Resize the payload buffer ...
                    byteRxData = new byte[payloadLength];

                    // Read the payload ...
                    bytesActualRead = mFtdiPort.Read(ref byteRxData, payloadLength);
                    if (bytesActualRead != payloadLength)
                    {
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        return (new byte[0]);
                    }


                    // Take pertinant header bytes, Start of packet and the command
                    byteDataIn = new byte[bytesHdr.Length + byteRxData.Length];
                    // Header and body are joined so that the checksum covers A0, C9, length and
                    // command as well as the payload.
                    bytesHdr.CopyTo(byteDataIn, 0);
                    byteRxData.CopyTo(byteDataIn, bytesHdr.Length);

                    // Verify Checksum
                    int iChecksum = (byteDataIn[byteDataIn.Length - 1] & 0xFF);

                    // Compare host generated checksum to device sent ...
                    if (iChecksum != this.CalculateRxChecksum(ref byteDataIn))
                    {
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        return (new byte[0]);
                    }

                    


                    // Return only payload without checksum
                    bytesOut = new byte[payloadLength - 1];
                    // Copies out the bytes between the 4-byte header and the trailing checksum.
                    System.Array.Copy(byteDataIn, bytesHdr.Length, bytesOut, 0, bytesOut.Length);

                    return (bytesOut);
                }
                catch (Exception ex)
                {
                    // throw set
                    throw (ex);
                }
            }

            #endregion




            #region Private Methods: Low Level Processes
            /// <summary>
            /// Toggle the set reset flip flop
            /// </summary>               
            public bool ResetModule()
            {
                // Clear RTS
                if (!mFtdiPort.ClearRts()) return false;
                
                // Set RTS
                System.Threading.Thread.Sleep(2);
                // ResetModule pulses RTS: low, 2 ms wait, high, 5 ms wait, low. Any failed RTS
                // call returns false immediately. Thread.Sleep only approximates such short waits,
                // so the pulse widths are approximate.
                if (!mFtdiPort.SetRts()) return false;

                // Clear RTS                
                System.Threading.Thread.Sleep(5);
                if (!mFtdiPort.ClearRts()) return false;

                return true;
            }

            /// <summary>
            /// Generate key from seed to unlock device
            /// </summary>
            private byte[] GenerateKeyFromSeed(ref byte[] Seed)
            {
                // Derives the key from the three seed bytes, truncating each step to a byte.
                // key[0] is seed[0] * seed[2] + seed[1], key[1] is seed[0] >> 2 OR seed[1] << 6,
                // and key[2] is 0xA5 XOR seed[2]. Example: seed 02 03 04 gives 0B C0 A1. Callers
                // must pass at least three seed bytes; UnlockDevice checks for exactly three.
                byte[] KeyOut = new byte[3];

                // Example with overflow: seed 200, 10, 2 gives 410, which truncates to 154.
                KeyOut[0] = (byte)((int)(Seed[0] * Seed[2]) + Seed[1]);
                KeyOut[1] = (byte)((Seed[0] >> 2) | (Seed[1] << 6));
                KeyOut[2] = (byte)(0xA5 ^ Seed[2]);

                return (KeyOut);
            }
    
            #endregion


            #region Private Methods: Low Level Helpers
            /// <summary>
            /// Calculate checksum on Host side ...
            /// </summary>
            private byte CalculateChecksum(ref byte[] byteData)
            {
                // Sums every byte and takes the low byte of the negated sum, so a frame plus its
                // checksum adds up to a multiple of 256. The checksum slot is included in the sum,
                // so callers leave it zero while this runs.
                int sumOfByteArray = 0;
                byte byteChecksum = 0;

                for (int i = 0; i < byteData.Length; i++)
                {
                    sumOfByteArray = (int)sumOfByteArray + byteData[i];
                }
                sumOfByteArray = sumOfByteArray * -1;
                byteChecksum = (byte)((byte)(sumOfByteArray & 0xFF));

                return byteChecksum;
            }

            /// <summary>
            /// Calculate checksum on host side based on count ...
            /// </summary>
            private byte CalculateRxChecksum(ref byte[] byteData)
            {
                // Receive-side check: sums every byte except the last, which holds the received
                // checksum, and negates the sum as CalculateChecksum does. Example: for A0 C9 00
                // 00 97 the first four bytes sum to 361, giving 0x97, so the frame is accepted.
                int sumOfByteArray = 0;

                byte byteChecksum = 0;

                for (int i = 0; i < byteData.Length - 1; i++)
                {
                    sumOfByteArray = (int)sumOfByteArray + byteData[i];
                }
                sumOfByteArray = sumOfByteArray * -1;
                byteChecksum = (byte)((byte)(sumOfByteArray & 0xFF));

                return byteChecksum;
            }

            #endregion





        #endregion

        #endregion




        #region FtdiHandlers
        /// <summary>
        /// Each Handle* progress wrapper raises its event only when a subscriber exists and
        /// DisableDeviceReadAndWriteEventNotifications is false. The handler runs synchronously on
        /// the transfer's thread, inside the read or write loop.
        /// </summary>
        private void HandleDeviceReadStarted(ReactSharedObjects.ReactReadStartedEventArgs ea)
        {
            if (DeviceReadStarted != null)
            {
                if (mDisableDeviceReadAndWriteEventNotifications == false)
                {
                    DeviceReadStarted(ea);
                }
            }
        }

        /// <summary>
        /// Raised after each accepted chunk or slot, with bytes done so far, the total and the
        /// chunk size.
        /// </summary>
        private void HandlePackerReadFromDevice(ReactSharedObjects.ReactFilePacketReadEventArgs ea)
        {
            if (PacketReadFromDevice != null)
            {
                if (mDisableDeviceReadAndWriteEventNotifications == false)
                {
                    PacketReadFromDevice(ea);
                }
            }
        }

        /// <summary>
        /// Called from finally blocks, so it fires on success, on failure and for refused requests,
        /// carrying the outcome flag.
        /// </summary>
        private void HandleDeviceReadEnded(ReactSharedObjects.ReactReadEndedEventArgs ea)
        {
            if (DeviceReadEnded != null)
            {
                if (mDisableDeviceReadAndWriteEventNotifications == false)
                {
                    DeviceReadEnded(ea);
                }
            }
        }

        private void HandleDeviceWriteStarted(ReactSharedObjects.ReactWriteStartedEventArgs ea)
        {
            if (DeviceWriteStarted != null)
            {
                if (mDisableDeviceReadAndWriteEventNotifications == false)
                {
                    DeviceWriteStarted(ea);
                }
            }
        }

        /// <summary>
        /// Raised only after the device has acknowledged the packet.
        /// </summary>
        private void HandlePackerWrittenToDevice(ReactSharedObjects.ReactFilePacketWrittenEventArgs ea)
        {
            if (PackerWrittenToDevice != null)
            {
                if (mDisableDeviceReadAndWriteEventNotifications == false)
                {
                    PackerWrittenToDevice(ea);
                }
            }
        }


        /// <summary>
        /// Raised from the finally blocks of the write routines, including for refused writes.
        /// </summary>
        private void HandleDeviceWriteEnded(ReactSharedObjects.ReactWriteEndedEventArgs ea)
        {
            if (DeviceWriteEnded != null)
            {
                if (mDisableDeviceReadAndWriteEventNotifications == false)
                {
                    DeviceWriteEnded(ea);
                }
            }
        }

        /// <summary>
        /// Called between state-machine steps and inside timed waits, so a host can keep its UI or
        /// message loop running during long blocking calls. It is not affected by
        /// DisableDeviceReadAndWriteEventNotifications.
        /// </summary>
        private void HandleDoApplicationEvents()
        {
            if (DoApplicationEvents != null)
            {
                DoApplicationEvents();         // do application specific event when requested by SDK
            }
        }

        /// <summary>
        /// Raised at the top of each connect-loop pass with the text from the previous step. The
        /// same argument object is reused and cleared right after each raise.
        /// </summary>
        private void HandleDeviceConnectionStatus(ReactSharedObjects.ReactStatusEventArgs ea)
        {
            if (this.DeviceConnectionStatus != null)
            {
                // Provide pass through to allow external tools to see SDK activies
                DeviceConnectionStatus(ea);        //do application specific event when requested by SDK
            }
        }

        #endregion


        #region FtdiActions

        /// <summary>
        /// Device-count handler subscribed in InitFtdiComm and ResetFtdiLib. It runs
        /// CheckForConnectedReactModule on whatever thread the port object raises the event, and
        /// rethrows that method's exceptions to that caller.
        /// </summary>
        private void mFtdiPort_DeviceCountChanged(UInt32 PerviousCount, UInt32 NewCount)
        {
            try
            {
                CheckForConnectedReactModule(PerviousCount, NewCount);
            }
            catch (Exception ex)
            {
                // throw to surface to appliation ...
                throw (ex);
            }
        }





        #endregion

        #region Timer Methods
        /// <summary>
        /// Builds the port object for FT2232H devices, turns debug output off and sets polling from
        /// the argument. The DeviceCountChanged subscription is what lets polling drive
        /// CheckForConnectedReactModule.
        /// </summary>
        private void InitFtdiComm(bool AutoPollForDeviceChanges)
        {
            mFtdiPort = new SharpFTD2XX(false, SharpFTD2XX.FT_Device.FT_DEVICE_2232H);
            mFtdiPort.DebugMode = false;
            mFtdiPort.PollForDeviceCount = AutoPollForDeviceChanges;
            mFtdiPort.DeviceCountChanged += new SharpFTD2XX.DeviceCountChangedEventHandler(mFtdiPort_DeviceCountChanged);
        }


        /// <summary>
        /// Subscribes the tick handler and sets a 100 ms interval with the timer stopped. The waits
        /// that count to 35 ticks or to timeOut / 100 ticks assume this interval.
        /// </summary>
        private void InitTimer()
        {
            tmrMilliSec.Elapsed += new System.Timers.ElapsedEventHandler(tmrMilliSec_Elapsed);
            tmrMilliSec.Interval = 100;
            tmrMilliSec.Stop();

            mTimerTicks = 0;
            mTimerElapsed = false;
        }

        /// <summary>
        /// Changes the shared timer's interval, so tick-count waits elsewhere scale with whatever
        /// interval is set here.
        /// </summary>
        private void StartMilliSecTimer(int TimeInMilliSeconds)
        {
            tmrMilliSec.Interval = TimeInMilliSeconds;
            mTimerTicks = 0;
            mTimerElapsed = false;
            tmrMilliSec.Start();
            tmrMilliSec.Enabled = true;
        }

        private void StopMilliSecTimer()
        {
            tmrMilliSec.Stop();
            tmrMilliSec.Enabled = false;
        }

        /// <summary>
        /// With no SynchronizingObject set, System.Timers.Timer raises Elapsed on thread-pool
        /// threads, so ticks advance while the waiting loops sleep on the caller's thread.
        /// </summary>
        private void tmrMilliSec_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            mTimerElapsed = true;
            mTimerTicks = mTimerTicks + 1;
        }



        #endregion


        #region Public Enums and Classes
        // Device commands
        public enum Cmd : byte
        {
            /// <summary>
            /// Each value is sent as the frame's command byte and must come back unchanged in byte
            /// 3 of the reply header; ReadResponseMessage and ReadDataMessage reject any other
            /// value.
            /// </summary>
            Ping = 0,
            LinkStart = 1,
            SeedRequest = 2,
            KeyRequest = 3,
            Reset = 4,
            ReadParameters = 17,       //Dec value for 0x11
            WriteParameters = 18,      //Dec value for 0x12
            EraseEeprom = 23,
            ReadEeprom = 24,
            WriteEeprom = 25,
            WriteProgramMemory = 34,
            EraseProgramMemory = 35,
            ControlHeadStatus = 39,
            DataLog = 40
        }

        // EEPROM locations on the device
        public enum EepromLocations : byte
        {
            /// <summary>
            /// Slot numbers sent as the single ReadEeprom payload byte or as the first WriteEeprom
            /// payload byte. The read and write helpers here treat every slot as 15 bytes.
            /// </summary>
            SerialNumber = 0x01,
            PartNumber = 0x02,
            PersonalityParameters = 0x0E,

            // Locations below are deprecated
            InternalParameters = 0x0F,
            /// <summary>
            /// WriteEepromMemory refuses this slot and InternalParameters, and ReadFullEepromMemory
            /// stops after this value, 16.
            /// </summary>
            SignalParameters = 0x10
        }

        #endregion
    }
}
