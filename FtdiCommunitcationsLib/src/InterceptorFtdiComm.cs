/*
 * Drives a device over an FTDI USB serial link through the SharpFTD2XX wrapper. It opens and
 * configures the port, runs a one-character connect handshake whose reply letter identifies one of
 * four device types, reads and writes production data, and streams application and tune files in
 * acknowledged packets. Each public operation is a polling state machine that calls
 * DoApplicationEvents on every pass and raises status events carrying the text set by the previous
 * step. The file and flag commands write straight to the port, so a connect must come first, while
 * the production-data routines connect on their own when the handle is closed. All timed waits
 * share one System.Timers.Timer whose tick count bounds the read loops, so waits must not overlap,
 * and most failure paths end in DisconnectFromDevice.
 */
using System;
using System.IO;
using System.Timers;

using FTD2XX_Net;
using FtdiCommunitcationsLib.DataClasses;
using FtdiCommunitcationsLib.Enums;

namespace FtdiCommunitcationsLib
{
    /// <summary>
    /// Holds one device session at a time: a single wrapper object, the open and connected flags,
    /// the decoded device type and the shared tick timer are all instance state that every public
    /// method reads or changes.
    /// </summary>
    public class InterceptorFtdiComm
    {
        #region Events
        //
        // Event to notify when file packets are written to device
        //
        public event FilePacketWrittenEvenHandler FilePacketWritten;
        //
        // Event to notify when the file write process is complete
        // Valid Start Events: WriteApplicationFileToMapDevice,
        //                     WriteApplicationFileToAppDevice
        //
        public event FileWriteCompleteEvenHandler FileWriteComplete;
        //
        // Event to pass control back to application to update status, check
        // for user cancel, etc.
        //
        public event DoApplicationEventsHandler DoApplicationEvents;
        //
        // Event to pass status updates to calling application; forwarded from
        // DisconnectFromDevice, ConnectToDevice and TestForConnectedInterceptorDevice
        //
        public event InterceptorStatusEventHandler GetDeviceConnectionStatus;
        //
        // Event to to pass status updates to calling application; forwarded from
        // ReadProductionData and parent routines such as TestForConnectedInterceptorDevice
        //
        public event InterceptorReadProductionDataEventHandler ReadProductionDataStatus;
        //
        // Event to pass status updates to calling application; forwarded from
        // WriteProductionData and parent routines such as TestForConnectedInterceptorDevice
        //
        public event InterceptorWriteProductionDataEventHandler WriteProductionDataStatus;
        #endregion

        /// <summary>
        /// All port I/O goes through this wrapper; OpenPort replaces it with a new instance before
        /// each device-list load, so code must not keep its own reference to it across an open.
        /// </summary>
        private SharpFTD2XX mFtdiPort = new SharpFTD2XX();
        /// <summary>
        /// Backs FtdiPortIsOpen; it is set at the end of OpenPort and OpenPortBySerialNumber and
        /// cleared by DisconnectFromDevice, while the connect and production-data state machines
        /// test mFtdiPort.DeviceIsOpen directly.
        /// </summary>
        private bool mFtdiPortIsOpen = false;
        /// <summary>
        /// Set when a handshake reply decodes to a known device type, and set early by
        /// TestForConnectedInterceptorDevice before it reads production data.
        /// </summary>
        private bool mConnectedToDevice = false;

        /// <summary>
        /// Shared tick source for every timed read: StartMilliSecTimer zeroes the count and the
        /// Elapsed handler adds one per interval on a thread-pool thread while the read loops poll
        /// on the caller's thread.
        /// </summary>
        private System.Timers.Timer tmrMilliSec = new System.Timers.Timer();
        private bool mTimerElapsed = false;
        /// <summary>
        /// Intervals elapsed since the last StartMilliSecTimer; each read loop keeps waiting while
        /// its tick budget is still greater than or equal to this count.
        /// </summary>
        private int mTimerTicks = 0;
        /// <summary>
        /// Target used by OpenPortBySerialNumber, and so by ConnectToDeviceBySerialNumber and the
        /// BySerialNumber production-data routines; it must be set through FtdiSerialNumber before
        /// those run.
        /// </summary>
        private string mFtdiSerialNumber = "";
        private string mSerialNumber = "";
        /// <summary>
        /// Decoded from the handshake reply letter; DisconnectFromDevice resets it to NotSet and a
        /// failed TestForConnectedInterceptorDevice sets it to Unknown.
        /// </summary>
        private ConnectedDeviceTypes mConnectedDeviceType = ConnectedDeviceTypes.NotSet;

        #region Public properties
        /// <summary>
        /// Wires the tick handler and leaves the timer stopped at a 100 ms interval with a zero
        /// count; no hardware is touched until an open or connect call.
        /// </summary>
        public InterceptorFtdiComm()
        {
            tmrMilliSec.Elapsed += new ElapsedEventHandler(tmrMilliSec_Elapsed);
            tmrMilliSec.Interval = 100;
            tmrMilliSec.Stop();
            mTimerTicks = 0;
            mTimerElapsed = false;
        }
        public ConnectedDeviceTypes ConnectedDeviceType
        {
            get
            {
                return this.mConnectedDeviceType;
            }
        }
        /// <summary>
        /// Reports the flag from the last open attempt, not a live query of the driver; it reads
        /// false again after DisconnectFromDevice.
        /// </summary>
        public bool FtdiPortIsOpen
        {
            get
            {
                return this.mFtdiPortIsOpen;
            }
        }
        public string FtdiSerialNumber
        {
            get
            {
                return this.mFtdiSerialNumber;
            }
            set
            {
                this.mFtdiSerialNumber = value;
            }
        }
        /// <summary>
        /// True from a successful handshake until DisconnectFromDevice or a failed connect clears
        /// it.
        /// </summary>
        public bool ConnectedToDevice
        {
            get
            {
                return this.mConnectedToDevice;
            }
        }
        #endregion
        #region Private FTDI Port Handling Functions

        //
        // Open FTDI Port
        //
        private bool OpenPort()
        {
            // Opens the first listed FTDI device through a state loop: Start ends any open
            // session, LoadDeviceList builds a fresh wrapper and enumerates devices, OpenDevice
            // opens and configures list entry p, and PrepareForExit resets and closes the handle
            // whenever the open did not succeed. The two retry counters, devListErrors and q, live
            // for the whole call, so each retry budget is spent once per call even though every
            // retry restarts at Start and reloads the list.
            int devCount = 0;
            int p = 0;
            int q = 0;
            bool returnSuccess = false;
            bool portIsOpen = false;
            OpenPortStatusStates openPortState = OpenPortStatusStates.Start;
            // Counts failed list loads: four failures each sleep one second and retry, the fifth
            // goes to DeviceNotFound, so a list that never loads costs about four seconds before
            // false is returned.
            int devListErrors = 0;

            DateTime st = DateTime.Now;

            try
            {
                while (openPortState != OpenPortStatusStates.Exit)
                {
                    // Gives the host a turn between every state step; the Thread.Sleep pauses in
                    // the retry branches still block the calling thread while they last.
                    HandleDoApplicationEvents();

                    switch (openPortState)
                    {
                        case OpenPortStatusStates.Start:
                            // An existing session is ended first, which also writes the disconnect
                            // command to the device and clears the connected flags and device
                            // type.
                            if (mFtdiPortIsOpen)
                                DisconnectFromDevice();
                            openPortState = OpenPortStatusStates.LoadDeviceList;
                            break;
                        case OpenPortStatusStates.LoadDeviceList:
                            //
                            // Create new port object
                            //
                            mFtdiPort = new SharpFTD2XX();
                            // Each pass works on a newly created wrapper, so after this point
                            // mFtdiPort is the object created here and any handle held by the
                            // previous one is no longer used.
                            if (!mFtdiPort.LoadDeviceList())
                            {
                                if (devListErrors < 4)
                                {
                                    devListErrors++;
                                    System.Threading.Thread.Sleep(1000);
                                    openPortState = OpenPortStatusStates.Start;
                                }
                                else
                                    openPortState = OpenPortStatusStates.DeviceNotFound;

                            }
                            else
                            {
                                // The list loaded but holds no device: this goes to Error, which
                                // disconnects and then closes the handle through PrepareForExit,
                                // with no retry.
                                devCount = (int)mFtdiPort.DeviceCount;
                                if (devCount == 0)
                                {
                                    openPortState = OpenPortStatusStates.Error;
                                }
                                else
                                {
                                    // p picks the list entry to open; it is set to 0 here and not
                                    // advanced, so the first listed device is the one opened.
                                    p = 0;
                                    openPortState = OpenPortStatusStates.OpenDevice;
                                }
                            }
                            break;
                        case OpenPortStatusStates.OpenDevice:
                            //
                            // Find our serial number
                            //
                            mSerialNumber = "";
                            // Fills mSerialNumber with the serial number of list entry 0 before
                            // the open is attempted.
                            mFtdiPort.GetSerialNumber(0, out mSerialNumber);

                            // Opens by the entry's location rather than by serial number, so
                            // whichever device the driver lists first is used.
                            if (mFtdiPort.OpenDevice(mFtdiPort.ConnectedDevices[p].DeviceLocation))
                            {
                                //
                                // Set failsafes
                                //
                                mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8,
                                                                    SharpFTD2XX.FtStopBits.FT_STOP_BITS_1,
                                                                    SharpFTD2XX.FtParity.FT_PARITY_NONE);
                                // No hardware or software flow control, matching the 8 data bits,
                                // one stop bit and no parity set just above; the handshake and all
                                // transfers depend on these framing settings.
                                mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE,
                                                           0, 0);
                                //
                                // speed up device response
                                //
                                mFtdiPort.SetTimeOuts(100, 500);
                                // Read timeout 100 and write timeout 500 are set just above and
                                // 57600 baud here; SetFtdiRxTimeOuts and SetFtdiTimeOuts later
                                // change only the timeouts.
                                mFtdiPort.SetBaudRate(57600);
                                // Purging both directions drops bytes left from a previous
                                // session, so the first byte read after the Connect command is the
                                // device's reply.
                                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                                openPortState = OpenPortStatusStates.DeviceFound;
                            }
                            else
                            {
                                mSerialNumber = "";
                                // Open failures retry from Start, reloading the device list, up to
                                // four times with 100 ms pauses; the fifth failure ends in
                                // DeviceNotFound.
                                if (q < 4)
                                {
                                    q++;
                                    System.Threading.Thread.Sleep(100);
                                    openPortState = OpenPortStatusStates.Start;
                                }
                                else
                                    openPortState = OpenPortStatusStates.DeviceNotFound;
                            }
                            break;
                        case OpenPortStatusStates.DeviceFound:
                            // portIsOpen is the single result carried through PrepareForExit into
                            // both the stored flag and the return value.
                            portIsOpen = true;
                            openPortState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.DeviceNotFound:
                            portIsOpen = false;
                            mSerialNumber = "";
                            openPortState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.Error:
                            // Reached only from an empty device list; DisconnectFromDevice clears
                            // the session flags before PrepareForExit resets and closes the
                            // handle.
                            DisconnectFromDevice();
                            portIsOpen = false;
                            openPortState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.PrepareForExit:
                            // Every unsuccessful path resets and closes the handle here, so a
                            // failed open leaves the port closed for the next attempt.
                            if (!portIsOpen) // If port is not open, set back into known state
                            {
                                mFtdiPort.ResetDevice();
                                mFtdiPort.CloseDevice();
                            }
                            returnSuccess = portIsOpen;
                            openPortState = OpenPortStatusStates.Exit;
                            break;
                        case OpenPortStatusStates.Exit:
                            break;

                    }

                }
            }
            catch (System.Exception ex)
            {
                // Only a device-not-found status is passed on to the caller as an exception; any
                // other exception is absorbed and the method stores and returns portIsOpen as it
                // stood when the exception occurred.
                if (mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND)
                {
                    returnSuccess = false;
                    throw ex;
                }
            }
            // The stored flag and the return value always agree, both taken from portIsOpen.
            mFtdiPortIsOpen = portIsOpen;
            return portIsOpen;
        }
        /// <summary>
        /// Opens the device named by mFtdiSerialNumber with the same 8N1, no-flow, 57600 baud setup
        /// as OpenPort. Unlike OpenPort it does not end an open session or load the device list; it
        /// just repeats the open up to four times at 50 ms intervals before DeviceNotFound, and
        /// closes the handle on failure. Exceptions follow the same rule as OpenPort: a
        /// device-not-found status is rethrown, any other is absorbed and portIsOpen as it stood is
        /// returned.
        /// </summary>
        private bool OpenPortBySerialNumber()
        {
            int q = 0;
            bool portIsOpen = false;
            bool returnSuccess = false;

            OpenPortStatusStates OpenPortState = OpenPortStatusStates.Start;
            DateTime st = DateTime.Now;
            try
            {
                while (OpenPortState != OpenPortStatusStates.Exit)
                {
                    HandleDoApplicationEvents();
                    switch (OpenPortState)
                    {
                        case OpenPortStatusStates.Start:
                            OpenPortState = OpenPortStatusStates.OpenDevice;
                            break;
                        case OpenPortStatusStates.OpenDevice:
                            //
                            // Find our serial number
                            //
                            if (mFtdiPort.OpenDevice(mFtdiSerialNumber))
                            {
                                //
                                // Set failsafes
                                //
                                mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8,
                                                                    SharpFTD2XX.FtStopBits.FT_STOP_BITS_1,
                                                                    SharpFTD2XX.FtParity.FT_PARITY_NONE);
                                // Same framing and flow settings as OpenPort, so both open paths
                                // present the port to the device identically.
                                mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE,
                                                           0, 0);
                                //
                                // speed up device response
                                //
                                mFtdiPort.SetTimeOuts(100, 500);
                                // Same timeouts and baud rate as OpenPort, so later
                                // SetFtdiRxTimeOuts calls behave the same whichever open path was
                                // taken.
                                mFtdiPort.SetBaudRate(57600);
                                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                                OpenPortState = OpenPortStatusStates.DeviceFound;
                            }
                            else
                            {
                                mSerialNumber = "";
                                // A failed open goes back through Start, which leads straight back
                                // to OpenDevice, so the serial-number open is simply repeated
                                // after a 50 ms pause; worst case is five attempts and about 200
                                // ms of sleeping.
                                if (q < 4)
                                {
                                    q++;
                                    System.Threading.Thread.Sleep(50);
                                    OpenPortState = OpenPortStatusStates.Start;
                                }
                                else
                                    OpenPortState = OpenPortStatusStates.DeviceNotFound;
                            }
                            break;
                        case OpenPortStatusStates.DeviceFound:
                            portIsOpen = true;
                            OpenPortState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.DeviceNotFound:
                            portIsOpen = false;
                            mSerialNumber = "";
                            OpenPortState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.Error:
                            DisconnectFromDevice();
                            portIsOpen = false;
                            OpenPortState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.PrepareForExit:
                            // As in OpenPort, any unsuccessful path resets and closes the handle
                            // before returning.
                            if (portIsOpen == false) // If port is not open, set back into known state
                            {
                                mFtdiPort.ResetDevice();
                                mFtdiPort.CloseDevice();
                            }
                            returnSuccess = portIsOpen;
                            OpenPortState = OpenPortStatusStates.Exit;
                            break;

                        case OpenPortStatusStates.Exit:
                            break;
                    }

                }
            }
            catch (System.Exception ex)
            {
                if (mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND)
                {
                    returnSuccess = false;
                    throw ex;
                }
            }
            mFtdiPortIsOpen = portIsOpen;
            return portIsOpen;
        }


        /// <summary>
        /// Called on every state-machine pass and every polling iteration; the handler runs on the
        /// calling thread and is how the host stays responsive and checks for user cancel during
        /// these blocking calls.
        /// </summary>
        private void HandleDoApplicationEvents()
        {
            if (DoApplicationEvents != null)
                DoApplicationEvents();
        }

        /// <summary>
        /// The same args object is reused across passes and its StatusText is cleared right after
        /// each call, so a handler must copy the text if it keeps it, and many calls arrive with
        /// empty text.
        /// </summary>
        private void HandleDeviceConnectionStatus(InterceptorStatusEventArgs ea)
        {
            if (GetDeviceConnectionStatus != null)
                GetDeviceConnectionStatus(ea);
        }

        /// <summary>
        /// Used by the production-data read routines only when their IgnoreStatusUpdates argument
        /// is false.
        /// </summary>
        private void HandleReadProductionDataStatus(InterceptorStatusEventArgs ea)
        {
            if (ReadProductionDataStatus != null)
                ReadProductionDataStatus(ea);
        }

        /// <summary>
        /// Called on every pass of the production-data write routines, which have no option to
        /// silence it.
        /// </summary>
        private void HandleWriteProductionDataStatus(InterceptorStatusEventArgs ea)
        {
            if (WriteProductionDataStatus != null)
                WriteProductionDataStatus(ea);
        }
        #endregion

        /// <summary>
        /// Counts attached FTDI devices, first ending any open session through
        /// DisconnectFromDevice. A failed list load is retried with 10 ms pauses up to four times,
        /// after which 0 is returned; any exception yields -1.
        /// </summary>
        public int TestForDevicePresent()
        {
            try
            {
                if (mFtdiPort.DeviceIsOpen)
                    DisconnectFromDevice();
                // A separate wrapper does the counting, so this call never replaces mFtdiPort or
                // opens a device.
                SharpFTD2XX testPort = new SharpFTD2XX();
                int tryCount = 0;
                int devCount = 0;

                while (tryCount < 4 && devCount == 0)
                {
                    if (!testPort.LoadDeviceList())
                    {
                        if (tryCount < 4)
                        {
                            tryCount++;
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                    else
                        devCount = (int)testPort.DeviceCount;
                }
                return devCount;
            }
            catch
            {
                // Any exception, including one from the disconnect, is reported as -1 instead of
                // being thrown to the caller.
                return -1;
            }
        }
        /// <summary>
        /// Close port if open
        /// </summary>
        public void DisconnectFromDevice()
        {
            // The disconnect command is written first and its result ignored, so the method also
            // runs to completion when no port is open.
            WriteCmdToFtdiPort(InterceptorCommands.Disconnect);
            // Leaves 100 ms for the command byte to go out before the handle is closed.
            System.Threading.Thread.Sleep(100);
            mFtdiPort.CloseDevice();

            // All three session markers are cleared together, so after any disconnect
            // ConnectedToDevice is false, FtdiPortIsOpen is false and ConnectedDeviceType reads
            // NotSet.
            this.mConnectedToDevice = false;
            this.mFtdiPortIsOpen = false;
            this.mConnectedDeviceType = ConnectedDeviceTypes.NotSet;
        }

        /// <summary>
        /// Repeats the handshake with status events off and without closing a live handle, so on an
        /// open port it only resends Connect and waits up to 15 s for the reply, while a closed
        /// port is reopened through OpenPort. Every failure path inside ConnectToDevice
        /// disconnects, so false leaves the port closed.
        /// </summary>
        public bool KeepAlive()
        {
            if (ConnectToDevice(true, false, false) == ConnectToDeviceReturnCodes.Connected)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Open Port if not open and comm with device
        /// </summary>
        public ConnectToDeviceReturnCodes ConnectToDevice(bool IgnoreStatusUpdates,
                                                          bool ClosePortIfOpen,
                                                          bool QuickConnect)
        {
            // States advance one per loop pass: Start, TestForPortOpen, an optional CloseOpenPort,
            // OpenPort, SendConnectCmd, ReadConnectCmd and VerifyRxCmd; each failure state records
            // a return code and falls into NotConnected, which disconnects. QuickConnect lowers
            // the driver read timeout to 100 and the reply wait to 2000 ms instead of 15000;
            // ClosePortIfOpen forces a fresh open instead of reusing a live handle.
            ConnectToDeviceStates connectState = ConnectToDeviceStates.Start;
            // Every terminal path assigns a code before Exit: Connected, CantOpenPort or
            // CantConnectToDevice.
            ConnectToDeviceReturnCodes retVal = ConnectToDeviceReturnCodes.NotSet;

            InterceptorStatusEventArgs ea = new InterceptorStatusEventArgs("Connecting to device...");

            // Placeholder that matches none of the handshake letters, so it decodes to NotSet if
            // it is never overwritten.
            char readChar = '^';

            while (connectState != ConnectToDeviceStates.Exit)
            {
                HandleDoApplicationEvents();
                // The event shows the text set during the previous pass, then StatusText is
                // cleared so each message is reported once; the first pass reports the constructor
                // text.
                if (!IgnoreStatusUpdates)
                    HandleDeviceConnectionStatus(ea);

                ea.StatusText = "";
                switch (connectState)
                {
                    case ConnectToDeviceStates.Start:
                        // Start only sets the opening message, which the host sees on the next
                        // pass.
                        connectState = ConnectToDeviceStates.TestForPortOpen;
                        ea.StatusText = "Testing for connected device\r\n";
                        break;
                    case ConnectToDeviceStates.TestForPortOpen:
                        // With a live handle and ClosePortIfOpen false, the handle is reused as it
                        // is and only the Connect command is resent.
                        if (mFtdiPort.DeviceIsOpen)
                        {
                            if (ClosePortIfOpen)
                            {
                                ea.StatusText = "Port already open, closing port\r\n";
                                connectState = ConnectToDeviceStates.CloseOpenPort;
                            }
                            else
                            {
                                connectState = ConnectToDeviceStates.SendConnectCmd;
                            }
                        }
                        else
                        {
                            connectState = ConnectToDeviceStates.OpenPort;
                        }
                        break;
                    case ConnectToDeviceStates.CloseOpenPort:
                        mFtdiPort.CloseDevice();
                        connectState = ConnectToDeviceStates.OpenPort;
                        break;
                    case ConnectToDeviceStates.OpenPort:
                        ea.StatusText = "Opening port\r\n";
                        if (OpenPort())
                        {
                            // QuickConnect lowers the driver read timeout immediately after
                            // opening, before the handshake read.
                            if (QuickConnect)
                                SetFtdiRxTimeOuts(100);
                            connectState = ConnectToDeviceStates.SendConnectCmd;
                        }
                        else
                        {
                            // OpenPort has already closed the handle on failure; NotConnected
                            // still runs DisconnectFromDevice to clear the session flags.
                            connectState = ConnectToDeviceStates.OpenPortFailure;
                        }
                        break;
                    case ConnectToDeviceStates.OpenPortFailure:
                        ea.StatusText = "Unable to open port!\r\n";
                        retVal = ConnectToDeviceReturnCodes.CantOpenPort;
                        connectState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.SendConnectCmd:
                        ea.StatusText = "Port Open\r\nConnecting to device\r\n";
                        // The handshake starts with a single command byte; if that one byte cannot
                        // be written the connect fails with CantConnectToDevice.
                        if (WriteCmdToFtdiPort(InterceptorCommands.Connect))
                        {
                            connectState = ConnectToDeviceStates.ReadConnectCmd;
                        }
                        else
                        {
                            connectState = ConnectToDeviceStates.SendConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.SendConnectCmdFailure:
                        // connectState still holds SendConnectCmdFailure here, so the message
                        // reads "Could not connect to device, error - SendConnectCmdFailure".
                        ea.StatusText = "Could not connect to device, error - " + connectState.ToString() + "\r\n";
                        retVal = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        connectState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmd:
                        ReadDataReturnCodes readSuccess = ReadDataReturnCodes.NotSet;
                        // The reply wait is 2000 ms with QuickConnect and otherwise the 15000 ms
                        // of the one-argument overload.
                        if (QuickConnect)
                        {
                            readSuccess = ReadCharFromFtdiPort(ref readChar, 2000);
                        }
                        else
                        {
                            readSuccess = ReadCharFromFtdiPort(ref readChar);
                        }


                        // A reply that never arrives within the wait becomes
                        // ReadConnectCmdFailure, which reports its own state name in the message.
                        if (readSuccess == ReadDataReturnCodes.Success)
                            connectState = ConnectToDeviceStates.VerifyRxCmd;
                        else
                            connectState = ConnectToDeviceStates.ReadConnectCmdFailure;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmdFailure:
                        ea.StatusText = "Could not connect to device, error - " + connectState.ToString() + "\r\n";
                        retVal = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        connectState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.VerifyRxCmd:
                        // The reply letter, compared after upper-casing, selects the device type:
                        // for example a reply of 'w' becomes 'W' and gives MapApplication, while
                        // any other byte leaves NotSet and fails the connect.
                        switch (char.ToUpper(readChar))
                        {
                            case 'Z':
                                mConnectedDeviceType = ConnectedDeviceTypes.MapBootLoader;
                                break;
                            case 'W':
                                mConnectedDeviceType = ConnectedDeviceTypes.MapApplication;
                                break;
                            case 'Y':
                                mConnectedDeviceType = ConnectedDeviceTypes.AppBootloader;
                                break;
                            case 'U':
                                mConnectedDeviceType = ConnectedDeviceTypes.AppApplication;
                                break;
                            default:
                                mConnectedDeviceType = ConnectedDeviceTypes.NotSet;
                                break;
                        }

                        if (mConnectedDeviceType != ConnectedDeviceTypes.NotSet)
                        {
                            ea.StatusText = "Connected to device\r\n";
                            connectState = ConnectToDeviceStates.Connected;
                        }
                        else
                            connectState = ConnectToDeviceStates.VerifyRxCmdFailure;
                        break;

                    // No status text is set for an unrecognised reply, so the host sees this
                    // failure only through the return code.
                    case ConnectToDeviceStates.VerifyRxCmdFailure:
                        retVal = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        connectState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.Error:
                        break;
                    case ConnectToDeviceStates.NotConnected:
                        // Every failure funnels here, so a failed connect leaves the port closed
                        // and ConnectedDeviceType at NotSet.
                        DisconnectFromDevice();
                        mConnectedToDevice = false;
                        connectState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Connected:
                        // Applied again on success so the shorter read timeout also holds when the
                        // port was already open and the OpenPort state was skipped.
                        if (QuickConnect)
                            SetFtdiRxTimeOuts(100);
                        retVal = ConnectToDeviceReturnCodes.Connected;
                        mConnectedToDevice = true;
                        connectState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Exit:
                        break;

                }
            }

            return retVal;
        }
        /// <summary>
        /// Open Port if not open and comm with device
        /// </summary>
        public ConnectToDeviceReturnCodes ConnectToDeviceBySerialNumber(bool IgnoreStatusUpdates,
                                                          bool ClosePortIfOpen,
                                                          bool QuickConnect)
        {
            // Same states, return codes and QuickConnect timings as ConnectToDevice; the only
            // difference is the OpenPort state, which uses OpenPortBySerialNumber, so a closed
            // port is reopened on the device named by FtdiSerialNumber rather than on the first
            // listed device.
            ConnectToDeviceStates connectState = ConnectToDeviceStates.Start;
            ConnectToDeviceReturnCodes retVal = ConnectToDeviceReturnCodes.NotSet;

            InterceptorStatusEventArgs ea = new InterceptorStatusEventArgs("Connecting to device...");

            char readChar = '^';

            while (connectState != ConnectToDeviceStates.Exit)
            {
                HandleDoApplicationEvents();
                if (!IgnoreStatusUpdates)
                    HandleDeviceConnectionStatus(ea);

                ea.StatusText = "";

                switch (connectState)
                {
                    case ConnectToDeviceStates.Start:
                        connectState = ConnectToDeviceStates.TestForPortOpen;
                        ea.StatusText = "Testing for connected device\r\n";
                        break;
                    case ConnectToDeviceStates.TestForPortOpen:
                        // As in ConnectToDevice, a live handle is reused unless ClosePortIfOpen is
                        // set, whichever serial number it was opened with.
                        if (mFtdiPort.DeviceIsOpen)
                        {
                            if (ClosePortIfOpen)
                            {
                                ea.StatusText = "Port already open, closing port\r\n";
                                connectState = ConnectToDeviceStates.CloseOpenPort;
                            }
                            else
                            {
                                connectState = ConnectToDeviceStates.SendConnectCmd;
                            }
                        }
                        else
                        {
                            connectState = ConnectToDeviceStates.OpenPort;
                        }
                        break;
                    case ConnectToDeviceStates.CloseOpenPort:
                        mFtdiPort.CloseDevice();
                        connectState = ConnectToDeviceStates.OpenPort;
                        break;
                    case ConnectToDeviceStates.OpenPort:
                        ea.StatusText = "Opening port\r\n";
                        // The serial-number open does not end a previous session first, so this
                        // state relies on TestForPortOpen and CloseOpenPort having dealt with any
                        // live handle.
                        if (OpenPortBySerialNumber())
                        {
                            if (QuickConnect)
                                SetFtdiRxTimeOuts(100);
                            connectState = ConnectToDeviceStates.SendConnectCmd;
                        }
                        else
                        {
                            connectState = ConnectToDeviceStates.OpenPortFailure;
                        }
                        break;
                    case ConnectToDeviceStates.OpenPortFailure:
                        ea.StatusText = "Unable to open port!\r\n";
                        retVal = ConnectToDeviceReturnCodes.CantOpenPort;
                        connectState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.SendConnectCmd:
                        ea.StatusText = "Port Open\r\nConnecting to device\r\n";
                        if (WriteCmdToFtdiPort(InterceptorCommands.Connect))
                        {
                            connectState = ConnectToDeviceStates.ReadConnectCmd;
                        }
                        else
                        {
                            connectState = ConnectToDeviceStates.SendConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.SendConnectCmdFailure:
                        ea.StatusText = "Could not connect to device, error - " + connectState.ToString() + "\r\n";
                        retVal = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        connectState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmd:
                        ReadDataReturnCodes readSuccess = ReadDataReturnCodes.NotSet;
                        if (QuickConnect)
                        {
                            // Same 2000 ms QuickConnect wait as ConnectToDevice; otherwise the
                            // wait is 15000 ms.
                            readSuccess = ReadCharFromFtdiPort(ref readChar, 2000);
                        }
                        else
                        {
                            readSuccess = ReadCharFromFtdiPort(ref readChar);
                        }
                        if (readSuccess == ReadDataReturnCodes.Success)
                            connectState = ConnectToDeviceStates.VerifyRxCmd;
                        else
                            connectState = ConnectToDeviceStates.ReadConnectCmdFailure;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmdFailure:
                        ea.StatusText = "Could not connect to device, error - " + connectState.ToString() + "\r\n";
                        retVal = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        connectState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.VerifyRxCmd:
                        // Same letter table as ConnectToDevice, so both methods leave the same
                        // ConnectedDeviceType for the same reply.
                        switch (char.ToUpper(readChar))
                        {
                            case 'Z':
                                mConnectedDeviceType = ConnectedDeviceTypes.MapBootLoader;
                                break;
                            case 'W':
                                mConnectedDeviceType = ConnectedDeviceTypes.MapApplication;
                                break;
                            case 'Y':
                                mConnectedDeviceType = ConnectedDeviceTypes.AppBootloader;
                                break;
                            case 'U':
                                mConnectedDeviceType = ConnectedDeviceTypes.AppApplication;
                                break;
                            default:
                                mConnectedDeviceType = ConnectedDeviceTypes.NotSet;
                                break;
                        }

                        if (mConnectedDeviceType != ConnectedDeviceTypes.NotSet)
                        {
                            ea.StatusText = "Connected to device\r\n";
                            connectState = ConnectToDeviceStates.Connected;
                        }
                        else
                            connectState = ConnectToDeviceStates.VerifyRxCmdFailure;
                        break;

                    case ConnectToDeviceStates.VerifyRxCmdFailure:
                        retVal = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        connectState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.Error:
                        break;
                    case ConnectToDeviceStates.NotConnected:
                        // Any failure disconnects, which also clears the device type to NotSet.
                        DisconnectFromDevice();
                        mConnectedToDevice = false;
                        connectState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Connected:
                        if (QuickConnect)
                            SetFtdiRxTimeOuts(100);
                        retVal = ConnectToDeviceReturnCodes.Connected;
                        mConnectedToDevice = true;
                        connectState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Exit:
                        break;

                }
            }

            return retVal;
        }
        /// <summary>
        /// Open Port if not open and comm with device
        /// </summary>
        public ConnectedDeviceTypes TestForConnectedInterceptorDevice(string FtdiSerialNumber, ref ProductionData ProdData)
        {
            // Probes one device by serial number: opens and configures it directly, sends Connect,
            // waits 500 ms for the identifying letter, then reads the production data and on
            // success hands it back through ProdData. On both the success and the failure path the
            // port is reset and closed before returning; the return value is the decoded device
            // type on success and Unknown on any failure. The serial number comes from the
            // argument, not from FtdiSerialNumber.
            ConnectToDeviceStates ConnectionState = ConnectToDeviceStates.Start;
            char readChar = '^';

            while (ConnectionState != ConnectToDeviceStates.Exit)
            {
                HandleDoApplicationEvents();

                switch (ConnectionState)
                {
                    case ConnectToDeviceStates.Start:
                        ConnectionState = ConnectToDeviceStates.OpenPort;
                        break;
                    case ConnectToDeviceStates.OpenPort:
                        // The device is opened here directly rather than through
                        // OpenPortBySerialNumber, so there is no retry and mFtdiPortIsOpen is not
                        // updated.
                        if (mFtdiPort.OpenDevice(FtdiSerialNumber))
                        {
                            mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8,
                                                             SharpFTD2XX.FtStopBits.FT_STOP_BITS_1,
                                                             SharpFTD2XX.FtParity.FT_PARITY_NONE);
                            mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE,
                                                     0, 0);
                            //
                            // speed up device response
                            //
                            mFtdiPort.SetTimeOuts(100, 500);
                            // Same baud rate and timeouts as the regular open paths, so the probe
                            // talks to the device exactly as a normal connect would.
                            mFtdiPort.SetBaudRate(57600);

                            mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                            ConnectionState = ConnectToDeviceStates.SendConnectCmd;
                        }
                        else
                        {
                            ConnectionState = ConnectToDeviceStates.OpenPortFailure;
                        }
                        break;
                    case ConnectToDeviceStates.OpenPortFailure:
                        ConnectionState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.SendConnectCmd:
                        if (WriteCmdToFtdiPort(InterceptorCommands.Connect))
                        {
                            ConnectionState = ConnectToDeviceStates.ReadConnectCmd;
                        }
                        else
                        {
                            ConnectionState = ConnectToDeviceStates.SendConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.SendConnectCmdFailure:
                        ConnectionState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmd:
                        ReadDataReturnCodes RcvReturnCode = ReadDataReturnCodes.NotSet;
                        // The reply window here is 500 ms, against 2000 or 15000 ms in the connect
                        // methods.
                        RcvReturnCode = ReadCharFromFtdiPort(ref readChar, 500);
                        if (RcvReturnCode == ReadDataReturnCodes.Success)
                            ConnectionState = ConnectToDeviceStates.VerifyRxCmd;
                        else
                            ConnectionState = ConnectToDeviceStates.ReadConnectCmdFailure;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmdFailure:
                        ConnectionState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.VerifyRxCmd:
                        switch (char.ToUpper(readChar))
                        {
                            case 'Z':
                                mConnectedDeviceType = ConnectedDeviceTypes.MapBootLoader;
                                break;
                            case 'W':
                                mConnectedDeviceType = ConnectedDeviceTypes.MapApplication;
                                break;
                            case 'Y':
                                mConnectedDeviceType = ConnectedDeviceTypes.AppBootloader;
                                break;
                            case 'U':
                                mConnectedDeviceType = ConnectedDeviceTypes.AppApplication;
                                break;
                            default:
                                mConnectedDeviceType = ConnectedDeviceTypes.NotSet;
                                break;
                        }

                        if (mConnectedDeviceType != ConnectedDeviceTypes.NotSet)
                        {
                            // Only a recognised reply moves on to reading part data; an unknown
                            // letter goes straight to NotConnected.
                            ConnectionState = ConnectToDeviceStates.GetPartInfo;
                        }
                        else
                            ConnectionState = ConnectToDeviceStates.VerifyRxCmdFailure;
                        break;
                    case ConnectToDeviceStates.GetPartInfo:
                        //
                        // We have to say we are connected, because the function to read part data
                        // expects this to be true. We will disconnect if we fail.
                        //
                        mConnectedToDevice = true;

                        ProductionData prodData = new ProductionData();


                        // The handle opened above is still open, so ReadProductionData skips its
                        // own connect step and sends its command on this handle.
                        prodData = ReadProductionData(true);

                        if (prodData.ReturnCode == ReadProductionDataReturnCodes.Success)
                        {
                            ConnectionState = ConnectToDeviceStates.Connected;
                            ProdData = prodData;
                        }
                        else
                        {
                            // When the read fails, ProdData is replaced with an empty object and
                            // the probe ends as NotConnected.
                            ProdData = new ProductionData();
                            ConnectionState = ConnectToDeviceStates.NotConnected;
                        }
                        break;
                    case ConnectToDeviceStates.VerifyRxCmdFailure:
                        ConnectionState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.Error:
                        break;
                    case ConnectToDeviceStates.NotConnected:
                        mFtdiPort.ResetDevice();
                        mFtdiPort.CloseDevice();
                        // Unknown rather than NotSet marks a device that was probed but did not
                        // answer or could not be read, and it is what the method returns.
                        mConnectedDeviceType = ConnectedDeviceTypes.Unknown;
                        mConnectedToDevice = false;
                        ConnectionState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Connected:
                        // Success ends the session with the disconnect command and closes the
                        // port, while ConnectedDeviceType keeps the decoded type for the return
                        // value.
                        WriteCmdToFtdiPort(InterceptorCommands.Disconnect);

                        mFtdiPort.ResetDevice();
                        mFtdiPort.CloseDevice();
                        ConnectionState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Exit:
                        break;

                }
            }

            return mConnectedDeviceType;
        }


        /// <summary>
        /// Fetches the production record: connects through ConnectToDevice if the handle is closed,
        /// sends the read command, collects the command-delimited reply and parses it into a
        /// ProductionData whose ReturnCode tells how it ended. A failed command write disconnects
        /// and reconnects before trying again, and every error path disconnects, while success
        /// leaves the session open. Status text goes to ReadProductionDataStatus unless
        /// IgnoreStatusUpdates is set; the reconnect passes false, so it reports through
        /// GetDeviceConnectionStatus regardless.
        /// </summary>
        public ProductionData ReadProductionData(bool IgnoreStatusUpdates)
        {
            ReadProductionDataStates ReadState = ReadProductionDataStates.Start;
            ReadProductionDataReturnCodes ReturnCode = ReadProductionDataReturnCodes.NotSet;
            ProductionData ProductionDataOut = new ProductionData();
            char[] RawDataChars = new char[0];
            int SendDataErrors = 0;

            InterceptorStatusEventArgs ea = new InterceptorStatusEventArgs("Getting Production Data..");
            while (ReadState != ReadProductionDataStates.Exit)
            {
                HandleDoApplicationEvents();
                if (!IgnoreStatusUpdates)
                    HandleReadProductionDataStatus(ea);
                ea.StatusText = "";
                switch (ReadState)
                {
                    case ReadProductionDataStates.Start:
                        // A new result object per run, so fields parsed in an earlier call do not
                        // carry into this one.
                        ProductionDataOut = new ProductionData();
                        ReadState = ReadProductionDataStates.CheckForConnectedDevice;
                        break;
                    case ReadProductionDataStates.CheckForConnectedDevice:
                        // Only the driver handle is checked, not ConnectedToDevice, so an open
                        // port is taken to have completed the handshake already.
                        if (!mFtdiPort.DeviceIsOpen)
                            ReadState = ReadProductionDataStates.ConnectToDevice;
                        else
                        {
                            ea.StatusText = "Device is connected\r\n" +
                                            "Retrieving production data\r\n";
                            ReadState = ReadProductionDataStates.SendDataCmd;
                        }
                        break;
                    case ReadProductionDataStates.ConnectToDevice:
                        ConnectToDeviceReturnCodes ConnectResult;
                        // ClosePortIfOpen is true, so the connect always opens and purges the port
                        // afresh when a handle is still live.
                        ConnectResult = ConnectToDevice(false, true, false);
                        if (ConnectResult == ConnectToDeviceReturnCodes.Connected)
                        {
                            //
                            // Connected 
                            //
                            ReadState = ReadProductionDataStates.SendDataCmd;
                            ea.StatusText = "Device is connected\r\n" +
                                              "Retrieving production data\r\n";
                        }
                        else
                        {
                            ReturnCode = ReadProductionDataReturnCodes.CantConnect;
                            ea.StatusText = "Could not get production data - "
                                            + ReturnCode.ToString() + "\r\n";
                            ReadState = ReadProductionDataStates.Error;
                        }
                        break;
                    case ReadProductionDataStates.SendDataCmd:
                        if (WriteCmdToFtdiPort(InterceptorCommands.ReadProductionData))
                        {
                            ReadState = ReadProductionDataStates.ReadData;
                        }
                        else
                        {               //
                            // We should get OS able to Senddata here.
                            // If we don't disconnect and try again
                            // Later, if we don't do then we need other retry strategies
                            // But disconnect ia a key one to try
                            if (SendDataErrors < 3)
                            {
                                // Example: three failed writes each trigger a disconnect and
                                // reconnect, and the fourth failure gives ErrorSendingData, so the
                                // command is tried four times in all.
                                DisconnectFromDevice();
                                SendDataErrors++;
                                ReadState = ReadProductionDataStates.ConnectToDevice;
                            }
                            else
                            {
                                ReturnCode = ReadProductionDataReturnCodes.ErrorSendingData;
                                ea.StatusText = "Could not get production data - "
                                                 + ReturnCode.ToString() + "\r\n";
                                ReadState = ReadProductionDataStates.Error;
                            }
                        }
                        break;
                    case ReadProductionDataStates.ReadData:
                        ReadDataReturnCodes rdSuccess = ReadDataReturnCodes.NotSet;
                        // Expects the command byte back as an opening delimiter, then the payload,
                        // then the command byte again; each byte may take up to 15 s to arrive.
                        rdSuccess = ReadCharDataDelimitedByCmd(InterceptorCommands.ReadProductionData, ref RawDataChars);

                        if (rdSuccess == ReadDataReturnCodes.Success)
                        {
                            ea.StatusText = "Parsing data\r\n";
                            ReadState = ReadProductionDataStates.ParseData;
                        }
                        else
                        {
                            // A byte that timed out becomes RxDataTimeout; any other non-success
                            // read code becomes ErrorRxData.
                            if (rdSuccess == ReadDataReturnCodes.TimedOut)
                                ReturnCode = ReadProductionDataReturnCodes.RxDataTimeout;
                            else
                                ReturnCode = ReadProductionDataReturnCodes.ErrorRxData;
                            ea.StatusText = "Could not get production data - "
                                            + ReturnCode.ToString() + "\r\n";
                            ReadState = ReadProductionDataStates.Error;
                        }
                        break;
                    case ReadProductionDataStates.ParseData:
                        ProductionDataOut.RawDataChars = RawDataChars;
                        // ParseRawData works on the raw characters just assigned and sets
                        // ParseSuceess, which alone decides between Success and ErrorParsingData.
                        ProductionDataOut.ParseRawData();
                        // The device type from the last handshake is stamped on the result so
                        // callers can see which device type supplied the record.
                        ProductionDataOut.ConnectedDeviceType = mConnectedDeviceType;
                        if (ProductionDataOut.ParseSuceess)
                        {
                            ea.StatusText = "Production data retrieved successfully\r\n";
                            ReturnCode = ReadProductionDataReturnCodes.Success;
                            ReadState = ReadProductionDataStates.Success;
                        }
                        else
                        {
                            ReturnCode = ReadProductionDataReturnCodes.ErrorParsingData;
                            ea.StatusText = "Could not get production data - "
                                            + ReturnCode.ToString() + "\r\n";
                            ReadState = ReadProductionDataStates.Error;
                        }
                        break;
                    case ReadProductionDataStates.Error:
                        // Any error closes the session, so a failed read always leaves the port
                        // closed for the next call.
                        DisconnectFromDevice();
                        ReadState = ReadProductionDataStates.PrepareForExit;
                        break;

                    case ReadProductionDataStates.Success:
                        ReadState = ReadProductionDataStates.PrepareForExit;
                        break;
                    case ReadProductionDataStates.PrepareForExit:
                        // ReturnCode is copied onto the result only here, and every path passes
                        // through this state, so the returned object always carries its code.
                        ProductionDataOut.ReturnCode = ReturnCode;
                        ReadState = ReadProductionDataStates.Exit;
                        break;
                    case ReadProductionDataStates.Exit:
                        break;


                }
            }
            return ProductionDataOut;

        }

        /// <summary>
        /// Same states, retry count and return codes as ReadProductionData; only the connect step
        /// differs, using ConnectToDeviceBySerialNumber so a closed port is reopened on the device
        /// named by FtdiSerialNumber.
        /// </summary>
        public ProductionData ReadProductionDataBySerialNumber(bool IgnoreStatusUpdates)
        {
            ReadProductionDataStates ReadState = ReadProductionDataStates.Start;
            ReadProductionDataReturnCodes ReturnCode = ReadProductionDataReturnCodes.NotSet;
            ProductionData ProductionDataOut = new ProductionData();
            char[] RawDataChars = new char[0];
            int SendDataErrors = 0;

            InterceptorStatusEventArgs ea = new InterceptorStatusEventArgs("Getting Production Data..");
            while (ReadState != ReadProductionDataStates.Exit)
            {
                HandleDoApplicationEvents();
                if (!IgnoreStatusUpdates)
                    HandleReadProductionDataStatus(ea);
                ea.StatusText = "";
                switch (ReadState)
                {
                    case ReadProductionDataStates.Start:
                        ProductionDataOut = new ProductionData();
                        ReadState = ReadProductionDataStates.CheckForConnectedDevice;
                        break;
                    case ReadProductionDataStates.CheckForConnectedDevice:
                        if (!mFtdiPort.DeviceIsOpen)
                            ReadState = ReadProductionDataStates.ConnectToDevice;
                        else
                        {
                            ea.StatusText = "Device is connected\r\n" +
                                            "Retrieving production data\r\n";
                            ReadState = ReadProductionDataStates.SendDataCmd;
                        }
                        break;
                    case ReadProductionDataStates.ConnectToDevice:
                        ConnectToDeviceReturnCodes ConnectResult;
                        // The send retries also come back through this state after
                        // DisconnectFromDevice, so every reconnect in this method targets the
                        // serial number in FtdiSerialNumber.
                        ConnectResult = ConnectToDeviceBySerialNumber(false, true, false);
                        if (ConnectResult == ConnectToDeviceReturnCodes.Connected)
                        {
                            //
                            // Connected 
                            //
                            ReadState = ReadProductionDataStates.SendDataCmd;
                            ea.StatusText = "Device is connected\r\n" +
                                              "Retrieving production data\r\n";
                        }
                        else
                        {
                            ReturnCode = ReadProductionDataReturnCodes.CantConnect;
                            ea.StatusText = "Could not get production data - "
                                            + ReturnCode.ToString() + "\r\n";
                            ReadState = ReadProductionDataStates.Error;
                        }
                        break;
                    case ReadProductionDataStates.SendDataCmd:
                        if (WriteCmdToFtdiPort(InterceptorCommands.ReadProductionData))
                        {
                            ReadState = ReadProductionDataStates.ReadData;
                        }
                        else
                        {               //
                            // We should get OS able to Senddata here.
                            // If we don't disconnect and try again
                            // Later, if we don't do then we need other retry strategies
                            // But disconnect ia a key one to try
                            if (SendDataErrors < 3)
                            {
                                // As in ReadProductionData, three disconnect-and-reconnect retries
                                // are allowed before ErrorSendingData, four command attempts in
                                // all.
                                DisconnectFromDevice();
                                SendDataErrors++;
                                ReadState = ReadProductionDataStates.ConnectToDevice;
                            }
                            else
                            {
                                ReturnCode = ReadProductionDataReturnCodes.ErrorSendingData;
                                ea.StatusText = "Could not get production data - "
                                                 + ReturnCode.ToString() + "\r\n";
                                ReadState = ReadProductionDataStates.Error;
                            }
                        }
                        break;
                    case ReadProductionDataStates.ReadData:
                        ReadDataReturnCodes rdSuccess = ReadDataReturnCodes.NotSet;
                        rdSuccess = ReadCharDataDelimitedByCmd(InterceptorCommands.ReadProductionData, ref RawDataChars);

                        if (rdSuccess == ReadDataReturnCodes.Success)
                        {
                            ea.StatusText = "Parsing data\r\n";
                            ReadState = ReadProductionDataStates.ParseData;
                        }
                        else
                        {
                            if (rdSuccess == ReadDataReturnCodes.TimedOut)
                                ReturnCode = ReadProductionDataReturnCodes.RxDataTimeout;
                            else
                                ReturnCode = ReadProductionDataReturnCodes.ErrorRxData;
                            ea.StatusText = "Could not get production data - "
                                            + ReturnCode.ToString() + "\r\n";
                            ReadState = ReadProductionDataStates.Error;
                        }
                        break;
                    case ReadProductionDataStates.ParseData:
                        ProductionDataOut.RawDataChars = RawDataChars;
                        ProductionDataOut.ParseRawData();
                        // The result carries the device type decoded by the serial-number
                        // handshake.
                        ProductionDataOut.ConnectedDeviceType = mConnectedDeviceType;
                        if (ProductionDataOut.ParseSuceess)
                        {
                            ea.StatusText = "Production data retrieved successfully\r\n";
                            ReturnCode = ReadProductionDataReturnCodes.Success;
                            ReadState = ReadProductionDataStates.Success;
                        }
                        else
                        {
                            ReturnCode = ReadProductionDataReturnCodes.ErrorParsingData;
                            ea.StatusText = "Could not get production data - "
                                            + ReturnCode.ToString() + "\r\n";
                            ReadState = ReadProductionDataStates.Error;
                        }
                        break;
                    case ReadProductionDataStates.Error:
                        DisconnectFromDevice();
                        ReadState = ReadProductionDataStates.PrepareForExit;
                        break;

                    case ReadProductionDataStates.Success:
                        ReadState = ReadProductionDataStates.PrepareForExit;
                        break;
                    case ReadProductionDataStates.PrepareForExit:
                        // The code is stored on the result on every exit path, as in
                        // ReadProductionData.
                        ProductionDataOut.ReturnCode = ReturnCode;
                        ReadState = ReadProductionDataStates.Exit;
                        break;
                    case ReadProductionDataStates.Exit:
                        break;


                }
            }
            return ProductionDataOut;

        }
        /// <summary>
        /// Writes a production record and checks it: connects if needed, has the ProductionData
        /// build its byte image, sends the write command and waits 750 ms for its echo, sends the
        /// image, waits 750 ms for a second echo as the acknowledgement, then reads the record back
        /// and compares part and serial numbers. Any failing step records its code and disconnects,
        /// while success leaves the session open.
        /// </summary>
        public WriteProductionDataReturnCodes WriteProductionData(ProductionData ProductionDataIn)
        {
            WriteProductionDataStates WriteState = WriteProductionDataStates.Start;
            WriteProductionDataReturnCodes ReturnCode = WriteProductionDataReturnCodes.NotSet;

            char[] RawDataChars = new char[0];


            InterceptorStatusEventArgs ea = new InterceptorStatusEventArgs("Writing Production Data..");

            while (WriteState != WriteProductionDataStates.Exit)
            {
                HandleDoApplicationEvents();
                // Unlike the read routines there is no flag to silence status, so a subscriber
                // sees every pass, including passes with empty text.
                HandleWriteProductionDataStatus(ea);

                ea.StatusText = "";
                switch (WriteState)
                {
                    case WriteProductionDataStates.Start:
                        WriteState = WriteProductionDataStates.CheckForConnectedDevice;
                        break;
                    case WriteProductionDataStates.CheckForConnectedDevice:
                        // Only the driver handle is checked; an open port is taken as already
                        // connected and goes straight to building the data.
                        if (!mFtdiPort.DeviceIsOpen)
                        {
                            WriteState = WriteProductionDataStates.ConnectToDevice;
                        }
                        else
                        {
                            ea.StatusText = "Device is connected\r\n";
                            WriteState = WriteProductionDataStates.BuildData;
                        }
                        break;


                    case WriteProductionDataStates.ConnectToDevice:
                        ConnectToDeviceReturnCodes ConnectResult;
                        // Reconnecting with ClosePortIfOpen set gives a freshly opened and purged
                        // port before any production command is sent.
                        ConnectResult = ConnectToDevice(false, true, false);
                        if (ConnectResult == ConnectToDeviceReturnCodes.Connected)
                        {
                            //
                            // Connected 
                            //
                            WriteState = WriteProductionDataStates.BuildData;
                            ea.StatusText = "Device is connected\r\n";
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.CantConnect;
                            ea.StatusText = "Could not write production data - " + ReturnCode.ToString() + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.BuildData:
                        ea.StatusText = "Generating production data to be written\r\n";
                        // The byte image is built before the write command goes out, so a record
                        // that cannot be encoded fails here without any production command
                        // reaching the device.
                        if (ProductionDataIn.GenerateRawDataForWrite())
                        {
                            WriteState = WriteProductionDataStates.SendDataCmd;
                        }
                        else
                        {
                            // No status text is set for this failure, so the host learns of it
                            // only from the return code.
                            ReturnCode = WriteProductionDataReturnCodes.ErrorGeneratingData;
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.SendDataCmd:
                        if (WriteCmdToFtdiPort(InterceptorCommands.WriteProductionData))
                        {
                            WriteState = WriteProductionDataStates.ReadDataCmd;
                        }
                        else
                        {               //
                            // We should get OS able to Senddata here.
                            //
                            ReturnCode = WriteProductionDataReturnCodes.ErrorSendingCmdData;
                            ea.StatusText = "Could not write production data - " + ReturnCode.ToString() + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;
                    case WriteProductionDataStates.ReadDataCmd:
                        // The device echoes the command byte to show it is ready for the record;
                        // other bytes arriving within the 750 ms are read and discarded while
                        // waiting.
                        if (ReadCommandFromFtdiPort(InterceptorCommands.WriteProductionData, 750))
                        {
                            ea.StatusText = "Writing data\r\n";
                            WriteState = WriteProductionDataStates.WriteProductionData;
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorRxData;
                            ea.StatusText = "Could not write production data - " + ReturnCode.ToString() + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.WriteProductionData:
                        byte[] RawDataBytes = ProductionDataIn.RawDataBytes;
                        // The whole image goes out in one Write call; a count different from the
                        // image length fails the step with ErrorSendingProductionData.
                        if (mFtdiPort.Write(ref RawDataBytes) == ProductionDataIn.RawDataBytes.Length)
                        {
                            WriteState = WriteProductionDataStates.ReadProductionWriteAck;
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorSendingProductionData;
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.ReadProductionWriteAck:
                        // The same command byte arriving a second time acknowledges that the
                        // record was received.
                        if (ReadCommandFromFtdiPort(InterceptorCommands.WriteProductionData, 750))
                        {
                            WriteState = WriteProductionDataStates.VerifyWrite;
                            ea.StatusText = "Verifying production data write\r\n";
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorNoAck;
                            ea.StatusText = "Could not write production data - " + ReturnCode.ToString() + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.VerifyWrite:
                        ProductionData ProductionDataFromDevice = new ProductionData();
                        // The read-back goes through ReadProductionData on the still-open handle,
                        // so it sends the read command without reconnecting; if that read fails it
                        // has already disconnected before this state sees its code.
                        ProductionDataFromDevice = ReadProductionData(true);
                        if (ProductionDataFromDevice.ReturnCode == ReadProductionDataReturnCodes.Success)
                        {
                            // Only PartNumber and SerialNumber are compared, so a record that
                            // differs in other fields still passes verification.
                            if (CompareProductionDataObjects(ProductionDataFromDevice, ProductionDataIn))
                            {
                                ea.StatusText = "Production data successfully written!\r\n";
                                WriteState = WriteProductionDataStates.Success;
                            }
                            else
                            {
                                ReturnCode = WriteProductionDataReturnCodes.ErrorProductionDataDidNotCompare;
                                ea.StatusText = "Could not verify production data - " + ReturnCode.ToString() + "\r\n";
                                WriteState = WriteProductionDataStates.Error;
                            }
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorReadingDataAfterWrite;
                            // Both codes go into the message, for example
                            // "ErrorReadingDataAfterWrite - RxDataTimeout" when the read-back
                            // stalled.
                            ea.StatusText = "Could not verify production data - " + ReturnCode.ToString() +
                                                                              " - " + ProductionDataFromDevice.ReturnCode.ToString()
                                                                              + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.Error:
                        // Every failed step ends here, so a failed write leaves the port closed.
                        DisconnectFromDevice();

                        WriteState = WriteProductionDataStates.PrepareForExit;
                        break;

                    case WriteProductionDataStates.Success:
                        ReturnCode = WriteProductionDataReturnCodes.Success;
                        WriteState = WriteProductionDataStates.PrepareForExit;
                        break;
                    case WriteProductionDataStates.PrepareForExit:
                        WriteState = WriteProductionDataStates.Exit;
                        break;
                    case WriteProductionDataStates.Exit:
                        break;
                }

            }
            // Success is set only after the read-back matched; every other outcome returns the
            // code of the step that failed.
            return ReturnCode;

        }
        /// <summary>
        /// Same write-and-verify sequence, timeouts and codes as WriteProductionData, except that a
        /// closed port is opened through ConnectToDeviceBySerialNumber; the read-back still uses
        /// ReadProductionData, which reuses the handle opened here.
        /// </summary>
        public WriteProductionDataReturnCodes WriteProductionDataBySerialNumber(ProductionData ProductionDataIn)
        {
            WriteProductionDataStates WriteState = WriteProductionDataStates.Start;
            WriteProductionDataReturnCodes ReturnCode = WriteProductionDataReturnCodes.NotSet;

            char[] RawDataChars = new char[0];


            InterceptorStatusEventArgs ea = new InterceptorStatusEventArgs("Writing Production Data..");

            while (WriteState != WriteProductionDataStates.Exit)
            {
                HandleDoApplicationEvents();
                HandleWriteProductionDataStatus(ea);

                ea.StatusText = "";
                switch (WriteState)
                {
                    case WriteProductionDataStates.Start:
                        WriteState = WriteProductionDataStates.CheckForConnectedDevice;
                        break;
                    case WriteProductionDataStates.CheckForConnectedDevice:
                        if (!mFtdiPort.DeviceIsOpen)
                        {
                            WriteState = WriteProductionDataStates.ConnectToDevice;
                        }
                        else
                        {
                            ea.StatusText = "Device is connected\r\n";
                            WriteState = WriteProductionDataStates.BuildData;
                        }
                        break;


                    case WriteProductionDataStates.ConnectToDevice:
                        ConnectToDeviceReturnCodes ConnectResult;
                        // With ClosePortIfOpen set, a live handle is closed and the device named
                        // by FtdiSerialNumber is opened in its place.
                        ConnectResult = ConnectToDeviceBySerialNumber(false, true, false);
                        if (ConnectResult == ConnectToDeviceReturnCodes.Connected)
                        {
                            //
                            // Connected 
                            //
                            WriteState = WriteProductionDataStates.BuildData;
                            ea.StatusText = "Device is connected\r\n";
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.CantConnect;
                            ea.StatusText = "Could not write production data - " + ReturnCode.ToString() + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.BuildData:
                        ea.StatusText = "Generating production data to be written\r\n";
                        if (ProductionDataIn.GenerateRawDataForWrite())
                        {
                            WriteState = WriteProductionDataStates.SendDataCmd;
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorGeneratingData;
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.SendDataCmd:
                        if (WriteCmdToFtdiPort(InterceptorCommands.WriteProductionData))
                        {
                            WriteState = WriteProductionDataStates.ReadDataCmd;
                        }
                        else
                        {               //
                            // We should get OS able to Senddata here.
                            //
                            ReturnCode = WriteProductionDataReturnCodes.ErrorSendingCmdData;
                            ea.StatusText = "Could not write production data - " + ReturnCode.ToString() + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;
                    case WriteProductionDataStates.ReadDataCmd:
                        // Same 750 ms wait for the command echo as WriteProductionData.
                        if (ReadCommandFromFtdiPort(InterceptorCommands.WriteProductionData, 750))
                        {
                            ea.StatusText = "Writing data\r\n";
                            WriteState = WriteProductionDataStates.WriteProductionData;
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorRxData;
                            ea.StatusText = "Could not write production data - " + ReturnCode.ToString() + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.WriteProductionData:
                        byte[] RawDataBytes = ProductionDataIn.RawDataBytes;
                        if (mFtdiPort.Write(ref RawDataBytes) == ProductionDataIn.RawDataBytes.Length)
                        {
                            WriteState = WriteProductionDataStates.ReadProductionWriteAck;
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorSendingProductionData;
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.ReadProductionWriteAck:
                        if (ReadCommandFromFtdiPort(InterceptorCommands.WriteProductionData, 750))
                        {
                            WriteState = WriteProductionDataStates.VerifyWrite;
                            ea.StatusText = "Verifying production data write\r\n";
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorNoAck;
                            ea.StatusText = "Could not write production data - " + ReturnCode.ToString() + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.VerifyWrite:
                        ProductionData ProductionDataFromDevice = new ProductionData();
                        // The handle opened by serial number is still open here, so the read-back
                        // goes to the same device without reconnecting.
                        ProductionDataFromDevice = ReadProductionData(true);
                        if (ProductionDataFromDevice.ReturnCode == ReadProductionDataReturnCodes.Success)
                        {
                            if (CompareProductionDataObjects(ProductionDataFromDevice, ProductionDataIn))
                            {
                                ea.StatusText = "Production data successfully written!\r\n";
                                WriteState = WriteProductionDataStates.Success;
                            }
                            else
                            {
                                ReturnCode = WriteProductionDataReturnCodes.ErrorProductionDataDidNotCompare;
                                ea.StatusText = "Could not verify production data - " + ReturnCode.ToString() + "\r\n";
                                WriteState = WriteProductionDataStates.Error;
                            }
                        }
                        else
                        {
                            ReturnCode = WriteProductionDataReturnCodes.ErrorReadingDataAfterWrite;
                            ea.StatusText = "Could not verify production data - " + ReturnCode.ToString() +
                                                                              " - " + ProductionDataFromDevice.ReturnCode.ToString()
                                                                              + "\r\n";
                            WriteState = WriteProductionDataStates.Error;
                        }
                        break;

                    case WriteProductionDataStates.Error:
                        DisconnectFromDevice();

                        WriteState = WriteProductionDataStates.PrepareForExit;
                        break;

                    case WriteProductionDataStates.Success:
                        ReturnCode = WriteProductionDataReturnCodes.Success;
                        WriteState = WriteProductionDataStates.PrepareForExit;
                        break;
                    case WriteProductionDataStates.PrepareForExit:
                        WriteState = WriteProductionDataStates.Exit;
                        break;
                    case WriteProductionDataStates.Exit:
                        break;
                }

            }
            return ReturnCode;

        }
        /// <summary>
        /// Compares the two properties with !=; the first mismatch returns false, and matching part
        /// and serial numbers return true whatever the other fields hold.
        /// </summary>
        private bool CompareProductionDataObjects(ProductionData ProductionData1, ProductionData ProductionData2)
        {
            if (ProductionData1.PartNumber != ProductionData2.PartNumber)
                return false;
            else if (ProductionData1.SerialNumber != ProductionData2.SerialNumber)
                return false;
            return true;
        }

        /// <summary>
        /// Appends a hex dump of byteIn as a new line to a text file, creating its directory if
        /// needed. The existing text is read and the whole file rewritten as that text, CRLF, then
        /// two uppercase hex digits per byte; for example bytes 0x0A and 0xFF give 0AFF.
        /// </summary>
        private void WriteOutput(ref byte[] byteIn, string fileName)
        {
            string s = "";
            string c = "";
            if (File.Exists(fileName))
            {
                s = File.ReadAllText(fileName);
            }
            if (!Directory.Exists(Path.GetDirectoryName(fileName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            }

            for (int i = 0; i < byteIn.Length; i++)
            {
                c = c + byteIn[i].ToString("X2");
            }
            File.WriteAllText(fileName, s + "\r\n" + c);

        }

        /// <summary>
        /// Streams an application image in 96-byte packets, each preceded by a four-byte address
        /// header and answered by one status byte; a reply of value 1 lets the next packet go and
        /// anything else stops the transfer. The device address advances 64 for every 96 file
        /// bytes, and packets whose address falls from 0x100 to 0xFFF are skipped unsent.
        /// FilePacketWritten can cancel by returning true, and FileWriteComplete reports the
        /// outcome when subscribed.
        /// </summary>
        public bool WriteApplicationFileToMapDevice(ref byte[] FileIn)
        {
            bool blnCanceled = false;
            bool blnSuccess = false;
            // Header layout: 0x3, then the address low, middle and high bytes.
            byte[] aryfullAddr = new byte[4];
            // One buffer is reused for every packet and refilled before each send.
            byte[] arySendData = new byte[96];
            int i = 0;
            int intLowAddr = 0;
            int intTotalSize = 0;
            int intBytesInPacket = 0;
            char retPacketCode = '^';

            FilePacketWrittenEventArgs ea = new FilePacketWrittenEventArgs();
            // TotalBytesToWrite is the full file length, skipped region included.
            ea.TotalBytesToWrite = FileIn.Length;

            try
            {
                // i is the file offset and intLowAddr the device address; both advance together by
                // 96 and 64, so i is always intLowAddr times 1.5, for example address 0x1000 pairs
                // with offset 6144.
                for (i = 0; i < FileIn.Length; )
                {
                    // Addresses 0x100 through 0xFFF are stepped over: after packets at 0x00, 0x40,
                    // 0x80 and 0xC0, the next 60 slots, file offsets 384 to 6143, are skipped and
                    // sending resumes at address 0x1000, offset 6144.
                    if (intLowAddr >= 0x100 && intLowAddr < 0x1000)
                    {
                        intLowAddr = intLowAddr + 64;
                        i = i + 96;
                        continue;
                    }

                    // Example: address 0x1040 gives header bytes 03 40 10 00.
                    aryfullAddr[0] = (byte)0x3;
                    aryfullAddr[1] = (byte)(intLowAddr & 0xFF);
                    aryfullAddr[2] = (byte)((intLowAddr >> 8) & 0xFF);
                    aryfullAddr[3] = (byte)((intLowAddr >> 16) & 0xFF);

                    // The last packet takes only the remaining bytes; a 200-byte file, for
                    // example, ends with an 8-byte packet at offset 192.
                    if (FileIn.Length - i > 96)
                    {
                        intBytesInPacket = 96;
                    }
                    else
                    {
                        intBytesInPacket = FileIn.Length - i;
                    }

                    // Filling with 0xFF first means a short final packet still goes out as a full
                    // 96 bytes with 0xFF in its tail.
                    for (int k = 0; k < arySendData.Length; k++)
                    {
                        arySendData[k] = 0xFF;
                    }

                    System.Array.Copy(FileIn, i, arySendData, 0, intBytesInPacket);
                    mFtdiPort.Write(ref aryfullAddr);
                    mFtdiPort.Write(ref arySendData);
                    // One reply byte per packet; its value must be 1, the control character, not
                    // the digit '1'.
                    mFtdiPort.ReadChar(ref retPacketCode);

                    if (retPacketCode != 1)
                    {
                        blnSuccess = false;
                        break;
                    }
                    else
                    {
                        // Only bytes actually sent are counted, so a file reaching the skipped
                        // window reports TotalBytesWritten smaller than its length even on
                        // success.
                        intTotalSize = intTotalSize + intBytesInPacket;

                        intLowAddr = intLowAddr + 64;

                        i = i + 96;

                        if (this.FilePacketWritten != null)
                        {
                            ea.BytesWrittenInPacket = intBytesInPacket;
                            ea.TotalBytesWritten = intTotalSize;
                            // A true return from the handler cancels: the loop stops with Success
                            // false and Canceled true.
                            if (this.FilePacketWritten(ea))
                            {
                                blnSuccess = false;
                                blnCanceled = true;
                                break;
                            }
                        }
                    }

                    // Reached only after a packet was sent and acknowledged without cancel, so an
                    // empty file, which sends nothing, returns false.
                    blnSuccess = true;
                }

                // Raised once after the loop whether the transfer finished, failed or was
                // cancelled.
                if (this.FileWriteComplete != null)
                {
                    FileWriteCompleteEventArgs ea1 = new FileWriteCompleteEventArgs();
                    ea1.BytesToWrite = FileIn.Length;
                    ea1.Success = blnSuccess;
                    ea1.TotalBytesWritten = intTotalSize;
                    ea1.Canceled = blnCanceled;
                    this.FileWriteComplete(ea1);
                }
            }
            catch (System.Exception ex)
            {
                // An exception ends the transfer; FileWriteComplete is not raised if the exception
                // came before it, and the method returns blnSuccess as last set.
                string sysErr;
                sysErr = ex.Message;
            }
            return blnSuccess;
        }
        /// <summary>
        /// Same packet format, address stepping, skipped 0x100 to 0xFFF window, acknowledgement
        /// rule and events as WriteApplicationFileToMapDevice; here an exception makes the method
        /// return false.
        /// </summary>
        public bool WriteApplicationFileToAppDevice(ref byte[] FileIn)
        {
            bool blnCanceled = false;
            bool blnSuccess = false;
            byte[] aryfullAddr = new byte[4];
            byte[] arySendData = new byte[96];
            int i = 0;
            int intLowAddr = 0;
            int intTotalSize = 0;
            int intBytesInPacket = 0;
            char retPacketCode = '^';

            FilePacketWrittenEventArgs ea = new FilePacketWrittenEventArgs();
            ea.TotalBytesToWrite = FileIn.Length;

            try
            {
                for (i = 0; i < FileIn.Length; )
                {
                    // Same skipped address window as the map-device transfer: file offsets 384 to
                    // 6143 are not sent.
                    if (intLowAddr >= 0x100 && intLowAddr < 0x1000)
                    {
                        intLowAddr = intLowAddr + 64;
                        i = i + 96;
                        continue;
                    }

                    aryfullAddr[0] = (byte)0x3;
                    aryfullAddr[1] = (byte)(intLowAddr & 0xFF);
                    aryfullAddr[2] = (byte)((intLowAddr >> 8) & 0xFF);
                    aryfullAddr[3] = (byte)((intLowAddr >> 16) & 0xFF);

                    if (FileIn.Length - i > 96)
                    {
                        intBytesInPacket = 96;
                    }
                    else
                    {
                        intBytesInPacket = FileIn.Length - i;
                    }

                    for (int k = 0; k < arySendData.Length; k++)
                    {
                        arySendData[k] = 0xFF;
                    }

                    System.Array.Copy(FileIn, i, arySendData, 0, intBytesInPacket);
                    mFtdiPort.Write(ref aryfullAddr);
                    mFtdiPort.Write(ref arySendData);
                    // The packet is accepted only when the reply byte has value 1, as in the
                    // map-device transfer.
                    mFtdiPort.ReadChar(ref retPacketCode);

                    if (retPacketCode != 1)
                    {
                        blnSuccess = false;
                        break;
                    }
                    else
                    {
                        intTotalSize = intTotalSize + intBytesInPacket;

                        intLowAddr = intLowAddr + 64;

                        i = i + 96;

                        if (this.FilePacketWritten != null)
                        {
                            ea.BytesWrittenInPacket = intBytesInPacket;
                            ea.TotalBytesWritten = intTotalSize;
                            if (this.FilePacketWritten(ea))
                            {
                                blnSuccess = false;
                                blnCanceled = true;
                                break;
                            }
                        }
                    }

                    blnSuccess = true;
                }

                // Reports the bytes actually sent, the success flag and whether the handler
                // cancelled.
                if (this.FileWriteComplete != null)
                {
                    FileWriteCompleteEventArgs ea1 = new FileWriteCompleteEventArgs();
                    ea1.BytesToWrite = FileIn.Length;
                    ea1.Success = blnSuccess;
                    ea1.TotalBytesWritten = intTotalSize;
                    ea1.Canceled = blnCanceled;
                    this.FileWriteComplete(ea1);
                }
            }
            catch (System.Exception ex)
            {
                string sysErr;
                sysErr = ex.Message;
                return false;
            }
            return blnSuccess;
        }
        /// <summary>
        /// Sends a fixed-size tune image after a command handshake: the WiteTuneFile command must
        /// be echoed within 750 ms, then 19 packets of 34 bytes and one of 8 go out one byte per
        /// write, each packet waiting up to 750 ms for the command byte as its acknowledgement, and
        /// finally two more bytes get their own acknowledgement. That is 19 × 34 + 8 + 2 = 656
        /// bytes; any bytes of FileIn beyond that are not sent.
        /// </summary>
        public bool WriteTuneFileToMapDevice(ref byte[] FileIn)
        {
            bool retVal = false;
            bool blnCanceled = false;

            // FileIn must hold at least 656 bytes; a shorter array makes the indexing throw, and
            // nothing in this method catches it.
            int num = 34;
            int index = 0;
            byte[] ary = new byte[1];
            FilePacketWrittenEventArgs ea = new FilePacketWrittenEventArgs();

            if (WriteCmdToFtdiPort(InterceptorCommands.WiteTuneFile))
            {
                if (ReadCommandFromFtdiPort(InterceptorCommands.WiteTuneFile, 750))
                {
                    for (int x = 0; x < 20; x++)
                    {
                        //
                        // Set packet sizes
                        //
                        if (x == 19)
                            num = 8;
                        else
                            num = 34;
                        //
                        // Send bytes for one packet (34 bytes, 8 bytes for the last packet)
                        //
                        for (int y = 0; y < num; y++)
                        {
                            // Each byte is its own Write call through the one-element buffer ary.
                            ary[0] = FileIn[index++];
                            mFtdiPort.Write(ref ary);
                        }
                        //
                        // Wait for the device to acknowledge the packet.
                        //
                        if (!ReadCommandFromFtdiPort(InterceptorCommands.WiteTuneFile, 750))
                        {
                            retVal = false;
                            break;
                        }
                        else
                        {
                            if (this.FilePacketWritten != null)
                            {
                                ea.BytesWrittenInPacket = num;
                                ea.TotalBytesWritten = index;
                                ea.TotalBytesToWrite = FileIn.Length;
                                // A true return from the handler sets blnCanceled and leaves the
                                // packet loop.
                                if (this.FilePacketWritten(ea))
                                {
                                    blnCanceled = true;
                                    break;
                                }
                            }
                        }
                    }
                    // The last two bytes travel together in a new two-element buffer after the
                    // packet loop.
                    ary = new byte[2];
                    ary[0] = FileIn[index++];
                    ary[1] = FileIn[index++];

                    mFtdiPort.Write(ref ary);

                    if (!ReadCommandFromFtdiPort(InterceptorCommands.WiteTuneFile, 750))
                    {
                        retVal = false;
                    }
                    else
                    {
                        if (this.FilePacketWritten != null)
                        {
                            ea.BytesWrittenInPacket = 2;
                            ea.TotalBytesWritten = index - 1;
                            if (this.FilePacketWritten(ea))
                            {
                                blnCanceled = true;
                            }
                        }
                        // retVal becomes true only when the acknowledgement for the final two
                        // bytes arrives.
                        retVal = true;
                    }
                }
                else
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = false;
            }
            // FileWriteComplete is raised on every outcome, including a command that was never
            // echoed, with TotalBytesWritten set to how many bytes were taken from FileIn.
            if (this.FileWriteComplete != null)
            {
                FileWriteCompleteEventArgs ea1 = new FileWriteCompleteEventArgs();
                ea1.BytesToWrite = FileIn.Length;
                ea1.Success = retVal;
                ea1.TotalBytesWritten = index;
                ea1.Canceled = blnCanceled;
                this.FileWriteComplete(ea1);
            }
            return retVal;
        }
        /// <summary>
        /// Same handshake and acknowledgement scheme as WriteTuneFileToMapDevice with a smaller
        /// image: two packets of 44 bytes and one of 8, then the final two bytes, 2 × 44 + 8 + 2 =
        /// 98 bytes in all, so FileIn must hold at least 98.
        /// </summary>
        public bool WriteTuneFileToAppDevice(ref byte[] FileIn)
        {
            bool retVal = false;
            bool blnCanceled = false;

            int num = 34;
            int index = 0;
            byte[] ary = new byte[1];
            FilePacketWrittenEventArgs ea = new FilePacketWrittenEventArgs();

            if (WriteCmdToFtdiPort(InterceptorCommands.WiteTuneFile))
            {
                if (ReadCommandFromFtdiPort(InterceptorCommands.WiteTuneFile, 750))
                {
                    for (int x = 0; x < 3; x++)
                    {

                        // x == 2 is the last of the three packets, which carries 8 bytes.
                        if (x == 2)
                            num = 8;
                        else
                            num = 44;
                        //
                        // Send bytes for one packet (44 bytes, 8 bytes for the last packet)
                        //
                        for (int y = 0; y < num; y++)
                        {
                            ary[0] = FileIn[index++];
                            mFtdiPort.Write(ref ary);
                        }
                        //
                        // Wait for the device to acknowledge the packet.
                        //
                        if (!ReadCommandFromFtdiPort(InterceptorCommands.WiteTuneFile, 750))
                        {
                            retVal = false;
                            break;
                        }
                        else
                        {
                            if (this.FilePacketWritten != null)
                            {
                                ea.BytesWrittenInPacket = num;
                                ea.TotalBytesWritten = index;
                                ea.TotalBytesToWrite = FileIn.Length;
                                if (this.FilePacketWritten(ea))
                                {
                                    blnCanceled = true;
                                    break;
                                }
                            }
                        }
                    }
                    ary = new byte[2];
                    ary[0] = FileIn[index++];
                    ary[1] = FileIn[index++];

                    mFtdiPort.Write(ref ary);

                    // The final two bytes need their own echo within 750 ms, as in the map-device
                    // tune transfer.
                    if (!ReadCommandFromFtdiPort(InterceptorCommands.WiteTuneFile, 750))
                    {
                        retVal = false;
                    }
                    else
                    {
                        if (this.FilePacketWritten != null)
                        {
                            ea.BytesWrittenInPacket = 2;
                            ea.TotalBytesWritten = index - 1;
                            if (this.FilePacketWritten(ea))
                            {
                                blnCanceled = true;
                            }
                        }
                        retVal = true;
                    }
                }
                else
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = false;
            }
            if (this.FileWriteComplete != null)
            {
                FileWriteCompleteEventArgs ea1 = new FileWriteCompleteEventArgs();
                ea1.BytesToWrite = FileIn.Length;
                ea1.Success = retVal;
                ea1.TotalBytesWritten = index;
                ea1.Canceled = blnCanceled;
                this.FileWriteComplete(ea1);
            }
            return retVal;
        }



        /// <summary>
        /// Sends the reprogram command and waits 750 ms for its echo, then runs ConnectToDevice
        /// with ClosePortIfOpen set and status updates off, so the port is closed, reopened and the
        /// handshake repeated, which refreshes ConnectedDeviceType. The return value reflects only
        /// the echo, whatever the reconnect returns.
        /// </summary>
        public bool SetReprogramFlag()
        {
            bool retVal = false;

            if (WriteCmdToFtdiPort(InterceptorCommands.SetReprogramFlag))
            {
                if (ReadCommandFromFtdiPort(InterceptorCommands.SetReprogramFlag, 750))
                {
                    ConnectToDevice(true, true, false);
                    retVal = true;
                }
                else
                    retVal = false;
            }
            else
                retVal = false;

            return retVal;
        }
        #region FTDI port functions

        /// <summary>
        /// Each command is one byte: the enum value is cast to a char and written, and success
        /// means exactly one character was accepted.
        /// </summary>
        private bool WriteCmdToFtdiPort(InterceptorCommands Command)
        {
            if (mFtdiPort.Write((char)Command) == 1)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Makes a single ReadChar attempt, bounded only by the driver read timeout, and returns
        /// true when exactly one character arrived and equals the command byte.
        /// </summary>
        private bool ReadCmdFromFtdiPort(InterceptorCommands Command, Int32 TimeOutInMilliSecs)
        {
            bool cmdMatched = false;
            char readChar = '^';
            uint RxCharCount = 0;

            RxCharCount = mFtdiPort.ReadChar(ref readChar);

            if (RxCharCount == 1)
            {
                if (readChar == (ushort)Command)
                    cmdMatched = true;
                else
                    cmdMatched = false;
            }
            else
                cmdMatched = false;

            return cmdMatched;

        }
        /// <summary>
        /// Polls until the command byte arrives or the tick budget runs out, discarding any other
        /// bytes read meanwhile. The budget is the timeout divided by 100 ms and the loop runs
        /// while ticks do not exceed it: 750 ms gives 7, so the wait ends once the eighth tick,
        /// about 800 ms, has passed. Each pass also gives the host a turn and sleeps 5 ms.
        /// </summary>
        private bool ReadCommandFromFtdiPort(InterceptorCommands Command, int TimeOutInMilliSecs)
        {
            char readChar = '^';
            Int32 DlyTimeInMilliSecs = TimeOutInMilliSecs;
            int WaitMilliSecs = 100;
            // Integer division: a timeout under 100 ms yields 0 ticks, which still allows about
            // one interval before giving up.
            int WaitTimerTicks = DlyTimeInMilliSecs / WaitMilliSecs;
            StartMilliSecTimer(WaitMilliSecs);
            bool retVal = false;

            while (WaitTimerTicks >= mTimerTicks)
            {
                if (mFtdiPort.ReadChar(ref readChar) == 1)
                {
                    if (readChar == (ushort)Command)
                    {
                        StopMilliSecTimer();
                        retVal = true;
                        break;
                    }
                }
                HandleDoApplicationEvents();
                System.Threading.Thread.Sleep(5);
            }

            return retVal;

        }

        /// <summary>
        /// Reads a frame bounded by the command byte: the first character read must equal the
        /// command, then characters are collected until the command byte appears again, each read
        /// allowed up to 15 s. The closing delimiter is not stored.
        /// </summary>
        private ReadDataReturnCodes ReadCharDataDelimitedByCmd(InterceptorCommands Command, ref char[] CharsOut)
        {
            System.Collections.ArrayList readCharList = new System.Collections.ArrayList();
            bool returnWithFailure = false;
            char readChar = '^';
            char[] charArray;
            ReadDataReturnCodes retValue = ReadDataReturnCodes.NotSet;

            retValue = ReadCharFromFtdiPort(ref readChar);

            if (retValue == ReadDataReturnCodes.Success)
            {
                if (readChar == (ushort)Command)
                {

                    readChar = '^';
                    // readChar is reset so the loop is entered; it exits once the closing
                    // delimiter is read.
                    while (readChar != (ushort)Command)
                    {
                        retValue = ReadCharFromFtdiPort(ref readChar);
                        if (retValue == ReadDataReturnCodes.Success)
                        {
                            if (readChar != (ushort)Command)
                                readCharList.Add(readChar);
                        }
                        else
                        {
                            // A timeout mid-frame returns TimedOut and leaves CharsOut as it was.
                            returnWithFailure = true;
                            break;
                        }

                        HandleDoApplicationEvents();
                    }
                }
                else
                {
                    returnWithFailure = true;
                }
            }
            else
            {
                returnWithFailure = true;
            }

            if (!returnWithFailure)
            {
                // The last two characters before the closing delimiter are left out of CharsOut;
                // for example, C a b c d e f C, with C the command byte, yields a b c d.
                charArray = new char[(readCharList.Count - 2)];
                for (Int32 i = 0; i < readCharList.Count - 2; i++)
                {
                    charArray[i] = (char)readCharList[i];
                }
                CharsOut = charArray;
                retValue = ReadDataReturnCodes.Success;
            }

            return retValue;
        }
        /// <summary>
        /// Waits up to 15000 ms for one character: 15000 / 100 gives 150 ticks, so polling ends
        /// after about 15.1 s with TimedOut and CharOut untouched, while the first character read
        /// is returned with Success and the timer stopped.
        /// </summary>
        private ReadDataReturnCodes ReadCharFromFtdiPort(ref char CharOut)
        {
            ReadDataReturnCodes retVal = ReadDataReturnCodes.NotSet;
            char cIn = '^';
            Int32 DlyTimeInMilliSecs = 15000;
            int WaitMilliSecs = 100;
            int WaitTimerTicks = DlyTimeInMilliSecs / WaitMilliSecs;
            StartMilliSecTimer(WaitMilliSecs);
            bool gotChar = false;

            while (WaitTimerTicks >= mTimerTicks)
            {
                if (mFtdiPort.ReadChar(ref cIn) == 1)
                {
                    CharOut = cIn;
                    StopMilliSecTimer();
                    gotChar = true;
                    break;
                }
                // Host events run between polls; a handler must not start another timed read here,
                // since that would reset mTimerTicks for this loop too.
                HandleDoApplicationEvents();
                System.Threading.Thread.Sleep(5);
            }
            if (gotChar)
            {
                retVal = ReadDataReturnCodes.Success;

            }
            else
                retVal = ReadDataReturnCodes.TimedOut;

            return retVal;
        }
        /// <summary>
        /// Same polling as the 15000 ms version with a caller-chosen limit: 2000 ms gives 20 ticks
        /// and 500 ms gives 5, each ending about one interval later.
        /// </summary>
        private ReadDataReturnCodes ReadCharFromFtdiPort(ref char CharOut, int TimeOutInMilliSecs)
        {
            ReadDataReturnCodes retVal = ReadDataReturnCodes.NotSet;
            char cIn = '^';
            Int32 DlyTimeInMilliSecs = TimeOutInMilliSecs;
            int WaitMilliSecs = 100;
            int WaitTimerTicks = DlyTimeInMilliSecs / WaitMilliSecs;
            StartMilliSecTimer(WaitMilliSecs);
            bool gotChar = false;

            while (WaitTimerTicks >= mTimerTicks)
            {
                if (mFtdiPort.ReadChar(ref cIn) == 1)
                {
                    CharOut = cIn;
                    StopMilliSecTimer();
                    gotChar = true;
                    break;
                }
                HandleDoApplicationEvents();
                System.Threading.Thread.Sleep(5);
            }
            if (gotChar)
            {
                retVal = ReadDataReturnCodes.Success;

            }
            else
                retVal = ReadDataReturnCodes.TimedOut;

            return retVal;
        }

        /// <summary>
        /// Changes only the read timeout and sets the write timeout back to the 500 used when the
        /// port was opened.
        /// </summary>
        public void SetFtdiRxTimeOuts(uint RxTimeOut)
        {
            mFtdiPort.SetTimeOuts(RxTimeOut, 500);
        }

        /// <summary>
        /// Sets both driver timeouts at once, replacing the 100 and 500 applied at open.
        /// </summary>
        public void SetFtdiTimeOuts(uint RxTimeOut, uint TxTimeOut)
        {
            mFtdiPort.SetTimeOuts(RxTimeOut, TxTimeOut);
        }
        #endregion

        #region Private Timer Stuff
        /// <summary>
        /// Arms the shared tick counter: the interval is set, the count zeroed, then the timer
        /// started; it keeps raising Elapsed every interval until StopMilliSecTimer is called.
        /// </summary>
        private void StartMilliSecTimer(int TimeInMilliSeconds)
        {
            tmrMilliSec.Interval = TimeInMilliSeconds;
            mTimerTicks = 0;
            mTimerElapsed = false;
            tmrMilliSec.Start();
            tmrMilliSec.Enabled = true;
        }

        /// <summary>
        /// Stopping halts further ticks; mTimerTicks keeps its last value until the next start
        /// zeroes it.
        /// </summary>
        private void StopMilliSecTimer()
        {
            tmrMilliSec.Stop();
            tmrMilliSec.Enabled = false;
        }

        /// <summary>
        /// Runs on a thread-pool thread each interval; the read loops on the calling thread see the
        /// rising count and stop waiting once it passes their budget.
        /// </summary>
        private void tmrMilliSec_Elapsed(object sender, ElapsedEventArgs e)
        {
            mTimerElapsed = true;
            mTimerTicks++;
        }
        #endregion
    }
}
