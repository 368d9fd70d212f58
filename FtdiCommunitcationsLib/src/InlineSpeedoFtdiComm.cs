/*
 * Drives a serial link, through an FTDI USB bridge, to an inline speedometer module. It opens the
 * port at 115200 baud, 8 data bits, 1 stop bit, no parity and no flow control, pulses DTR and
 * sends a one-byte reset command. It then sorts the module's reply text into a device type, after
 * which it can read data blocks from the module or write data blocks to it. The connect methods
 * set mConnectedToDevice, mFtdiPortIsOpen and mConnectedDeviceType, DisconnectFromDevice clears
 * them, and the read and write methods check mConnectedToDevice first, so a connect must succeed
 * before them. Every wait loop measures its time on one shared System.Timers.Timer whose ticks are
 * counted in mTimerTicks, and raises DoApplicationEvents on each pass so the host can keep
 * working. Device-count changes from the FTDI wrapper's polling arrive in
 * CheckForConnectedInlineModule, which connects, disconnects or re-probes the module without being
 * asked.
 */
using System;
using System.Text;
using FtdiCommunitcationsLib.Enums;
using System.Timers;
using System.Collections;
using System.Threading;
using FtdiCommunitcationsLib.DataClasses;
using FTD2XX_Net;

namespace FtdiCommunitcationsLib
{
    /// <summary>
    /// Holds one SharpFTD2XX object and one set of connection fields, so the state it reports
    /// always describes a single module, even when several FT232R devices are attached.
    /// </summary>
    public class InlineSpeedoFtdiComm
    {
        /// <summary>
        /// Size of each programming packet. WriteDataToModule pads its payload with 0xFF up to a
        /// whole number of these, and the version 2 master-parameter write places its data in one
        /// 0xFF-filled buffer of this size.
        /// </summary>
        private const int MAX_PACKET_SIZE = 1024;
        
        /// <summary>
        /// The reply read after a write is uppercased and compared with this whole string, CR LF on
        /// both sides included, so any extra byte in the same read makes the comparison fail.
        /// </summary>
        private const string MASTER_PARM_WRITTEN_SUCCESS    = "\r\nOK\r\n";
        private const string DATA__WRITE_SUCCESS            = "\r\nOK\r\n";

        private const string DATA__WRITE_ERROR              = "\r\nERROR\r\n";
        private const string MASTER_PARM_WRITTEN_ERROR      = "\r\nERROR\r\n";

        /// <summary>
        /// Set from the version text the module sends after a reset. Every disconnect path puts it
        /// back to NotSetNotConnected.
        /// </summary>
        private FtdiCommunitcationsLib.Enums.InlineSpeedoConnectedDeviceTypes mConnectedDeviceType = FtdiCommunitcationsLib.Enums.InlineSpeedoConnectedDeviceTypes.NotSetNotConnected;
        
        /// <summary>
        /// Set only from the result of one of the OpenPort methods. Their Start state reads it to
        /// decide whether to disconnect before opening again.
        /// </summary>
        private bool mFtdiPortIsOpen = false;
        /// <summary>
        /// Written only by OpenPort, which reads the serial number of device index 0. The failure
        /// paths of all three OpenPort methods clear it, so it is empty after a failed open.
        /// </summary>
        private string mSerialNumber = "";
        /// <summary>
        /// True only after the module answered the reset command with a recognised version string,
        /// or after a connect that skipped the handshake. The read, test and write methods refuse
        /// to talk to the module while it is false.
        /// </summary>
        private bool mConnectedToDevice = false;
        private FTD2XX_Net.SharpFTD2XX mFtdiPort;

        /// <summary>
        /// One timer serves every timed wait. Each wait restarts it and zeroes its tick count, so
        /// two waits must never overlap; a wait started from inside a DoApplicationEvents handler
        /// would reset the count of the wait that is already running.
        /// </summary>
        private System.Timers.Timer tmrMilliSec = new System.Timers.Timer();
        
        private bool mTimerElapsed = false;
        /// <summary>
        /// Number of timer intervals since the last StartMilliSecTimer. A wait loop keeps running
        /// while this count is not above its limit, which is the timeout divided by the interval.
        /// </summary>
        private int mTimerTicks = 0;

        /// <summary>
        /// Last new device count reported by the FTDI wrapper's polling.
        /// </summary>
        private uint mCurrentDeviceCount = 0;
        private string mDebug = "";
        /// <summary>
        /// SearchAndConnectToDevice fills this and the location from the device-list entry that
        /// connected. An empty serial number with location -1 means disconnected; location 0 means
        /// a search is in progress or found nothing.
        /// </summary>
        private string mConnectedFtdiSerialNumber = "";
        private long mConnectedFtdiDeviceLocation = -1;
        /// <summary>
        /// For version 2 modules this holds whether the module answered ValidateApplication with
        /// OK; version 1 modules always count as valid. Each search clears it first.
        /// </summary>
        private bool mApplicationIsValid = false;

        /// <summary>
        /// Raised on every pass of every state loop and wait loop, so a UI host can pump messages
        /// during these blocking calls. Handlers run on the caller's thread, inside those loops.
        /// </summary>
        public event DoApplicationEventsHandler DoApplicationEvents;
        /// <summary>
        /// Receives the status text of the connect state machines, once per loop pass, unless the
        /// caller sets IgnoreStatusUpdates.
        /// </summary>
        public event InlineSpeedoStatusEventHandler GetDeviceConnectionStatus;
        public event InlineSpeedoStatusEventHandler DeviceIsConnecting;
        public event InlineSpeedoMasterParmWriteEventHandler InlineSpeedoMasterParmWriteStatus;
        public event InlineSpeedoDataWriteEventHandler InlineSpeedoDataWriteStatus;
        /// <summary>
        /// Relays the wrapper's device-count change before the connection is checked again, so
        /// subscribers hear about it even when no reconnect follows.
        /// </summary>
        public event DeviceCountChangedEventHandler DeviceCountChanged;
        /// <summary>
        /// Raised with NotSetNotConnected when a connected module is disconnected, and with the
        /// detected device type on a new connection unless the caller asks for silence.
        /// </summary>
        public event InlineConnectionStatusChangedEventHandler ConnectionChanged;

        /// <summary>
        /// Raised after each packet the module has acknowledged and validated in WriteDataToModule.
        /// </summary>
        public event InlineSpeedometerFilePacketWrittenHandler DataPacketWritten;
        public event FileWriteStartedEventHandler FileWriteStarted;
        /// <summary>
        /// Raised from WriteDataToModule's finally block, so it also fires after an error or an
        /// exception.
        /// </summary>
        public event FileWriteCompleteEvenHandler FileWriteCompleted;

        public InlineSpeedoConnectedDeviceTypes ConnectedDeviceType
        {
            get { return mConnectedDeviceType; }
        }

        /// <summary>
        /// Filled only by OpenPort; the connect methods record the connected serial number in
        /// ConnectedFTDISerialNumber instead.
        /// </summary>
        public string FtdiSerialNumber
        {
            get { return mSerialNumber; }
        }

        public bool FtdiPortIsOpen
        {
            get { return mFtdiPortIsOpen; }
        }

        /// <summary>
        /// False during a search and after an ERROR answer from a version 2 module. Any other
        /// completed full connect in SearchAndConnectToDevice leaves it true.
        /// </summary>
        public bool ApplicationIsValid
        {
            get { return mApplicationIsValid; }
        }

        public bool ConnectedToDevice
        {
            get { return mConnectedToDevice; }
        }

        /// <summary>
        /// Only SearchAndConnectToDevice updates this and ConnectedFTDIDeviceLocation; the
        /// connect-by-location and connect-by-serial methods leave both unchanged.
        /// </summary>
        public string ConnectedFTDISerialNumber
        {
            get { return mConnectedFtdiSerialNumber; }
        }

        public long ConnectedFTDIDeviceLocation
        {
            get { return mConnectedFtdiDeviceLocation; }
        }

        /// <summary>
        /// The 100 ms timer is wired to its tick handler but left stopped until a wait starts it.
        /// The wrapper is created for FT232R devices with debug output off, and its device-count
        /// events are routed to CheckForConnectedInlineModule. Polling stays off until
        /// StartPollingUsbForDevice.
        /// </summary>
        public InlineSpeedoFtdiComm()
        {
            tmrMilliSec.Elapsed += new ElapsedEventHandler(tmrMilliSec_Elapsed);
            tmrMilliSec.Interval = 100;
            tmrMilliSec.Stop();
            mTimerTicks = 0;
            mTimerElapsed = false;

            mFtdiPort = new SharpFTD2XX(false, SharpFTD2XX.FT_Device.FT_DEVICE_232R);
            mFtdiPort.DebugMode = false;
            mFtdiPort.DeviceCountChanged += new SharpFTD2XX.DeviceCountChangedEventHandler(mFtdiPort_DeviceCountChanged);
        }

        //////////////////////////////////////////////////////////////////////////////////
        /////////// Start USB Monitoring and Usb Reset Functions
        /////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Calls SharpFTD2xx CyclePort, which does the actual USB port reset (Cycle)
        /// </summary>
        public bool CycleUsbPort()
        {
            // Returns the wrapper's result and leaves the connection fields alone, so
            // ConnectedToDevice can still read true after a cycle until a disconnect runs.
            return mFtdiPort.CyclePort();
        }

        /// <summary>
        /// Calls SharpFTD2xx ReScanDevices
        /// </summary>
        public bool RescanUSB()
        {
            return mFtdiPort.ReScanDevices();
        }

        /// <summary>
        /// Sets SharpFTD2xx.PollForDeviceCount to true, which enables the DeviceCountChanged Event
        /// </summary>
        public void StartPollingUsbForDevice()
        {
            // With polling on, each count change reaches CheckForConnectedInlineModule, which may
            // connect or disconnect on its own.
            mFtdiPort.PollForDeviceCount = true;
        }

        /// <summary>
        /// Sets SharpFTD2xx.PollForDeviceCount to false, which disables the DeviceCountChanged Event
        /// </summary>
        public void StopPollingUsbForDevice()
        {
            mFtdiPort.PollForDeviceCount = false;
        }

        ////////////////////////////////////////////////////////////////////////////////
        // Event raised by SharpFTD2XX, needed so we can send message to test all parent forms for connection status
        ////////////////////////////////////////////////////////////////////////////////
        private void mFtdiPort_DeviceCountChanged(uint PerviousCount, uint NewCount)
        {
            // Runs on whatever thread the wrapper raises its event from, and passes both counts on
            // unchanged.
            CheckForConnectedInlineModule(PerviousCount, NewCount);
        }

        private void HandleDoApplicationEvents()
        {
            // Skips the call when no handler is attached, so the loops still run without a host.
            if (DoApplicationEvents != null)
            {
                DoApplicationEvents();
            }
        }

        #region "Serial Port Open Functions"

        /// <summary>
        /// Opens the device at one USB location through a small state machine. Start disconnects
        /// any open connection. OpenDevice makes up to three attempts, 100 ms apart, and on success
        /// sets 8N1 framing, no flow control, timeouts of 100 and 500, 115200 baud, and purges both
        /// buffers. PrepareForExit resets and closes the handle after a failure. The result is
        /// returned and also copied into mFtdiPortIsOpen.
        /// </summary>
        private bool OpenPortByLocation(long Location)
        {
            int RetryCounter = 0;
            bool DeviceFound = false;
            bool ValidModeFound = false;

            OpenPortStatusStates DoState = OpenPortStatusStates.Start;

            try
            {
                while (!(DoState == OpenPortStatusStates.Exit))
                {
                    HandleDoApplicationEvents();

                    switch (DoState)
                    {
                        case OpenPortStatusStates.Start:
                            if (mFtdiPortIsOpen)
                            {
                                // DisconnectFromDevice raises the disconnect events when a module
                                // was connected, so reopening over a live connection reports a
                                // disconnect first.
                                DisconnectFromDevice();
                            }
                            DoState = OpenPortStatusStates.OpenDevice;
                            break;
                        case OpenPortStatusStates.OpenDevice:
                            if (mFtdiPort.OpenDevice(Location))
                            {
                                mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
                                mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0, 0);
                                mFtdiPort.SetTimeOuts(100, 500);
                                mFtdiPort.SetBaudRate(115200);
                                // Purging both directions drops any bytes left from an earlier
                                // session, so the next read sees only replies to commands sent
                                // after the open.
                                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                                DoState = OpenPortStatusStates.DeviceFound;
                            }
                            else
                            {
                                // Trace: the first failure sets the counter to 1 and the second
                                // sets it to 2, each followed by a 100 ms pause and a return to
                                // Start; the third failure finds the counter at 2 and gives up.
                                // Start disconnects again only if mFtdiPortIsOpen is set, which it
                                // is not after a failed open.
                                if (RetryCounter < 2)
                                {
                                    RetryCounter += 1;
                                    System.Threading.Thread.Sleep(100);
                                    DoState = OpenPortStatusStates.Start;
                                }
                                else
                                {
                                    DoState = OpenPortStatusStates.DeviceNotFound;
                                }
                            }
                            break;
                        case OpenPortStatusStates.DeviceFound:
                            DeviceFound = true;
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.DeviceNotFound:
                            DeviceFound = false;
                            mSerialNumber = "";
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.Error:
                            DisconnectFromDevice();
                            DeviceFound = false;
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.PrepareForExit:
                            // After a failure the handle is reset and closed, so a partly opened
                            // device is not left behind.
                            if (!DeviceFound)
                            {
                                mFtdiPort.ResetDevice();
                                mFtdiPort.CloseDevice();
                            }
                            ValidModeFound = DeviceFound;
                            DoState = OpenPortStatusStates.Exit;
                            break;
                        case OpenPortStatusStates.Exit:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {

                // Only a device-not-found status from the wrapper passes the exception on to the
                // caller. Any other exception is absorbed, and the method returns whatever
                // DeviceFound held when it was thrown.
                if ((mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND))
                {
                    ValidModeFound = false;
                    throw ex;
                }
            }
            // Comes only from DeviceFound, so a failed open always leaves the flag false, even if
            // it was true on entry.
            mFtdiPortIsOpen = DeviceFound;
            return DeviceFound;
        }

        /// <summary>
        /// Does the same as OpenPortByLocation but opens the device by its FTDI serial number. It
        /// disconnects first only when ClosePortIfOpen is true; TestForConnectedInline passes false
        /// so it can open without raising disconnect events.
        /// </summary>
        private bool OpenPortBySerialNumber(bool ClosePortIfOpen, string FtdiSerialNumber)
        {
            int RetryCounter = 0;
            bool DeviceFound = false;
            bool ValidModeFound = false;

            OpenPortStatusStates DoState = OpenPortStatusStates.Start;

            try
            {
                while (!(DoState == OpenPortStatusStates.Exit))
                {
                    HandleDoApplicationEvents();

                    switch (DoState)
                    {
                        case OpenPortStatusStates.Start:
                            if (ClosePortIfOpen && mFtdiPortIsOpen)
                            {
                                DisconnectFromDevice();
                            }
                            DoState = OpenPortStatusStates.OpenDevice;
                            break;
                        case OpenPortStatusStates.OpenDevice:
                            if (mFtdiPort.OpenDevice(FtdiSerialNumber))
                            {
                                mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
                                mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0, 0);
                                mFtdiPort.SetTimeOuts(100, 500);
                                mFtdiPort.SetBaudRate(115200);
                                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                                DoState = OpenPortStatusStates.DeviceFound;
                            }
                            else
                            {
                                if (RetryCounter < 2)
                                {
                                    RetryCounter += 1;
                                    System.Threading.Thread.Sleep(100);
                                    DoState = OpenPortStatusStates.Start;
                                }
                                else
                                {
                                    DoState = OpenPortStatusStates.DeviceNotFound;
                                }
                            }
                            break;
                        case OpenPortStatusStates.DeviceFound:
                            DeviceFound = true;
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.DeviceNotFound:
                            DeviceFound = false;
                            mSerialNumber = "";
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.Error:
                            DisconnectFromDevice();
                            DeviceFound = false;
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.PrepareForExit:
                            if (!DeviceFound)
                            {
                                mFtdiPort.ResetDevice();
                                mFtdiPort.CloseDevice();
                            }
                            ValidModeFound = DeviceFound;
                            DoState = OpenPortStatusStates.Exit;
                            break;
                        case OpenPortStatusStates.Exit:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {

                if ((mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND))
                {
                    ValidModeFound = false;
                    throw ex;
                }
            }
            mFtdiPortIsOpen = DeviceFound;
            return DeviceFound;
        }

        /// <summary>
        /// Loads the device list, then opens the device at DeviceCounter, which is always 0 here,
        /// so it opens the first listed device. Failed list loads are retried 1 s apart, for five
        /// loads in all. Failed opens go back through Start, reloading the list, for five attempts
        /// 100 ms apart. An empty list goes to Error, which disconnects.
        /// </summary>
        private bool OpenPort(bool ClosePortIfOpen)
        {
            int DeviceCount = 0;
            int DeviceCounter = 0;
            int OpenDeviceRetryCounter = 0;
              
            bool DeviceFound = false;
            bool ValidModeFound = false;
            
            OpenPortStatusStates DoState = OpenPortStatusStates.Start;

            int POMLoopRetryCounter = 0;

            try
            {
                while (!(DoState == OpenPortStatusStates.Exit))
                {
                    HandleDoApplicationEvents();
                    
                    switch (DoState)
                    {
                        case OpenPortStatusStates.Start:
                            if (ClosePortIfOpen && mFtdiPortIsOpen)
                            {
                                DisconnectFromDevice();
                            }
                            DoState = OpenPortStatusStates.LoadDeviceList;
                            break;
                        case OpenPortStatusStates.LoadDeviceList:
                            if (!mFtdiPort.LoadDeviceList())
                            {
                                // Trace: four retries plus the first try give five LoadDeviceList
                                // calls and about 4 s of sleeping before DeviceNotFound.
                                if (POMLoopRetryCounter < 4)
                                {
                                    POMLoopRetryCounter += 1;
                                    System.Threading.Thread.Sleep(1000);
                                    DoState = OpenPortStatusStates.Start;
                                }
                                else
                                {
                                    DoState = OpenPortStatusStates.DeviceNotFound;
                                }
                            }
                            else
                            {
                                DeviceCount = (int)mFtdiPort.DeviceCount;

                                if (DeviceCount == 0)
                                {
                                    // An empty list goes to Error, which calls
                                    // DisconnectFromDevice; PrepareForExit then resets and closes
                                    // the handle.
                                    DoState = OpenPortStatusStates.Error;
                                }
                                else
                                {
                                    DeviceCounter = 0;
                                    DoState = OpenPortStatusStates.OpenDevice;
                                }
                            }
                            break;
                        case OpenPortStatusStates.OpenDevice:
                            mSerialNumber = "";
                            // The serial number comes from index 0 while the device opened is
                            // ConnectedDevices[DeviceCounter]; because DeviceCounter stays 0, both
                            // refer to the first listed device.
                            mFtdiPort.GetSerialNumber(0, out mSerialNumber);

                            if (mFtdiPort.OpenDevice(mFtdiPort.ConnectedDevices[DeviceCounter].DeviceLocation))
                            {
                                mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
                                mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0, 0);
                                mFtdiPort.SetTimeOuts(100, 500);
                                mFtdiPort.SetBaudRate(115200);
                                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                                DoState = OpenPortStatusStates.DeviceFound;
                            }
                            else
                            {
                                mSerialNumber = "";

                                // Each retry goes through Start and LoadDeviceList again, so a
                                // device that moved in the list is found again on the next pass.
                                if (OpenDeviceRetryCounter < 4)
                                {
                                    OpenDeviceRetryCounter += 1;
                                    System.Threading.Thread.Sleep(100);
                                    DoState = OpenPortStatusStates.Start;
                                }
                                else
                                {
                                    DoState = OpenPortStatusStates.DeviceNotFound;
                                }
                            }
                            break;
                        case OpenPortStatusStates.DeviceFound:
                            DeviceFound = true;
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.DeviceNotFound:
                            DeviceFound = false;
                            mSerialNumber = "";
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.Error:
                            DisconnectFromDevice();
                            DeviceFound = false;
                            DoState = OpenPortStatusStates.PrepareForExit;
                            break;
                        case OpenPortStatusStates.PrepareForExit:
                            if (!DeviceFound)
                            {
                                mFtdiPort.ResetDevice();
                                mFtdiPort.CloseDevice();
                            }
                            ValidModeFound = DeviceFound;
                            DoState = OpenPortStatusStates.Exit;
                            break;
                        case OpenPortStatusStates.Exit:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                if ((mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND))
                {
                    ValidModeFound = false;
                    throw ex;
                }
            }
            mFtdiPortIsOpen = DeviceFound;
            return DeviceFound;
        }

        #endregion

        #region "Serial Port Connection Functions"

        /// <summary>
        /// Counts attached FT232R devices with a separate SharpFTD2XX object, so the open
        /// connection and its polling are not touched. It tries up to four times, 10 ms apart, and
        /// stops as soon as the count is non-zero. It returns the count, 0 when none is found and
        /// -1 when the wrapper throws.
        /// </summary>
        public int TestForConnectedInlineSpeedoModule()
        {
            try
            {
                SharpFTD2XX testFtdi = new SharpFTD2XX();

                int RetryCounter = 0;
                int DeviceCount = 0;
  
                while ((RetryCounter < 4 && DeviceCount == 0))
                {
                    // A failed list load and a count of zero each use up one of the four tries, so
                    // the loop never runs more than four times.
                    if (!testFtdi.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_232R))
                    {
                        if (RetryCounter < 4)
                        {
                            RetryCounter += 1;
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                    else
                    {
                        DeviceCount = (int)testFtdi.DeviceCount;
                        if (DeviceCount == 0)
                        {
                            RetryCounter += 1;
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
                return DeviceCount;
            }
            catch {
                return -1;
            }
        }

        /// <summary>
        /// Decides what a device-count change means. While connected, a new count of 0 disconnects,
        /// and a drop in the count sends a reset to probe the module; a failed probe disconnects
        /// and searches again. While not connected, any non-zero count starts a full search. A rise
        /// while connected does nothing. Example: previous 2, new 1 while connected means the reset
        /// probe runs.
        /// </summary>
        public void CheckForConnectedInlineModule(uint PreviousCount, uint NewCount)
        {
            mCurrentDeviceCount = NewCount;
            // Keeps a copy of the wrapper's debug text from the moment of the change.
            mDebug = mFtdiPort.DebugMsg;

            if (DeviceCountChanged != null)
            {
                DeviceCountChanged(PreviousCount, NewCount);
            }
            
            if (mConnectedToDevice)
            {
                if (NewCount == 0)
                {
                    //////////////////////////////////////////////////////////////////////////////////
                    //////// Port was removed, disconnect ...
                    ///////////////////////////////////////////////////////////////////////////////////
                    DisconnectFromDevice();
                }
                else if (NewCount < PreviousCount)
                {
                    //////////////////////////////////////////////////////////////////////////////
                    ///// A device went away, test to see if the connected device is still there
                    ///// if it is still there .. leave connected, if not, reconnect
                    //////////////////////////////////////////////////////////////////////////////
                    if (!WriteCmdToFtdiPort(InlineSpeedoCommands.ResetModule))
                    {
                        DisconnectFromDevice();
                        // Arguments: suppress status text, close the port if it is open, raise
                        // ConnectionChanged, and run the full reset handshake.
                        SearchAndConnectToDevice(true, true, false, true);
                    }
                    else
                    {
                        string strReset = "";
                        // Short timeout of about 3 s; the banner is read only to empty the receive
                        // queue and is not checked.
                        ReadCharsFromInlineModule(ref strReset, true);
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                    }
                }
            }
            else
            {
                if (NewCount != 0)
                {
                    SearchAndConnectToDevice(true, true, false, true);
                }
            }
        }

        /// <summary>
        /// Raises DeviceIsConnecting and ConnectionChanged only when a module was connected. After
        /// that it always waits 100 ms, purges, drops RTS and DTR, closes the handle and clears the
        /// state flags, so it can be called when not connected and then only the events are left
        /// out.
        /// </summary>
        public void DisconnectFromDevice()
        {
            mConnectedFtdiDeviceLocation = -1;
            mConnectedFtdiSerialNumber = "";

            if ((DeviceIsConnecting != null && mConnectedToDevice))
            {
                DeviceIsConnecting(new InlineSpeedoStatusEventArgs("Disconnecting from inline module"));
            }
            
            if (mConnectedToDevice)
            {
                if (ConnectionChanged != null)
                {
                    ConnectionChanged(new InlineConnectionStatusChangedEventAts(InlineSpeedoConnectedDeviceTypes.NotSetNotConnected));
                }
            }

            // The 100 ms pause comes before the purge on every call, connected or not.
            System.Threading.Thread.Sleep(100);
            mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
            mFtdiPort.ClearRts();
            mFtdiPort.ClearDtr();
            mFtdiPort.CloseDevice();

            // Cleared after the events, so handlers still read ConnectedToDevice as true while the
            // disconnect is being reported.
            mConnectedToDevice = false;

            mFtdiPortIsOpen = false;
            mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.NotSetNotConnected;
        }

        /// <summary>
        /// Simple disconnect from device function that does not raise any events,
        /// the full disconnect function invokes events that can cause a loop
        /// </summary>
        public void QuickDisconnectFromDevice()
        {
            mConnectedFtdiDeviceLocation = -1;
            mConnectedFtdiSerialNumber = "";

            mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
            mFtdiPort.ClearRts();
            mFtdiPort.ClearDtr();
            mFtdiPort.CloseDevice();

            mConnectedToDevice = false;

            mFtdiPortIsOpen = false;
            mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.NotSetNotConnected;
        }

        /// <summary>
        /// Reloads the FT232R list and runs the connect state machine on each device in turn,
        /// stopping at the first that reaches Connected and recording its location and serial
        /// number. The returned code is the one from the last device tried. An empty list skips the
        /// loop and returns NotSet. FullConnect false treats an opened port as connected without
        /// the reset handshake.
        /// </summary>
        public ConnectToDeviceReturnCodes SearchAndConnectToDevice(bool IgnoreStatusUpdates, bool ClosePortIfOpen, bool SilentConnectionChangedEvent, bool FullConnect)
        {
            ConnectToDeviceStates ConnectDoState = ConnectToDeviceStates.Start;
            ConnectToDeviceReturnCodes ConnectionResults = ConnectToDeviceReturnCodes.NotSet;
            InlineSpeedoStatusEventArgs InlineSpeedoStatusEventsArgs = new InlineSpeedoStatusEventArgs("Starting connection process");

            string strRead = "";

            try
            {

                if (DeviceIsConnecting != null && !mConnectedToDevice)
                {
                    DeviceIsConnecting(new InlineSpeedoStatusEventArgs("Connecting to inline module"));
                }

                // Location 0 marks a search in progress, unlike the -1 left by a disconnect; it
                // stays 0 if no device connects.
                mConnectedFtdiDeviceLocation = 0;
                mConnectedFtdiSerialNumber = "";
                mApplicationIsValid = false;

                // The result of LoadDeviceList is not checked; the loop runs over whatever
                // ConnectedDevices holds afterwards.
                mFtdiPort.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_232R);

                //////////////////////////////////////////////////////////////////////
                /// there may be multiple modules connected at any one time, 
                /// cycle through them all until connection is made
                ///////////////////////////////////////////////////////////////////////
                for (int lc = 0; lc < mFtdiPort.ConnectedDevices.Length; lc++)
                {
                    // The state starts again for each device. A device that failed passed through
                    // NotConnected, which called DisconnectFromDevice before the next one is
                    // tried.
                    ConnectDoState = ConnectToDeviceStates.Start;

                    while (!(ConnectDoState == ConnectToDeviceStates.Exit))
                    {
                        HandleDoApplicationEvents();
                        if (!IgnoreStatusUpdates)
                        {
                            // The status event carries the text set by the previous state, because
                            // a state sets StatusText and the report happens at the top of the
                            // next pass; the text is then cleared, so states that set none report
                            // an empty string.
                            HandleDeviceConnectionStatus(InlineSpeedoStatusEventsArgs);
                        }

                        InlineSpeedoStatusEventsArgs.StatusText = "";

                        switch (ConnectDoState)
                        {
                            case ConnectToDeviceStates.Start:
                                ConnectDoState = ConnectToDeviceStates.TestForPortOpen;
                                InlineSpeedoStatusEventsArgs.StatusText = "Testing for connected device";
                                break;
                            case ConnectToDeviceStates.TestForPortOpen:
                                // With ClosePortIfOpen false, a port that is already open goes
                                // straight to the handshake on whatever device is open, which need
                                // not be device lc.
                                if (mFtdiPort.DeviceIsOpen)
                                {
                                    if (ClosePortIfOpen)
                                    {
                                        InlineSpeedoStatusEventsArgs.StatusText = "Port already open, closing port";
                                        ConnectDoState = ConnectToDeviceStates.CloseOpenPort;
                                    }
                                    else
                                    {
                                        ConnectDoState = ConnectToDeviceStates.SendConnectCmd;
                                    }
                                }
                                else
                                {
                                    ConnectDoState = ConnectToDeviceStates.OpenPort;
                                }
                                break;
                            case ConnectToDeviceStates.CloseOpenPort:
                                InlineSpeedoStatusEventsArgs.StatusText = "Closing port";
                                mFtdiPort.CloseDevice();
                                ConnectDoState = ConnectToDeviceStates.OpenPort;
                                break;
                            case ConnectToDeviceStates.OpenPort:
                                InlineSpeedoStatusEventsArgs.StatusText = "Opening port";
                                // OpenPortByLocation disconnects first when mFtdiPortIsOpen is
                                // still set, for example after CloseOpenPort, which closes the
                                // handle without clearing that flag.
                                if (OpenPortByLocation(mFtdiPort.ConnectedDevices[lc].DeviceLocation))
                                {
                                    // After the open, RTS is cleared and DTR is held high for 200
                                    // ms and then dropped, before any command is sent.
                                    mFtdiPort.ClearRts();
                                    mFtdiPort.SetDtr();
                                    Thread.Sleep(200);
                                    mFtdiPort.ClearDtr();
                                    ConnectDoState = ConnectToDeviceStates.SendConnectCmd;
                                }
                                else
                                {
                                    ConnectDoState = ConnectToDeviceStates.OpenPortFailure;
                                }
                                break;
                            case ConnectToDeviceStates.OpenPortFailure:
                                InlineSpeedoStatusEventsArgs.StatusText = "Unable to open port!";
                                ConnectionResults = ConnectToDeviceReturnCodes.CantOpenPort;
                                ConnectDoState = ConnectToDeviceStates.NotConnected;
                                break;
                            case ConnectToDeviceStates.SendConnectCmd:
                                // Without FullConnect, no byte is sent: mConnectedDeviceType keeps
                                // its earlier value and mApplicationIsValid stays false.
                                if (!FullConnect)
                                {
                                    ConnectDoState = ConnectToDeviceStates.Connected;
                                }
                                else
                                {
                                    InlineSpeedoStatusEventsArgs.StatusText = "Port Open, Connecting to device";
                                    if (WriteCmdToFtdiPort(InlineSpeedoCommands.ResetModule))
                                    {
                                        ConnectDoState = ConnectToDeviceStates.ReadConnectCmd;
                                    }
                                    else
                                    {
                                        ConnectDoState = ConnectToDeviceStates.SendConnectCmdFailure;
                                    }

                                }
                                break;
                            case ConnectToDeviceStates.SendConnectCmdFailure:
                                // ConnectDoState is still the failure state here, so the text ends
                                // with its name, SendConnectCmdFailure.
                                InlineSpeedoStatusEventsArgs.StatusText = "Could not connect to device, error - " + ConnectDoState.ToString();
                                ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                                ConnectDoState = ConnectToDeviceStates.NotConnected;
                                break;
                            case ConnectToDeviceStates.ReadConnectCmd:
                                ReadDataReturnCodes RdResults = ReadDataReturnCodes.NotSet;
                                InlineSpeedoStatusEventsArgs.StatusText = "Sending connect command";

                                // Uses the 3 s read, which returns only once more than five bytes
                                // are queued.
                                RdResults = ReadCharsFromInlineModule(ref strRead, true);

                                if (RdResults == ReadDataReturnCodes.Success)
                                {
                                    ConnectDoState = ConnectToDeviceStates.VerifyRxCmd;
                                }
                                else
                                {
                                    ConnectDoState = ConnectToDeviceStates.ReadConnectCmdFailure;
                                }
                                break;
                            case ConnectToDeviceStates.ReadConnectCmdFailure:
                                InlineSpeedoStatusEventsArgs.StatusText = "Could not connect to device, error - " + ConnectDoState.ToString();
                                ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                                ConnectDoState = ConnectToDeviceStates.NotConnected;
                                break;
                            case ConnectToDeviceStates.VerifyRxCmd:
                                // Matching ignores case and tests version 1 first. A reply
                                // containing "version: 1." gives V1, "version 03" or "version 04"
                                // gives V2, and anything else gives Unknown and fails. Example:
                                // "Version 04.2" lowercases to "version 04.2" and gives V2.
                                if (strRead.ToLower().Contains("version: 1."))
                                {
                                    mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.InlineSpeedoV1;
                                }
                                else if (strRead.ToLower().Contains("version 03") || strRead.ToLower().Contains("version 04"))
                                {
                                    mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.InlineSpeedoV2;
                                }
                                else
                                {
                                    mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.Unknown;
                                }

                                if (mConnectedDeviceType == InlineSpeedoConnectedDeviceTypes.Unknown)
                                {
                                    ConnectDoState = ConnectToDeviceStates.VerifyRxCmdFailure;
                                }
                                else
                                {
                                    // Purging after a recognised banner drops any trailing bytes,
                                    // so the ValidateApplication reply is read alone.
                                    mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                                    InlineSpeedoStatusEventsArgs.StatusText = "Connected to device " + mConnectedDeviceType.ToString();
                                    ConnectDoState = ConnectToDeviceStates.SendMsgToStayInCoreForV2;
                                }
                                break;
                            case ConnectToDeviceStates.VerifyRxCmdFailure:
                                ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                                ConnectDoState = ConnectToDeviceStates.NotConnected;
                                break;
                            case ConnectToDeviceStates.SendMsgToStayInCoreForV2:
                                // Only V2 modules are asked to validate their application. OK
                                // connects with ApplicationIsValid true; ERROR still connects,
                                // with it false; any other reply or a failed read or write fails
                                // the connect. V1 modules connect as valid without asking.
                                if (mConnectedDeviceType == InlineSpeedoConnectedDeviceTypes.InlineSpeedoV2)
                                {
                                    if (WriteCmdToFtdiPort(InlineSpeedoCommands.ValidateApplication))
                                    {
                                        ReadDataReturnCodes ApResults = ReadDataReturnCodes.NotSet;

                                        ApResults = ReadCharsFromInlineModule(ref strRead, true);

                                        if (ApResults == ReadDataReturnCodes.Success)
                                        {
                                            // Exact match including the CR LF framing; one extra
                                            // byte in the read sends the reply to the failure
                                            // branch.
                                            if (strRead.ToUpper() == "\r\nOK\r\n")
                                            {
                                                mApplicationIsValid = true;
                                                ConnectDoState = ConnectToDeviceStates.Connected;
                                            }
                                            else
                                            {
                                                if (strRead.ToUpper() == "\r\nERROR\r\n")
                                                {
                                                    ConnectDoState = ConnectToDeviceStates.Connected;
                                                    mApplicationIsValid = false;
                                                }
                                                else
                                                {
                                                    ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                                                    ConnectDoState = ConnectToDeviceStates.NotConnected;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                                            ConnectDoState = ConnectToDeviceStates.NotConnected;
                                        }
                                    }
                                    else
                                    {
                                        ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                                    }
                                }
                                else
                                {
                                    mApplicationIsValid = true;
                                    ConnectDoState = ConnectToDeviceStates.Connected;
                                }
                                break;
                            case ConnectToDeviceStates.Error:
                                break;
                            case ConnectToDeviceStates.NotConnected:
                                // DisconnectFromDevice raises events only if a module was
                                // connected; it also resets the device type, which this state then
                                // sets again.
                                DisconnectFromDevice();
                                mConnectedToDevice = false;
                                mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.NotSetNotConnected;
                                ConnectDoState = ConnectToDeviceStates.Exit;
                                break;
                            case ConnectToDeviceStates.Connected:
                                ConnectionResults = ConnectToDeviceReturnCodes.Connected;
                                if (!mConnectedToDevice)
                                {
                                    mConnectedToDevice = true;
                                }
                                ConnectDoState = ConnectToDeviceStates.Exit;
                                break;
                            case ConnectToDeviceStates.Exit:
                                break;
                        }
                    }

                    // After each device, a success records where it connected and raises
                    // ConnectionChanged unless silent. Because that event is raised here and not
                    // inside the state machine, it fires even when the module was already
                    // connected before the call.
                    if (mConnectedToDevice)
                    {
                        mConnectedFtdiDeviceLocation = mFtdiPort.ConnectedDevices[lc].DeviceLocation;
                        mConnectedFtdiSerialNumber = mFtdiPort.ConnectedDevices[lc].DeviceSerialNumber;

                        if (!SilentConnectionChangedEvent)
                        {
                            if (ConnectionChanged != null)
                            {
                                ConnectionChanged(new InlineConnectionStatusChangedEventAts(mConnectedDeviceType));
                            }
                        }
                        // Leaves the device loop, so devices later in the list are never tried
                        // once one connects.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is kept only in this local; the caller sees only
                // CantConnectToDevice, after a disconnect that raises no events.
                string msg = ex.Message;
                QuickDisconnectFromDevice();
                ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
            }
            return ConnectionResults;
        }
        
        /// <summary>
        /// Runs the same state machine for one given USB location, always with the full reset
        /// handshake. It has no ValidateApplication step and no exception handling, so wrapper
        /// exceptions reach the caller and ApplicationIsValid and the ConnectedFTDI fields stay as
        /// they were.
        /// </summary>
        public ConnectToDeviceReturnCodes ConnectToDeviceByLocation(bool IgnoreStatusUpdates, bool ClosePortIfOpen,
            bool SilentConnectionChangedEvent, long DeviceLocation)
        {
            ConnectToDeviceStates ConnectDoState = ConnectToDeviceStates.Start;
            ConnectToDeviceReturnCodes ConnectionResults = ConnectToDeviceReturnCodes.NotSet;
            InlineSpeedoStatusEventArgs InlineSpeedoStatusEventsArgs = new InlineSpeedoStatusEventArgs("Starting connection process");
            
            string strRead = "";
            if (DeviceIsConnecting != null && !mConnectedToDevice)
            {
                DeviceIsConnecting(new InlineSpeedoStatusEventArgs("Connecting to inline module"));
            }
            
            while (!(ConnectDoState == ConnectToDeviceStates.Exit))
            {
                HandleDoApplicationEvents();
                if (!IgnoreStatusUpdates)
                {
                    HandleDeviceConnectionStatus(InlineSpeedoStatusEventsArgs);
                }

                InlineSpeedoStatusEventsArgs.StatusText = "";

                switch (ConnectDoState)
                {
                    case ConnectToDeviceStates.Start:
                        ConnectDoState = ConnectToDeviceStates.TestForPortOpen;
                        InlineSpeedoStatusEventsArgs.StatusText = "Testing for connected device";
                        break;
                    case ConnectToDeviceStates.TestForPortOpen:
                        if (mFtdiPort.DeviceIsOpen)
                        {
                            if (ClosePortIfOpen)
                            {
                                InlineSpeedoStatusEventsArgs.StatusText = "Port already open, closing port";
                                ConnectDoState = ConnectToDeviceStates.CloseOpenPort;
                            }
                            else
                            {
                                ConnectDoState = ConnectToDeviceStates.SendConnectCmd;
                            }
                        }
                        else
                        {
                            ConnectDoState = ConnectToDeviceStates.OpenPort;
                        }
                        break;
                    case ConnectToDeviceStates.CloseOpenPort:
                        InlineSpeedoStatusEventsArgs.StatusText = "Closing port";
                        mFtdiPort.CloseDevice();
                        ConnectDoState = ConnectToDeviceStates.OpenPort;
                        break;
                    case ConnectToDeviceStates.OpenPort:
                        InlineSpeedoStatusEventsArgs.StatusText = "Opening port";
                        if (OpenPortByLocation(DeviceLocation))
                        {
                            mFtdiPort.ClearRts();
                            mFtdiPort.SetDtr();
                            Thread.Sleep(200);
                            mFtdiPort.ClearDtr();
                            ConnectDoState = ConnectToDeviceStates.SendConnectCmd;
                        }
                        else
                        {
                            ConnectDoState = ConnectToDeviceStates.OpenPortFailure;
                        }
                        break;
                    case ConnectToDeviceStates.OpenPortFailure:
                        InlineSpeedoStatusEventsArgs.StatusText = "Unable to open port!";
                        ConnectionResults = ConnectToDeviceReturnCodes.CantOpenPort;
                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.SendConnectCmd:
                        InlineSpeedoStatusEventsArgs.StatusText = "Port Open, Connecting to device";
                        if (WriteCmdToFtdiPort(InlineSpeedoCommands.ResetModule))
                        {
                            ConnectDoState = ConnectToDeviceStates.ReadConnectCmd;
                        }
                        else
                        {
                            ConnectDoState = ConnectToDeviceStates.SendConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.SendConnectCmdFailure:
                        InlineSpeedoStatusEventsArgs.StatusText = "Could not connect to device, error - " + ConnectDoState.ToString();
                        ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmd:
                        InlineSpeedoStatusEventsArgs.StatusText = "Reading connection status from module";
                        ReadDataReturnCodes RdResults = ReadDataReturnCodes.NotSet;

                        RdResults = ReadCharsFromInlineModule(ref strRead, true);

                        if (RdResults == ReadDataReturnCodes.Success)
                        {
                            ConnectDoState = ConnectToDeviceStates.VerifyRxCmd;
                        }
                        else
                        {
                            ConnectDoState = ConnectToDeviceStates.ReadConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.ReadConnectCmdFailure:
                        InlineSpeedoStatusEventsArgs.StatusText = "Could not connect to device, error - " + ConnectDoState.ToString();
                        ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.VerifyRxCmd:
                        if (strRead.ToLower().Contains("version: 1."))
                        {
                            mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.InlineSpeedoV1;
                        }
                        else if (strRead.ToLower().Contains("version 03") || strRead.ToLower().Contains("version 04"))
                        {
                            mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.InlineSpeedoV2;
                        }
                        else
                        {
                            mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.Unknown;
                        }

                        if (mConnectedDeviceType == InlineSpeedoConnectedDeviceTypes.Unknown)
                        {
                            ConnectDoState = ConnectToDeviceStates.VerifyRxCmdFailure;
                        }
                        else
                        {
                            mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                            InlineSpeedoStatusEventsArgs.StatusText = "Connected to device " + mConnectedDeviceType.ToString();
                            ConnectDoState = ConnectToDeviceStates.Connected;
                        }
                        break;
                    case ConnectToDeviceStates.VerifyRxCmdFailure:
                        ConnectionResults = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.Error:
                        break;
                    case ConnectToDeviceStates.NotConnected:
                        DisconnectFromDevice();
                        mConnectedToDevice = false;
                        ConnectDoState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Connected:
                        // ConnectionChanged fires only on a change from not connected to connected
                        // and when not silent. mConnectedToDevice is set after the check so that
                        // the check sees the old value.
                        if (!mConnectedToDevice && !SilentConnectionChangedEvent)
                        {
                            if (ConnectionChanged != null)
                            {
                                ConnectionChanged(new InlineConnectionStatusChangedEventAts(mConnectedDeviceType));
                            }
                        }
                        ConnectionResults = ConnectToDeviceReturnCodes.Connected;
                        mConnectedToDevice = true;
                        ConnectDoState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Exit:
                        break;

                }
            }
            return ConnectionResults;
            
        }

        /// <summary>
        /// Does the same as ConnectToDeviceByLocation but opens by FTDI serial number through
        /// OpenPortBySerialNumber, which is asked to disconnect first when a port is open.
        /// </summary>
        public ConnectToDeviceReturnCodes
        ConnectToDeviceByFtdiSerailNumber(bool IgnoreStatusUpdates, bool ClosePortIfOpen,
            bool SilentConnectionChangedEvent, string FtdiSerialnumber )
        {
            ConnectToDeviceStates ConnectDoState
            = ConnectToDeviceStates.Start;
            ConnectToDeviceReturnCodes ConnectionResults
            = ConnectToDeviceReturnCodes.NotSet;
            InlineSpeedoStatusEventArgs InlineSpeedoStatusEventsArgs
            = new InlineSpeedoStatusEventArgs("Starting connection process");

            string strRead = "";
            if (DeviceIsConnecting != null)
            {
                if (mConnectedToDevice == false)
                    DeviceIsConnecting(new InlineSpeedoStatusEventArgs("Connecting to inline module"));
            }
            while (!(ConnectDoState == ConnectToDeviceStates.Exit))
            {
                HandleDoApplicationEvents();
                if (!IgnoreStatusUpdates)
                {
                    HandleDeviceConnectionStatus(InlineSpeedoStatusEventsArgs);
                }

                InlineSpeedoStatusEventsArgs.StatusText = "";

                switch (ConnectDoState)
                {
                    case ConnectToDeviceStates.Start:
                        ConnectDoState = ConnectToDeviceStates.TestForPortOpen;
                        InlineSpeedoStatusEventsArgs.StatusText
                        = "Testing for connected device";
                        break;
                    case ConnectToDeviceStates.TestForPortOpen:
                        if (mFtdiPort.DeviceIsOpen)
                        {
                            if (ClosePortIfOpen)
                            {
                                InlineSpeedoStatusEventsArgs.StatusText
                                = "Port already open, closing port";
                                ConnectDoState
                                = ConnectToDeviceStates.CloseOpenPort;
                            }
                            else
                            {
                                ConnectDoState
                                = ConnectToDeviceStates.SendConnectCmd;
                            }
                        }
                        else
                        {
                            ConnectDoState
                            = ConnectToDeviceStates.OpenPort;
                        }
                        break;
                    case ConnectToDeviceStates.CloseOpenPort:
                        InlineSpeedoStatusEventsArgs.StatusText
                        = "Closing port";
                        mFtdiPort.CloseDevice();
                        ConnectDoState = ConnectToDeviceStates.OpenPort;
                        break;
                    case ConnectToDeviceStates.OpenPort:
                        InlineSpeedoStatusEventsArgs.StatusText
                        = "Opening port";
                        if (OpenPortBySerialNumber(true, FtdiSerialnumber))
                        {
                            mFtdiPort.ClearRts();
                            mFtdiPort.SetDtr();
                            Thread.Sleep(200);
                            mFtdiPort.ClearDtr();
                            ConnectDoState
                            = ConnectToDeviceStates.SendConnectCmd;
                        }
                        else
                        {
                            ConnectDoState
                            = ConnectToDeviceStates.OpenPortFailure;
                        }
                        break;
                    case ConnectToDeviceStates.OpenPortFailure:
                        InlineSpeedoStatusEventsArgs.StatusText
                        = "Unable to open port!";
                        ConnectionResults
                        = ConnectToDeviceReturnCodes.CantOpenPort;
                        ConnectDoState
                        = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.SendConnectCmd:
                        InlineSpeedoStatusEventsArgs.StatusText
                        = "Port Open, Connecting to device";
                        if (WriteCmdToFtdiPort(InlineSpeedoCommands.ResetModule))
                        {
                            ConnectDoState = ConnectToDeviceStates.ReadConnectCmd;
                        }
                        else
                        {
                            ConnectDoState = ConnectToDeviceStates.SendConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.SendConnectCmdFailure:
                        InlineSpeedoStatusEventsArgs.StatusText
                        = "Could not connect to device, error - " + ConnectDoState.ToString();
                        ConnectionResults
                        = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        ConnectDoState
                        = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmd:
                        InlineSpeedoStatusEventsArgs.StatusText
                        = "Reading connection status from module";
                        ReadDataReturnCodes RdResults
                        = ReadDataReturnCodes.NotSet;

                        RdResults
                        = ReadCharsFromInlineModule(ref strRead, true);

                        if (RdResults == ReadDataReturnCodes.Success)
                        {
                            ConnectDoState = ConnectToDeviceStates.VerifyRxCmd;
                        }
                        else
                        {
                            ConnectDoState
                            = ConnectToDeviceStates.ReadConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.ReadConnectCmdFailure:
                        InlineSpeedoStatusEventsArgs.StatusText
                        = "Could not connect to device, error - " + ConnectDoState.ToString();
                        ConnectionResults
                        = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        ConnectDoState
                        = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.VerifyRxCmd:
                        if (strRead.ToLower().Contains("version: 1."))
                        {
                            mConnectedDeviceType
                            = InlineSpeedoConnectedDeviceTypes.InlineSpeedoV1;
                        }
                        else if
                        (strRead.ToLower().Contains("version 03")
                        || strRead.ToLower().Contains("version 04"))
                        {
                            mConnectedDeviceType
                            = InlineSpeedoConnectedDeviceTypes.InlineSpeedoV2;
                        }
                        else
                        {
                            mConnectedDeviceType
                            = InlineSpeedoConnectedDeviceTypes.Unknown;
                        }

                        if (mConnectedDeviceType == InlineSpeedoConnectedDeviceTypes.Unknown)
                        {
                            ConnectDoState = ConnectToDeviceStates.VerifyRxCmdFailure;
                        }
                        else
                        {
                            mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                            InlineSpeedoStatusEventsArgs.StatusText
                            = "Connected to device " + mConnectedDeviceType.ToString();
                            ConnectDoState = ConnectToDeviceStates.Connected;
                        }
                        break;
                    case ConnectToDeviceStates.VerifyRxCmdFailure:
                        ConnectionResults
                        = ConnectToDeviceReturnCodes.CantConnectToDevice;
                        ConnectDoState
                        = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.Error:
                        break;
                    case ConnectToDeviceStates.NotConnected:
                        DisconnectFromDevice();
                        mConnectedToDevice = false;
                        ConnectDoState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Connected:
                        if (!mConnectedToDevice && !SilentConnectionChangedEvent)
                        {
                            if (ConnectionChanged != null)
                            {
                                ConnectionChanged(new InlineConnectionStatusChangedEventAts(mConnectedDeviceType));
                            }
                        }
                        ConnectionResults
                        = ConnectToDeviceReturnCodes.Connected;
                        mConnectedToDevice = true;
                        ConnectDoState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Exit:
                        break;

                }
            }
            return ConnectionResults;
        }

        /// <summary>
        /// Checks whether a module answers on the given FTDI serial number and then always closes
        /// the port. It opens without disconnecting first, uses a 5 ms DTR pulse with an extra
        /// purge, and reads the banner with the 100 ms variant. On success it disconnects through
        /// DisconnectFromDevice, raising the disconnect events; on failure it closes quietly. It
        /// returns whether a known version string came back.
        /// </summary>
        public bool TestForConnectedInline(string FtdiSerialNumber, ref SerializationInfo PartNumberInfOut)
        {
            bool TestPassed = false;

            ConnectToDeviceStates ConnectDoState = ConnectToDeviceStates.Start;

            string strRead = "";

            while (!(ConnectDoState == ConnectToDeviceStates.Exit))
            {
                HandleDoApplicationEvents();

                switch (ConnectDoState)
                {
                    case ConnectToDeviceStates.Start:
                        ConnectDoState = ConnectToDeviceStates.OpenPort;
                        break;
                    case ConnectToDeviceStates.OpenPort:

                        if (OpenPortBySerialNumber(false, FtdiSerialNumber))
                        {
                            mFtdiPort.ClearRts();
                            mFtdiPort.SetDtr();

                            // Here DTR is held only 5 ms, against 200 ms in the connect methods,
                            // and the buffers are purged right after.
                            Thread.Sleep(5);

                            mFtdiPort.ClearDtr();
                            mFtdiPort.ClearRts();

                            mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);

                            ConnectDoState = ConnectToDeviceStates.SendConnectCmd;
                        }
                        else
                        {
                            ConnectDoState = ConnectToDeviceStates.OpenPortFailure;
                        }
                        break;
                    case ConnectToDeviceStates.OpenPortFailure:
                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.SendConnectCmd:
                        if (WriteCmdToFtdiPort(InlineSpeedoCommands.ResetModule))
                        {
                            ConnectDoState = ConnectToDeviceStates.ReadConnectCmd;
                        }
                        else
                        {
                            ConnectDoState = ConnectToDeviceStates.SendConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.SendConnectCmdFailure:
                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.ReadConnectCmd:
                        ReadDataReturnCodes RdResults = ReadDataReturnCodes.NotSet;
                        // 100 ms gives a limit of 100 / 100 = 1 tick, so polling stops once the
                        // count reaches 2, about 200 ms, and more than three bytes must be queued
                        // by then.
                        RdResults = ReadCharsFromInlineModule(ref strRead, 100);

                        if (RdResults == ReadDataReturnCodes.Success)
                        {
                            ConnectDoState = ConnectToDeviceStates.VerifyRxCmd;
                        }
                        else
                        {
                            ConnectDoState = ConnectToDeviceStates.ReadConnectCmdFailure;
                        }
                        break;
                    case ConnectToDeviceStates.ReadConnectCmdFailure:
                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.VerifyRxCmd:
                        if (strRead.ToLower().Contains("version: 1."))
                        {
                            mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.InlineSpeedoV1;
                        }
                        else if (strRead.ToLower().Contains("version 03") || strRead.ToLower().Contains("version 04"))
                        {
                            mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.InlineSpeedoV2;
                        }
                        else
                        {
                            mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.Unknown;
                        }

                        if (mConnectedDeviceType == InlineSpeedoConnectedDeviceTypes.Unknown)
                        {
                            ConnectDoState = ConnectToDeviceStates.VerifyRxCmdFailure;
                        }
                        else
                        {
                            mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                            ConnectDoState = ConnectToDeviceStates.GetPartInfo;
                        }
                        break;
                    case ConnectToDeviceStates.VerifyRxCmdFailure:
                        ConnectDoState = ConnectToDeviceStates.NotConnected;
                        break;
                    case ConnectToDeviceStates.GetPartInfo:
                        mConnectedToDevice = true;
                        ConnectDoState = ConnectToDeviceStates.Connected;
                        break;
                    case ConnectToDeviceStates.NotConnected:
                        // This failure path closes the handle directly instead of calling
                        // DisconnectFromDevice, so no events are raised.
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                        mFtdiPort.CloseDevice();
                        mConnectedToDevice = false;
                        mFtdiPortIsOpen = false;
                        TestPassed = false;
                        ConnectDoState = ConnectToDeviceStates.Exit;
                        break;
                    case ConnectToDeviceStates.Connected:
                        // Set true just before DisconnectFromDevice, so that call raises
                        // DeviceIsConnecting and ConnectionChanged with NotSetNotConnected, and
                        // then clears the flag again.
                        mConnectedToDevice = true;

                        DisconnectFromDevice();
                        TestPassed = true;
                        ConnectDoState = ConnectToDeviceStates.Exit;

                        break;
                    case ConnectToDeviceStates.Exit:
                        break;
                }
            }
            return TestPassed;
        }


        
        private bool WriteCmdToFtdiPort(InlineSpeedoCommands Command)
        {            
            // The command's enum value is cast to a char and sent as one character. Success means
            // the wrapper reported exactly 1 written.
            if (mFtdiPort.Write((char)Command) == 1)
                return true;
            else
                return false;
        }

        private bool WriteBufferToFtdiPort(ref byte[] Buffer)
        {
            uint BytesWritten = 0;

            // A short write returns false; nothing is retried or resent.
            BytesWritten = mFtdiPort.Write(ref Buffer);
            if (BytesWritten == Buffer.Length)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Waits until more than five bytes are queued, reads exactly the queued count in one call,
        /// and builds a string with one char per byte value. The timeout is 15 s, or 3 s with
        /// UseShortTimeout. Only bytes already queued at that moment are returned; later bytes stay
        /// in the driver queue for the next read. On timeout StringOut is empty.
        /// </summary>
        private ReadDataReturnCodes ReadCharsFromInlineModule(ref string StringOut, bool UseShortTimeout)
        {
            ReadDataReturnCodes ReturnCode = ReadDataReturnCodes.NotSet;
            string Buff = "";
            uint RxQueue = 0;
            byte[] chars = new byte[] { };

            int TimeOutInMilliSecs = 15000;
            int TmInternalInMilliSecs = 100;

            if (UseShortTimeout)
            {
                TimeOutInMilliSecs = 3000;
            }

            // Trace for the short timeout: 3000 / 100 = 30, and the loop runs while mTimerTicks is
            // at most 30, so it gives up after about 3.1 s.
            int TimeOut = TimeOutInMilliSecs / TmInternalInMilliSecs;
            StartMilliSecTimer(TmInternalInMilliSecs);
            bool CharsRxd = false;

            while (!(TimeOut < mTimerTicks))
            {
                if (mFtdiPort.GetQueueStatus(ref RxQueue) == 0)
                {
                    // Replies of five bytes or fewer never satisfy this and end as TimedOut; the
                    // six-byte CR LF OK CR LF reply passes.
                    if (RxQueue > 5)
                    {
                        chars = new byte[(int)RxQueue];
                        // If the read returns fewer bytes than were queued, the timer keeps
                        // running and the loop polls again.
                        if (mFtdiPort.Read(ref chars, RxQueue) == RxQueue)
                        {
                            StopMilliSecTimer();

                            Buff = "";
                            for (int i = 0; i < (int)RxQueue; i++)
                            {
                                // Casting each byte to char maps values 0 to 255 to the same code
                                // points, with no text decoding.
                                Buff += ((char)chars[i]).ToString();
                            }
                            CharsRxd = true;
                            break;
                        }
                    }
                }
                
                HandleDoApplicationEvents();
                Thread.Sleep(50);
            }
            if (CharsRxd)
            {
                StringOut = Buff;
                ReturnCode = ReadDataReturnCodes.Success;
            }
            else
            {
                StringOut = "";
                ReturnCode = ReadDataReturnCodes.TimedOut;
            }
            return ReturnCode;

        }
        
        /// <summary>
        /// Works like the bool overload, but with the caller's timeout in milliseconds and a
        /// threshold of more than three queued bytes. Example: 5000 ms gives a limit of 50 ticks,
        /// about 5.1 s.
        /// </summary>
        private ReadDataReturnCodes ReadCharsFromInlineModule(ref string StringOut, int TimeOutInMilliSecs)
        {
            ReadDataReturnCodes ReturnCode = ReadDataReturnCodes.NotSet;
            string Buff = "";
            uint RxQueue = 0;
            byte[] chars = new byte[] { };

            int TmInternalInMilliSecs = 100;            

            int TimeOut = TimeOutInMilliSecs / TmInternalInMilliSecs;
            StartMilliSecTimer(TmInternalInMilliSecs);
            bool CharsRxd = false;

            while (!(TimeOut < mTimerTicks))
            {
                if (mFtdiPort.GetQueueStatus(ref RxQueue) == 0)
                {
                    if (RxQueue > 3)
                    {
                        chars = new byte[(int)RxQueue];
                        if (mFtdiPort.Read(ref chars,RxQueue) == RxQueue)
                        {
                            StopMilliSecTimer();

                            Buff = "";
                            for (int i = 0; i < (int)RxQueue; i++)
                            {
                                Buff += ((char)chars[i]).ToString();
                            }
                            CharsRxd = true;
                            break;
                        }
                    }
                }

                HandleDoApplicationEvents();
                Thread.Sleep(50);
            }
            if (CharsRxd)
            {
                StringOut = Buff;
                ReturnCode = ReadDataReturnCodes.Success;
            }
            else
            {
                StringOut = "";
                ReturnCode = ReadDataReturnCodes.TimedOut;
            }
            return ReturnCode;

        }

        /// <summary>
        /// Reads a single character within the timeout and succeeds only if it is the expected
        /// command. A different first character fails at once and is not skipped, unlike
        /// ReadCommandFromFtdiPort.
        /// </summary>
        private bool ReadCmdFromFtdiPort(InlineSpeedoCommands Command, int TimeOutInMilliSecs)
        {
            bool FoundCmd = false;
            char RxCommand = '^';

            if (ReadCharFromFtdiPort(ref RxCommand, TimeOutInMilliSecs) == ReadDataReturnCodes.Success)
            {                
                if (RxCommand == (ushort)Command)
                {
                    FoundCmd = true;
                }
                else
                {
                    FoundCmd = false;
                }
            }
            else
            {
                FoundCmd = false;
            }
            return FoundCmd;            
        }

        /// <summary>
        /// Reads one character at a time, every 5 ms, throwing away everything until the command
        /// character appears or time runs out.
        /// </summary>
        private bool ReadCommandFromFtdiPort(InlineSpeedoCommands Command, int TimeOutInMilliSecs)
        {
            char RxCommand = '^';

            int TimeOutMs = TimeOutInMilliSecs;
            int TmInternalInMilliSecs = 100;
            int TimeOut = TimeOutMs / TmInternalInMilliSecs;

            StartMilliSecTimer(TmInternalInMilliSecs);
            bool CommandFound = false;

            while (!(TimeOut < mTimerTicks))
            {
                if (mFtdiPort.ReadChar(ref RxCommand) == 1)
                {
                    if (RxCommand == (ushort)Command)
                    {
                        StopMilliSecTimer();
                        CommandFound = true;
                        break;
                    }
                }

                HandleDoApplicationEvents();
                Thread.Sleep(5);
            }

            return CommandFound;
        }

        /// <summary>
        /// Needs the first character read to be the command character, then collects characters
        /// until that character arrives again. The result drops the last two characters collected.
        /// Example: with C as the command character, the input C a b CR LF C collects a, b, CR, LF
        /// and returns "ab". Each character may wait up to 15 s, and the payload must hold at least
        /// two characters, because the array size is Count - 2.
        /// </summary>
        private ReadDataReturnCodes ReadCharDataDelimitedByCmd(InlineSpeedoCommands Command, ref char[] CharsOut)
        {
            ArrayList DataArr = new ArrayList();
            bool ErrorFound = false;
            char RxData = '^';
            char[] Chars;
            
            ReadDataReturnCodes retCode = ReadDataReturnCodes.NotSet;

            retCode = ReadCharFromFtdiPort(ref RxData);
            if (retCode == ReadDataReturnCodes.Success)
            {
                if (RxData == (ushort)Command)
                {
                    RxData = '^';

                    while (!(RxData == (ushort)Command))
                    {
                        retCode = ReadCharFromFtdiPort(ref RxData);
                        if (retCode == ReadDataReturnCodes.Success)
                        {
                            if (!(RxData == (ushort)Command))
                            {
                                DataArr.Add(RxData);
                            }
                        }
                        else
                        {
                            ErrorFound = true;
                            break;
                        }

                        HandleDoApplicationEvents();
                    }
                }
                else
                {
                    ErrorFound = true;
                }
            }
            else
            {
                ErrorFound = true;
            }
            
            if (!ErrorFound)
            {
                // Sized two short of the collected count, so the final two characters before the
                // closing delimiter are left out.
                Chars = new char[DataArr.Count - 2];

                for (int i = 0; i < DataArr.Count-2; i++)
                {
                    Chars[i] = (char)DataArr[i];
                }

                CharsOut = Chars;
                retCode = ReadDataReturnCodes.Success;
            }
            return retCode;
        }

        /// <summary>
        /// Fixed 15 s wait: 15000 / 100 gives a limit of 150 ticks, polled every 5 ms.
        /// </summary>
        private ReadDataReturnCodes ReadCharFromFtdiPort(ref char CharOut)
        {
            ReadDataReturnCodes ReturnCode = ReadDataReturnCodes.NotSet;

            char RcCmd = '^';
            int TimeOutMs = 15000;

            int TmInternalInMilliSecs = 100;
            int TimeOut = TimeOutMs / TmInternalInMilliSecs;
            
            StartMilliSecTimer(TmInternalInMilliSecs);

            bool CharFound = false;

            while (!(TimeOut < mTimerTicks))
            {
                if (mFtdiPort.ReadChar(ref RcCmd) == 1)
                {
                    CharOut = RcCmd;
                    StopMilliSecTimer();
                    CharFound = true;
                    break;
                }

                HandleDoApplicationEvents();
                Thread.Sleep(5);
            }

            if (CharFound)
            {
                ReturnCode = ReadDataReturnCodes.Success;
            }
            else
            {
                ReturnCode = ReadDataReturnCodes.TimedOut;
            }
            return ReturnCode;
        }
        
        /// <summary>
        /// Same as the overload above, with the caller's timeout; 3000 ms gives a 30-tick limit.
        /// </summary>
        private ReadDataReturnCodes ReadCharFromFtdiPort(ref char CharOut, int TimeOutInMilliSecs)
        {
            ReadDataReturnCodes ReturnCode = ReadDataReturnCodes.NotSet;

            char RcCmd = '^';
            int TimeOutMs = TimeOutInMilliSecs;

            int TmInternalInMilliSecs = 100;
            int TimeOut = TimeOutMs / TmInternalInMilliSecs;

            StartMilliSecTimer(TmInternalInMilliSecs);

            bool CharFound = false;

            while (!(TimeOut < mTimerTicks))
            {
                if (mFtdiPort.ReadChar(ref RcCmd) == 1)
                {
                    CharOut = RcCmd;
                    StopMilliSecTimer();
                    CharFound = true;
                    break;
                }

                HandleDoApplicationEvents();
                Thread.Sleep(5);
            }

            if (CharFound)
            {
                ReturnCode = ReadDataReturnCodes.Success;
            }
            else
            {
                ReturnCode = ReadDataReturnCodes.TimedOut;
            }
            return ReturnCode;
        }

        /// <summary>
        /// Sends RunInternalTest and reads the reply within 5 s. A reply containing "fail", in any
        /// case, is checked for the digits 1, 2 and 3 in that order; one containing "pass" is
        /// Success, and anything else is Fail. Example: "FAIL 2" gives Fail2, while "fail 12" gives
        /// Fail1 because 1 is tested first. The optional disconnect runs whatever the result, even
        /// when not connected.
        /// </summary>
        public TestModeReturnCodes RunInternalTest(bool IgnoreStatusUpdates, bool DisconnectFromModuleAfterRead)
        {
            TestModeReturnCodes ReturnCode = TestModeReturnCodes.NotSet;
            string ReadStr = "";

            if (mConnectedToDevice)
            {
                if (WriteCmdToFtdiPort(InlineSpeedoCommands.RunInternalTest))
                {
                    ReadDataReturnCodes RdResultCode = ReadCharsFromInlineModule(ref ReadStr, 5000);
                    if (RdResultCode == ReadDataReturnCodes.Success)
                    {
                        if (ReadStr != null)
                        {
                            // "fail" is tested before "pass", so a reply containing both counts as
                            // a failure.
                            if (ReadStr.ToLower().Contains("fail"))
                            {
                                if (ReadStr.Contains("1"))
                                {
                                    ReturnCode = TestModeReturnCodes.Fail1;
                                }
                                else if (ReadStr.Contains("2"))
                                {
                                    ReturnCode = TestModeReturnCodes.Fail2;
                                }
                                else if (ReadStr.Contains("3"))
                                {
                                    ReturnCode = TestModeReturnCodes.Fail3;
                                }
                                else
                                {
                                    ReturnCode = TestModeReturnCodes.Fail;
                                }
                            }
                            else if (ReadStr.ToLower().Contains("pass"))
                            {
                                ReturnCode = TestModeReturnCodes.Success;
                            }
                            else
                            {
                                ReturnCode = TestModeReturnCodes.Fail;
                            }
                        }
                    }
                    else
                    {
                        ReturnCode = TestModeReturnCodes.ErrorReadingData;
                    }
                }
                else
                {
                    ReturnCode = TestModeReturnCodes.ErrorSendingTestCmd;
                }
            }
            else
            {
                ReturnCode = TestModeReturnCodes.NotConnectedToModule;
            }
            if (DisconnectFromModuleAfterRead)
            {
                DisconnectFromDevice();
            }
            return ReturnCode;

        }

        /// <summary>
        /// Sends ReadVersionInfo and expects exactly VersionInfo.SizeOf bytes within 3 s. It
        /// decodes them in place and splits them into the software and hardware version arrays. On
        /// any failure the output is null, and the optional disconnect runs in every case before
        /// the output is set.
        /// </summary>
        public ReadVersionInfoReturnCodes 
        GetVersionInfoFromDevice(ref VersionInfo VersionInfoOut, bool IgnoreStatusUpdates, bool DisconnectFromModuleAfterRead)
        {
            VersionInfo VerInfo = new VersionInfo();
            ReadVersionInfoReturnCodes ReturnCode = ReadVersionInfoReturnCodes.NotSet;
            byte[] RawData = new byte[] { };

            if (mConnectedToDevice)
            {
                ReadDataReturnCodes RdResultCode = ReadDataFromDevice(ref RawData, VersionInfo.SizeOf, InlineSpeedoCommands.ReadVersionInfo, 3000);

                if (RdResultCode == ReadDataReturnCodes.Success)
                {
                    // EncodeDecodeData works on RawData in place, so the decoded bytes replace the
                    // received ones.
                    bool EncodeResult = InlineSpeedometer.EncodeDecodeData(ref RawData, EncDecMode.Decode);

                    if (EncodeResult)
                    {
                        if (CreateVersionInfoFromRawData(ref RawData, ref VerInfo))
                        {
                            ReturnCode = ReadVersionInfoReturnCodes.Success;

                        }
                        else
                        {
                            ReturnCode = ReadVersionInfoReturnCodes.ErrorConvertingToStruct;
                            VerInfo = null;
                        }
                    }
                    else
                    {
                        ReturnCode = ReadVersionInfoReturnCodes.ErrorDecoding;
                        VerInfo = null;
                    }
                }
                else
                {
                    ReturnCode = ReadVersionInfoReturnCodes.ErrorReadingData;
                    VerInfo = null;
                }

            }
            else
            {
                VerInfo = null;
                ReturnCode = ReadVersionInfoReturnCodes.NotConnectedToModule;
            }
            if (DisconnectFromModuleAfterRead)
            {
                DisconnectFromDevice();
            }
            VersionInfoOut = VerInfo;
            return ReturnCode;

        }

        /// <summary>
        /// Works like GetVersionInfoFromDevice but reads SerializationInfo.SizeOf bytes for
        /// ReadPartInfo. The part-info magic number is stored but not compared with anything here.
        /// </summary>
        public ReadPartInfoReturnCodes 
        GetPartInfoFromDevice(ref SerializationInfo PartInfoOut, bool IgnoreStatusUpdates, bool DisconnectFromModuleAfterRead)
        {
            SerializationInfo InfPartInfo = new SerializationInfo();
            byte[] RawData = new byte[] { };
            ReadDataReturnCodes RdDataRetCode = ReadDataReturnCodes.NotSet;
            ReadPartInfoReturnCodes retCode = ReadPartInfoReturnCodes.NotSet;
            
            if (mConnectedToDevice)
            {
                RdDataRetCode = ReadDataFromDevice(ref RawData, SerializationInfo.SizeOf, InlineSpeedoCommands.ReadPartInfo, 3000);
                
                if (RdDataRetCode == ReadDataReturnCodes.Success)
                {
                    if (InlineSpeedometer.EncodeDecodeData(ref RawData, EncDecMode.Decode))
                    {
                        if (CreatePartInfoFromRawData(ref RawData, ref InfPartInfo))
                        {
                            retCode = ReadPartInfoReturnCodes.Success;
                        }
                        else
                        {
                            retCode = ReadPartInfoReturnCodes.ErrorConvertingToStruct; 
                            InfPartInfo = null;
                        }
                    }
                    else
                    {
                        retCode = ReadPartInfoReturnCodes.ErrorDecoding; 
                        InfPartInfo = null;
                    }
                }
                else
                {
                    retCode = ReadPartInfoReturnCodes.ErrorReadingData; 
                    InfPartInfo = null;
                }
            }
            else
            {
                InfPartInfo = null;
                retCode = ReadPartInfoReturnCodes.NotConnectedToModule;
            }
            if (DisconnectFromModuleAfterRead)
            {
                DisconnectFromDevice();
            }
            PartInfoOut = InfPartInfo;
            return retCode;
        }

        /// <summary>
        /// Reads, decodes and checksum-verifies the master-parameter block, converts it to a
        /// structure, and accepts it only if its magic number matches the fixed constant. Any
        /// failure gives null with its own return code. The output is assigned before the optional
        /// disconnect.
        /// </summary>
        public ReadMasterParmReturnCodes 
        GetMasterParmFromDevice(ref MasterParm MasterParmOut, bool IgnoreStatusUpdates, bool DisconnectFromModuleAfterRead)
        {
            MasterParm retMasterParm = new MasterParm();
            byte[] RawData = new byte[] { };
            ReadDataReturnCodes RetDataResult;
            ReadMasterParmReturnCodes ReturnCode = ReadMasterParmReturnCodes.NotSet;

            if (mConnectedToDevice)
            {

                RetDataResult = ReadDataFromDevice(ref RawData, MasterParm.SizeOf, InlineSpeedoCommands.ReadMasterParm, 3000);

                if (RetDataResult == ReadDataReturnCodes.Success)
                {
                    bool EncodeResult = InlineSpeedometer.EncodeDecodeData(ref RawData, EncDecMode.Decode);

                    if (EncodeResult)
                    {
                        if (InlineSpeedometer.VerifyCheksumForMasterParm(ref RawData))
                        {

                            if (!InlineSpeedometer.CreateMasterParmStructFromRawData(ref RawData, ref retMasterParm))
                            {
                                ReturnCode = ReadMasterParmReturnCodes.ErrorConvertingToStruct;
                                retMasterParm = null;
                            }
                            else
                            {
                                // The structure is kept only when MagicNumber equals this exact
                                // constant; any other value is reported as ErrorMagicNumber.
                                if (retMasterParm.MagicNumber != 305419896)
                                {
                                    ReturnCode = ReadMasterParmReturnCodes.ErrorMagicNumber;
                                    retMasterParm = null;
                                }
                                else
                                {
                                    ReturnCode = ReadMasterParmReturnCodes.Success;
                                }
                            }
                        }
                        else
                        {
                            ReturnCode = ReadMasterParmReturnCodes.ErrorChecksum;
                            retMasterParm = null;
                        }
                    }
                    else
                    {
                        ReturnCode = ReadMasterParmReturnCodes.ErrorDecoding;
                        retMasterParm = null;
                    }
                }
                else
                {
                    ReturnCode = ReadMasterParmReturnCodes.ErrorReadingData;
                    retMasterParm = null;
                }
            }
            else
            {
                ReturnCode = ReadMasterParmReturnCodes.NotConnectedToModule;
                retMasterParm = null;
            }
            MasterParmOut = retMasterParm;

            if (DisconnectFromModuleAfterRead)
            {
                DisconnectFromDevice();
            }
            return ReturnCode;
        }

        /// <summary>
        /// Sends the reset byte without checking the result, waits 100 ms, purges and closes the
        /// port, then clears the flags directly. No disconnect events are raised and the
        /// ConnectedFTDI fields keep their values. It does nothing when not connected.
        /// </summary>
        public void WriteCoreToModule()
        {
            if (ConnectedToDevice)
            {
                WriteCmdToFtdiPort(InlineSpeedoCommands.ResetModule);
                Thread.Sleep(100);
                mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                mFtdiPort.CloseDevice();
                mConnectedToDevice = false;
                mFtdiPortIsOpen = false;
                mConnectedDeviceType = InlineSpeedoConnectedDeviceTypes.NotSetNotConnected;
            }
        }

        /// <summary>
        /// The packetised master-parameter write. It serialises the structure, writes a checksum
        /// over the bytes into their last four, copies them into a 1024-byte buffer filled with
        /// 0xFF, and builds one programming packet for the MasterParm flash address. It then
        /// encodes the packet, sends ProgramMasterParam_V2, waits 3 s for OkToSendData, writes,
        /// waits 10 s for AllDataReceived and needs an exact OK reply. MasterParm.SizeOf must not
        /// exceed 1024.
        /// </summary>
        public WriteMasterParmReturnCodes WriteMasterParmToModule_Version2(ref MasterParm MasterParmIn)
        {
            WriteMasterParmReturnCodes RetCode = WriteMasterParmReturnCodes.NotSet;
            string StrRead = "";

            byte[] DataToWrite = new byte[MasterParm.SizeOf];
            byte[] DataToWritePacket = new byte[MAX_PACKET_SIZE];
            byte[] SaveBufferOut = new byte[] { };
            UInt32 CheckSum = 0;

            //Init data write packet to 0xFF
            for (int lc = 0; lc < DataToWritePacket.Length; lc++)
            {
                DataToWritePacket[lc] = 0xff;
            }

            if (ConnectedToDevice)
            {
                if (InlineSpeedoMasterParmWriteStatus != null)
                {
                    InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Converting Data"));
                }

                if (ConvertMasterParamToRawData(ref DataToWrite, ref MasterParmIn))
                {
                    //////////////////////////////////////////////////////////
                    /// Add the checksum
                    ///////////////////////////////////////////////////////////
                    CheckSum = InlineSpeedometer.GetCheckSum(ref DataToWrite);

                    byte[] CheckSumBytes = new byte[4];
                    // BitConverter lays out the checksum in host byte order, and those four bytes
                    // become the end of the structure.
                    CheckSumBytes = System.BitConverter.GetBytes(CheckSum);
                    Array.Copy(CheckSumBytes, 0, DataToWrite, (DataToWrite.Length - 4), 4);

                    if (InlineSpeedoMasterParmWriteStatus != null)
                    {
                        InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Building Packet"));
                    }

                    //////////////////////////////////////////////////////////
                    // Write Data in 1k packets
                    ///////////////////////////////////////////////////////////
                    Array.Copy(DataToWrite, 0, DataToWritePacket, 0, DataToWrite.Length);

                    if (InlineSpeedometer.BuildProgPacket(DataToWritePacket, out SaveBufferOut, InlineSpeedoFlashAddresses.MasterParm))
                    {
                        if (InlineSpeedoMasterParmWriteStatus != null)
                        {
                            InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Encoding Data"));
                        }
                        if (InlineSpeedometer.EncodeDecodeData(ref SaveBufferOut, EncDecMode.Encode))
                        {
                            if (InlineSpeedoMasterParmWriteStatus != null)
                            {
                                InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Entering Programming Mode"));
                            }
                            if (WriteCmdToFtdiPort(InlineSpeedoCommands.ProgramMasterParam_V2))
                            {
                                if (ReadCmdFromFtdiPort(InlineSpeedoCommands.OkToSendData, 3000))
                                {
                                    if (InlineSpeedoMasterParmWriteStatus != null)
                                    {
                                        InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Entering Programming Mode - Success"));
                                    }
                                    if (WriteBufferToFtdiPort(ref SaveBufferOut))
                                    {
                                        if (InlineSpeedoMasterParmWriteStatus != null)
                                        {
                                            InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Writing Data To Module"));
                                        }
                                        if (ReadCmdFromFtdiPort(InlineSpeedoCommands.AllDataReceived, 10000))
                                        {
                                            // Uses the 15 s read and ignores its result; after a
                                            // timeout StrRead is empty, the comparison fails and
                                            // the result is ErrorIncorrectSizeWritten.
                                            ReadCharsFromInlineModule(ref StrRead, false);
                                            if (StrRead.ToUpper() == MASTER_PARM_WRITTEN_SUCCESS)
                                            {
                                                RetCode = WriteMasterParmReturnCodes.Success;
                                            }
                                            else
                                            {
                                                RetCode = WriteMasterParmReturnCodes.ErrorIncorrectSizeWritten;
                                            }
                                        }
                                        else
                                        {
                                            RetCode = WriteMasterParmReturnCodes.ErrorReadingAck;
                                        }
                                    }
                                    else
                                    {
                                        RetCode = WriteMasterParmReturnCodes.ErrorWritingData;
                                    }
                                }
                                else
                                {
                                    RetCode = WriteMasterParmReturnCodes.ErrorEnteringProgramMode;
                                }
                            }
                            else
                            {
                                RetCode = WriteMasterParmReturnCodes.ErrorEnteringProgramMode;
                            }
                        }
                        else
                        {
                            RetCode = WriteMasterParmReturnCodes.ErrorEncoding;
                        }
                    }
                    else
                    {
                        RetCode = WriteMasterParmReturnCodes.ErrorBuildingPacket;
                    }
                }
                else
                {
                    RetCode = WriteMasterParmReturnCodes.ErrorConvertingToRawData;
                }
            }
            else
            {
                RetCode = WriteMasterParmReturnCodes.NotConnectedToModule;
            }

            return RetCode;
        }

        /// <summary>
        /// Writes a firmware, master-parameter or serialization image. It pads the image with 0xFF
        /// to a multiple of 1024, then for each packet builds a programming packet at OffsetAddress
        /// plus the packet's offset, encodes it, sends the program command, waits 1 s for
        /// OkToSendData, writes it, waits 10 s for AllDataReceived and needs an OK reply. Firmware
        /// also needs an OK to ValidateApplication at the end. Core and unknown types are rejected.
        /// FileWriteCompleted fires on every exit.
        /// </summary>
        public DataWriteReturnCodes WriteDataToModule(byte[] DataToWrite, InlineSpeedoDataWriteTypes DataWriteType)
        {
            DataWriteReturnCodes RetCode = DataWriteReturnCodes.NotSet;
            InlineSpeedoDataWriteStates DoDataState = InlineSpeedoDataWriteStates.Start;

            string Msg = "";
            string StrRead = "";

            byte[] DataPacket = new byte[MAX_PACKET_SIZE];
            byte[] DataToWritePacket = new byte[] { };

            string LocalProcessString = "Starting Data Write for " + DataWriteType.ToString();

            int CurrentIndex = 0;
            int TotalBytesToWrite = 0;
            int CurrentPacketSize = 0;

            bool WriteWasSuccessfull = false;

            int PacketWriteSize = 0;
            byte[] DataToWriteArr = new byte[] { };

            InlineSpeedoCommands ProgramCommand = InlineSpeedoCommands.NotSet;
            uint OffsetAddress = 0;
            
            try
            {
                
                // Padding trace: 2500 % 1024 = 452, so 1024 - 452 + 2500 = 3072, three packets
                // with the last 572 bytes set to 0xFF. A length of exactly 2048 is copied
                // unchanged as two packets. An empty image gives a zero-length array, and on a
                // connected module with a supported type the first packet copy then throws, ending
                // in ErrorException.
                if (DataToWrite.Length % MAX_PACKET_SIZE > 0)
                {
                    PacketWriteSize = MAX_PACKET_SIZE - (DataToWrite.Length % MAX_PACKET_SIZE) + DataToWrite.Length;
                    DataToWriteArr = new byte[PacketWriteSize];

                    InlineSpeedometer.InitArray(ref DataToWriteArr, 0xFF);

                    Array.Copy(DataToWrite, 0, DataToWriteArr, 0, DataToWrite.Length);
                }
                else
                {
                    DataToWriteArr = new byte[DataToWrite.Length];
                    Array.Copy(DataToWrite, 0, DataToWriteArr, 0, DataToWrite.Length);
                }

                TotalBytesToWrite = DataToWriteArr.Length;

                WriteWasSuccessfull = false;
                RetCode = DataWriteReturnCodes.NotSet;

                while (!(DoDataState == InlineSpeedoDataWriteStates.Exit))
                {
                    // The status text reported here was set by the previous state, so each message
                    // appears one pass after the state that chose it.
                    HandleInlineSpeedoDataWriteStatus(LocalProcessString);
                    HandleDoApplicationEvents();

                    switch (DoDataState)
                    {
                        case InlineSpeedoDataWriteStates.Start:
                            LocalProcessString = "Checking for connected inline module";
                            DoDataState = InlineSpeedoDataWriteStates.CheckForConnectedDevice;
                            break;
                        case InlineSpeedoDataWriteStates.CheckForConnectedDevice:
                            if (ConnectedToDevice)
                            {
                                LocalProcessString = "Getting data info";
                                DoDataState = InlineSpeedoDataWriteStates.SetInfoForDataWriteType;
                            }
                            else
                            {
                                LocalProcessString = "Error - Not connected to module";
                                RetCode = DataWriteReturnCodes.ErrorNotConnected;
                                DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                            }
                            break;
                        case InlineSpeedoDataWriteStates.SetInfoForDataWriteType:
                            switch (DataWriteType)
                            {
                                case InlineSpeedoDataWriteTypes.MasterParm: 
                                    //Version 2 Programming
                                    ProgramCommand = InlineSpeedoCommands.ProgramMasterParam_V2;
                                    OffsetAddress = (uint)InlineSpeedoFlashAddresses.MasterParm;
                                    DoDataState = InlineSpeedoDataWriteStates.ProcessDataPacket;
                                    LocalProcessString = "Processing configuration data";

                                    if (FileWriteStarted != null)
                                    {
                                        // Receives the padded length, not the caller's original
                                        // length.
                                        FileWriteStarted(new FileWriteStartedEventArgs(DataToWriteArr.Length));
                                    }

                                    break;
                                case InlineSpeedoDataWriteTypes.Firmware:
                                    ProgramCommand = InlineSpeedoCommands.ProgramApplication;
                                    OffsetAddress = (uint)InlineSpeedoFlashAddresses.Application;
                                    DoDataState = InlineSpeedoDataWriteStates.ProcessDataPacket;
                                    LocalProcessString = "Processing firmware data";

                                    if (FileWriteStarted != null)
                                    {
                                        FileWriteStarted(new FileWriteStartedEventArgs(DataToWriteArr.Length));
                                    }
                                    break;
                                case InlineSpeedoDataWriteTypes.Serialization:
                                    ProgramCommand = InlineSpeedoCommands.ProgramSerialNumInfo;
                                    OffsetAddress = (uint)InlineSpeedoFlashAddresses.PartSerial;
                                    DoDataState = InlineSpeedoDataWriteStates.ProcessDataPacket;
                                    LocalProcessString = "Processing Serialization data";

                                    if (FileWriteStarted != null)
                                    {
                                        FileWriteStarted(new FileWriteStartedEventArgs(DataToWriteArr.Length));
                                    }
                                    break;
                                // Core shares the default branch, so it is rejected like any
                                // unknown type.
                                case InlineSpeedoDataWriteTypes.Core:
                                default:
                                    RetCode = DataWriteReturnCodes.ErrorDateWriteTypeNotSupported;
                                    DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                    LocalProcessString = "Data type is not supported";
                                    break;
                            }
                            break;
                        case InlineSpeedoDataWriteStates.ProcessDataPacket:
                            // Always a full 1024 bytes, which padding guarantees, so the copy
                            // never runs past the end of the array.
                            CurrentPacketSize = MAX_PACKET_SIZE;
                            Array.Copy(DataToWriteArr, CurrentIndex, DataPacket, 0, CurrentPacketSize);
                            LocalProcessString = "Building Packet data";
                            DoDataState = InlineSpeedoDataWriteStates.BuildProgPacket;
                            break;
                        case InlineSpeedoDataWriteStates.BuildProgPacket:
                            // Address example: for Firmware with CurrentIndex 2048, the third
                            // packet targets the Application address plus 2048.
                            if (InlineSpeedometer.BuildProgPacket(DataPacket, out DataToWritePacket, (uint)(OffsetAddress + CurrentIndex)))
                            {
                                DoDataState = InlineSpeedoDataWriteStates.EncodeData;
                                LocalProcessString = "Encoding data";
                            }
                            else
                            {
                                RetCode = DataWriteReturnCodes.ErrorBuildingPacket;
                                DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                LocalProcessString = "Error building packet";
                            }
                            break;
                        case InlineSpeedoDataWriteStates.EncodeData:
                            if (InlineSpeedometer.EncodeDecodeData(ref DataToWritePacket, EncDecMode.Encode))
                            {
                                DoDataState = InlineSpeedoDataWriteStates.SendWriteDataCmd;
                                LocalProcessString = "Sending request to write data command";
                            }
                            else
                            {
                                RetCode = DataWriteReturnCodes.ErrorEncodingPacket;
                                DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                LocalProcessString = "Error encoding packet";
                            }
                            break;
                        case InlineSpeedoDataWriteStates.SendWriteDataCmd:
                            if (WriteCmdToFtdiPort(ProgramCommand))
                            {
                                DoDataState = InlineSpeedoDataWriteStates.ReadWriteDataCmd;
                                LocalProcessString = "Reading write data command ACK";
                            }
                            else
                            {
                                RetCode = DataWriteReturnCodes.ErrorSendingWriteCmd;
                                DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                LocalProcessString = "Error sending data write command";
                            }
                            break;
                        case InlineSpeedoDataWriteStates.ReadWriteDataCmd:
                            // Waits only 1 s for OkToSendData here, where the master-parameter
                            // methods wait 3 s.
                            if (ReadCmdFromFtdiPort(InlineSpeedoCommands.OkToSendData, 1000))
                            {
                                DoDataState = InlineSpeedoDataWriteStates.WritePacketData;
                                LocalProcessString = "Sending packet data";
                            }
                            else
                            {
                                RetCode = DataWriteReturnCodes.ErrorReadingWriteCmd;
                                DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                LocalProcessString = "Error reading data write command";
                            }
                            break;
                        case InlineSpeedoDataWriteStates.WritePacketData:
                            if (WriteBufferToFtdiPort(ref DataToWritePacket))
                            {
                                DoDataState = InlineSpeedoDataWriteStates.ReadDataWasReceivedCmd;
                                LocalProcessString = "Reading data received ACK";
                            }
                            else
                            {
                                RetCode = DataWriteReturnCodes.ErrorWritePacketData;
                                DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                LocalProcessString = "Error sending data packet at " + CurrentIndex.ToString("X4");
                            }
                            break;
                        case InlineSpeedoDataWriteStates.ReadDataWasReceivedCmd:
                            if (ReadCmdFromFtdiPort(InlineSpeedoCommands.AllDataReceived, 10000))
                            {
                                DoDataState = InlineSpeedoDataWriteStates.ReadDataWasValidCmd; 
                                LocalProcessString = "Reading data RXD valid";
                            }
                            else
                            {
                                DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                RetCode = DataWriteReturnCodes.ErrorReadDataWasReceivedCmd;
                                LocalProcessString = "Error reading data packet ACK at " + CurrentIndex.ToString("X4");
                            }
                            break;
                        case InlineSpeedoDataWriteStates.ReadDataWasValidCmd:
                            // The read's result is ignored; after a timeout StrRead is empty and
                            // the packet is reported as ErrorValidateDataWritePacket.
                            ReadCharsFromInlineModule(ref StrRead, false);
                            if (StrRead.ToUpper() == DATA__WRITE_SUCCESS)
                            {
                                DoDataState = InlineSpeedoDataWriteStates.TestIfWriteIsFinsihed;
                                LocalProcessString = "Packet write is valid";
                            }
                            else
                            {
                                DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                RetCode = DataWriteReturnCodes.ErrorValidateDataWritePacket;
                                LocalProcessString = "Error invalid data packet at " + CurrentIndex.ToString("X4");
                            }
                            break;
                        case InlineSpeedoDataWriteStates.TestIfWriteIsFinsihed:

                            
                            // Reports CurrentIndex before it is moved on, so the first packet of a
                            // 3072-byte image reports 0 of 3072 with 1024 in the packet.
                            HandleFilePacketWrittenEvents(CurrentIndex, DataToWriteArr.Length, CurrentPacketSize);

                            // Trace for 3072 bytes: 2048 then 1024 remain after the first two
                            // packets, and 0 after the third, which moves on to validation.
                            TotalBytesToWrite -= CurrentPacketSize;
                            CurrentIndex += CurrentPacketSize;
                            if (TotalBytesToWrite > 0)
                            {
                                DoDataState = InlineSpeedoDataWriteStates.ProcessDataPacket;
                                LocalProcessString = "Processing next packet";
                            }
                            else
                            {
                                DoDataState = InlineSpeedoDataWriteStates.ValidateApplicationUpdate;
                                if (DataWriteType == InlineSpeedoDataWriteTypes.Firmware)
                                {
                                    LocalProcessString = "Verifying firmware update";
                                }
                            }
                            break;
                        case InlineSpeedoDataWriteStates.ValidateApplicationUpdate:
                            // Only firmware is checked with ValidateApplication, and its reply
                            // must be exactly the CR LF OK CR LF text.
                            if (DataWriteType == InlineSpeedoDataWriteTypes.Firmware)
                            {
                                if (WriteCmdToFtdiPort(InlineSpeedoCommands.ValidateApplication))
                                {
                                    Msg = "";
                                    if (ReadCharsFromInlineModule(ref Msg, false) == ReadDataReturnCodes.Success)
                                    {
                                        if (Msg.ToUpper() == DATA__WRITE_SUCCESS)
                                        {
                                            DoDataState = InlineSpeedoDataWriteStates.WriteComplete;
                                            LocalProcessString = "Write Completed - Success";
                                        }
                                        else
                                        {
                                            DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                            RetCode = DataWriteReturnCodes.ErrorValidateFirmwareUpdate;
                                            LocalProcessString = "Error validating update";
                                        }
                                    }
                                    else
                                    {
                                        DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                        RetCode = DataWriteReturnCodes.ErrorReadingValidationCmd;
                                        LocalProcessString = "Error reading Application Validation command";
                                    }
                                }
                                else
                                {
                                    DoDataState = InlineSpeedoDataWriteStates.PrepareForExit;
                                    RetCode = DataWriteReturnCodes.ErrorSendingValidationCmd;
                                    LocalProcessString = "Error sending Application Validation command";
                                }
                            }
                            else
                            {
                                LocalProcessString = "Write Completed - Success";
                                DoDataState = InlineSpeedoDataWriteStates.WriteComplete;
                            }
                            break;
                        case InlineSpeedoDataWriteStates.WriteComplete:
                            RetCode = DataWriteReturnCodes.Success;
                            DoDataState = InlineSpeedoDataWriteStates.Exit;
                            WriteWasSuccessfull = true;
                            break;
                        case InlineSpeedoDataWriteStates.PrepareForExit:
                            // Any exit that reaches here without a specific code becomes
                            // ErrorUnhandled, so NotSet is never returned from the loop.
                            if (RetCode == DataWriteReturnCodes.NotSet)
                            {
                                RetCode = DataWriteReturnCodes.ErrorUnhandled;
                            }
                            LocalProcessString = "Exiting";
                            DoDataState = InlineSpeedoDataWriteStates.Exit;
                            break;
                        case InlineSpeedoDataWriteStates.Exit:
                            break;
                    }
                }
                // The finally block still raises FileWriteCompleted before this value reaches the
                // caller.
                return RetCode;
            }
            catch (Exception ex)
            {
                // The exception message goes out through InlineSpeedoDataWriteStatus, and only
                // ErrorException is returned.
                HandleInlineSpeedoDataWriteStatus("An Unhandled Exception occurred: " + ex.Message);
                return DataWriteReturnCodes.ErrorException;
            }
            finally
            {
                if (FileWriteCompleted != null)
                {
                    FileWriteCompleteEventArgs ea = new FileWriteCompleteEventArgs();

                    // TotalBytesWritten is CurrentIndex, which counts only fully acknowledged
                    // packets, padding included; a failure on the third packet reports 2048.
                    ea.BytesToWrite = DataToWriteArr.Length;
                    ea.Canceled = false;
                    ea.Success = WriteWasSuccessfull;
                    ea.TotalBytesWritten = CurrentIndex;

                    FileWriteCompleted(ea);
                }
            }
        }

        /// <summary>
        /// The version 1 master-parameter write. It adds the checksum the same way as the version 2
        /// method, then encodes the whole raw structure and sends it straight after
        /// ProgramMasterParam_V1, with no packet building and no padding. The acknowledgements and
        /// the exact OK reply follow the same rules as in the version 2 method. The module stays
        /// connected afterwards.
        /// </summary>
        public WriteMasterParmReturnCodes WriteMasterParmToModule(ref MasterParm MasterParmIn)
        {
            WriteMasterParmReturnCodes RetCode = WriteMasterParmReturnCodes.NotSet;

            string StrRead = "";

            byte[] DataToWrite = new byte[MasterParm.SizeOf];
            UInt32 CheckSum = 0;

            if (ConnectedToDevice)
            {
                if (InlineSpeedoMasterParmWriteStatus != null)
                {
                    InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Converting Data"));
                }
                if (ConvertMasterParamToRawData(ref DataToWrite, ref MasterParmIn))
                {
                    if (InlineSpeedoMasterParmWriteStatus != null)
                    {
                        InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Encoding Data"));
                    }
                    CheckSum = InlineSpeedometer.GetCheckSum(ref DataToWrite);
                    Array.Copy(System.BitConverter.GetBytes(CheckSum), 0, DataToWrite, (DataToWrite.Length - 4), 4);
                    if (InlineSpeedometer.EncodeDecodeData(ref DataToWrite, EncDecMode.Encode))
                    {
                        if (InlineSpeedoMasterParmWriteStatus != null)
                        {
                            InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Entering Programming Mode"));
                        }
                        if (WriteCmdToFtdiPort(InlineSpeedoCommands.ProgramMasterParam_V1))
                        {
                            if (ReadCmdFromFtdiPort(InlineSpeedoCommands.OkToSendData, 3000))
                            {
                                if (InlineSpeedoMasterParmWriteStatus != null)
                                {
                                    InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Entering Programming Mode - Success"));
                                }
                                if (WriteBufferToFtdiPort(ref DataToWrite))
                                {
                                    if (InlineSpeedoMasterParmWriteStatus != null)
                                    {
                                        InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Writing Data To Module"));
                                    }

                                    if (ReadCmdFromFtdiPort(InlineSpeedoCommands.AllDataReceived, 10000))
                                    {
                                        // The result of the 15 s read is ignored; after a timeout
                                        // the empty string fails the comparison and gives
                                        // ErrorIncorrectSizeWritten.
                                        ReadCharsFromInlineModule(ref StrRead, false);
                                        if (StrRead.ToUpper() == MASTER_PARM_WRITTEN_SUCCESS)
                                        {
                                            if (InlineSpeedoMasterParmWriteStatus != null)
                                            {
                                                InlineSpeedoMasterParmWriteStatus(new InlineSpeedometerMasterParmWriteEventArgs("Disconnecting From Module"));
                                            }
                                            RetCode = WriteMasterParmReturnCodes.Success;
                                        }
                                        else
                                        {
                                            RetCode = WriteMasterParmReturnCodes.ErrorIncorrectSizeWritten;
                                        }
                                    }
                                    else
                                    {
                                        RetCode = WriteMasterParmReturnCodes.ErrorReadingAck;
                                    }
                                }
                                else
                                {
                                    RetCode = WriteMasterParmReturnCodes.ErrorWritingData;
                                }
                            }
                            else
                            {
                                RetCode = WriteMasterParmReturnCodes.ErrorEnteringProgramMode;
                            }
                        }
                        else
                        {
                            RetCode = WriteMasterParmReturnCodes.ErrorEnteringProgramMode;
                        }
                    }
                    else
                    {
                        RetCode = WriteMasterParmReturnCodes.ErrorEncoding;
                    }
                }
                else
                {
                    RetCode = WriteMasterParmReturnCodes.ErrorConvertingToRawData;
                }
            }
            else
            {
                RetCode = WriteMasterParmReturnCodes.NotConnectedToModule;
            }
            return RetCode;
        }

        /////////////////////////////////////////////////////////////////////////////////

        private bool ConvertMasterParamToRawData(ref byte[] BufferOut, ref MasterParm MasterParmIn)
        {
            byte[] buff = new byte[MasterParm.SizeOf];
            int offSet = 0;

            try
            {
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.MagicNumber), 0, buff, offSet, 4);
                offSet += 4;
                // Name's own length sets how far offSet moves, so a Name of a different length
                // shifts every later field.
                Array.Copy(MasterParmIn.Name, 0, buff, offSet, MasterParmIn.Name.Length);
                offSet += MasterParmIn.Name.Length;
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.Flags), 0, buff, offSet, 4);
                offSet += 4;
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.CANSpeed.Speed), 0, buff, offSet, 4);
                offSet += 4;
                // Only the first two bytes of BitConverter's output are copied for each CAN timing
                // field, which on a little-endian host are the low-order bytes.
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.CANSpeed.Bpr), 0, buff, offSet, 2);
                offSet += 2;
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.CANSpeed.Tseg1), 0, buff, offSet, 2);
                offSet += 2;
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.CANSpeed.Tseg2), 0, buff, offSet, 2);
                offSet += 2;
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.CANSpeed.Sjw), 0, buff, offSet, 2);
                offSet += 2;
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltCnt), 0, buff, offSet, 4);
                offSet += 4;
                // Every AltTab entry in the array is written, whatever AltCnt says, as twelve
                // four-byte values.
                for (int i = 0; i < MasterParmIn.AltTab.Length; i++)
                {
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].Id), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].Start), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].Len), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].Mask), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].Flags), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].Scaler), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].util[0]), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].util[1]), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].util[2]), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].util[3]), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].ChecksumType), 0, buff, offSet, 4);
                    offSet += 4;
                    Array.Copy(System.BitConverter.GetBytes(MasterParmIn.AltTab[i].ChecksumMagicNumber), 0, buff, offSet, 4);
                    offSet += 4;
                }
                // Only the first Pad element is written; any bytes left after Checksum stay zero.
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.Pad[0]), 0, buff, offSet, 4);
                offSet += 4;
                Array.Copy(System.BitConverter.GetBytes(MasterParmIn.Checksum), 0, buff, offSet, 4);
                offSet += 4;
                BufferOut = buff;
                return true;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// The first 16 bytes become SoftwareVersion and the next 16 become HardwareVersion, one
        /// char per byte value. RawData must hold at least 32 bytes or the indexing throws to the
        /// caller. It returns true whenever it completes.
        /// </summary>
        private bool CreateVersionInfoFromRawData(ref byte[] RawData, ref VersionInfo VersionInfoOut)
        {
            int RawDataOffset = 0;
            
            VersionInfoOut = new VersionInfo();
            VersionInfoOut.HardwareVersion = new char[16];
            VersionInfoOut.SoftwareVersion = new char[16];

            for (int i = 0; i < VersionInfoOut.SoftwareVersion.Length; i++)
            {
                VersionInfoOut.SoftwareVersion[i] = (char)RawData[RawDataOffset++];
            }
            for (int i = 0; i < VersionInfoOut.HardwareVersion.Length; i++)
            {
                VersionInfoOut.HardwareVersion[i] = (char)RawData[RawDataOffset++];
            }

            return true;
        }

        /// <summary>
        /// Layout: a four-byte magic number in host byte order, a 32-byte part number, a 32-byte
        /// serial number and a four-byte Pad1, 72 bytes in all. Shorter input throws to the caller.
        /// </summary>
        private bool CreatePartInfoFromRawData(ref byte[] RawData, ref SerializationInfo PartInfoOut)
        {
            int RawDataOffset = 0;

            PartInfoOut = new SerializationInfo();
            PartInfoOut.PartNumber = new char[32];
            PartInfoOut.SerialNumber = new char[32];

            PartInfoOut.MagicNumber = BitConverter.ToUInt32(RawData, RawDataOffset);
            RawDataOffset += 4;

            for (int i = 0; i < PartInfoOut.PartNumber.Length; i++)
            {
                PartInfoOut.PartNumber[i] = (char)RawData[RawDataOffset++];
            }
            for (int i = 0; i < PartInfoOut.SerialNumber.Length; i++)
            {
                PartInfoOut.SerialNumber[i] = (char)RawData[RawDataOffset++];
            }
            PartInfoOut.Pad1 = BitConverter.ToUInt32(RawData, RawDataOffset);
            return true;
        }

        /// <summary>
        /// Starts the timer, sends the one-byte command, then reads repeatedly until exactly Len
        /// bytes have arrived or time runs out. Example: for Len 72, a read of 40 and then one of
        /// 32 gives 72 and Success. If the command write fails, NotSet is returned, which callers
        /// treat as a read error because it is not Success.
        /// </summary>
        private ReadDataReturnCodes ReadDataFromDevice(ref byte[] BufferOut, uint Len, InlineSpeedoCommands Command, int TimeOutInMilliSecs)
        {
            ReadDataReturnCodes retCode = ReadDataReturnCodes.NotSet;
            BufferOut = new byte[Len];
            int TimeOutMs = TimeOutInMilliSecs;
            int TmInternalInMilliSecs = 100;
            // 3000 ms gives a limit of 30 ticks, about 3.1 s including the command write.
            int TimeOut = (int)TimeOutMs / TmInternalInMilliSecs;

            StartMilliSecTimer(100);
            bool DataRead = false;

            if (WriteCmdToFtdiPort(Command))
            {
                uint TotalRead = 0;
                byte[] Chunk = new byte[Len];
                while (!(TimeOut < mTimerTicks))
                {
                    // Asks only for the bytes still missing, so bytes of any later reply are not
                    // pulled into this buffer; Chunk is reused, and each read fills it from the
                    // start.
                    uint ChunkRead = mFtdiPort.Read(ref Chunk, Len - TotalRead);
                    if (ChunkRead > 0)
                    {
                        Array.Copy(Chunk, 0, BufferOut, (int)TotalRead, (int)ChunkRead);
                        TotalRead += ChunkRead;
                    }
                    if (TotalRead == Len)
                    {
                        StopMilliSecTimer();
                        DataRead = true;
                        break;
                    }

                    HandleDoApplicationEvents();
                    Thread.Sleep(5);
                }
                if (DataRead)
                {
                    retCode = ReadDataReturnCodes.Success;
                }
                else
                {
                    retCode = ReadDataReturnCodes.TimedOut;
                }
            }
            return retCode;
        }

        private void HandleFilePacketWrittenEvents(InlineSpeedometerFilePacketWrittenEventArgs ea)
        {
            if (DataPacketWritten != null)
            {
                DataPacketWritten(ea);
            }
        }

        /// <summary>
        /// The argument order is running total, then overall size, then packet size;
        /// WriteDataToModule passes CurrentIndex as the first.
        /// </summary>
        void HandleFilePacketWrittenEvents(int totalBytesWritten, int totalBytesToWrite, int bytesWrittenInPacket)
        {
            HandleFilePacketWrittenEvents(new InlineSpeedometerFilePacketWrittenEventArgs(totalBytesWritten, totalBytesToWrite, bytesWrittenInPacket));
        }

        private void HandleDeviceConnectionStatus(InlineSpeedoStatusEventArgs ea)
        {
            if (GetDeviceConnectionStatus != null)
            {
                GetDeviceConnectionStatus(ea);
            }
        }

        private void HandleInlineSpeedoDataWriteStatus(string message)
        {
            HandleInlineSpeedoDataWriteStatus(new InlineSpeedometerDataWriteStatusEventArgs(message));
        }
        
        private void HandleInlineSpeedoDataWriteStatus(InlineSpeedometerDataWriteStatusEventArgs ea)
        {
            if (InlineSpeedoDataWriteStatus != null)
            {
                InlineSpeedoDataWriteStatus(ea);
            }
        }

        #endregion

        #region "TIMER FUNCTIONS"

        /// <summary>
        /// Zeroing the ticks before starting is what gives each wait a fresh count. Because the
        /// timer is shared, this call also resets the count of any wait that is still running.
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
        /// System.Timers.Timer raises this on a thread-pool thread when no synchronising object is
        /// set; each interval adds one tick, which the wait loops on the calling thread compare
        /// with their limits.
        /// </summary>
        private void tmrMilliSec_Elapsed(object sender, ElapsedEventArgs e)
        {
            mTimerElapsed = true;
            mTimerTicks++;
        }
        
        #endregion //TIMER FUNCTIONS
    }


}
