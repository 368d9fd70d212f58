/*
 * Drives a tester box over an FTDI X-series device: it finds the box among the connected FTDI
 * devices, confirms it with a LinkStart exchange, runs the box's test command and decodes the
 * replies into a TestBoxWaitResults. Frames are 0xA0, 0xC9, a length byte, a command byte, the
 * payload and a negated-sum checksum; SendDeviceMessage builds them and the ReadDataMessage
 * variants parse them. One SharpFTD2XX wrapper, created in the constructor, is opened, set up and
 * closed by OpenPortBySerialNumber and DisconnectFromDevice. Long loops call
 * HandleDoApplicationEvents, and a 100 ms timer counts ticks for their waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using ReactSharedObjects;

using FtdiCommunitcationsLib.Enums;

namespace FtdiCommunitcationsLib
{
    public class React_TesterBox_FtdiComm
    {
        #region Constants 

        /// <summary>
        /// Upper limit on the length byte of a received frame; the readers discard frames whose
        /// length byte is above 128.
        /// </summary>
        public const uint MAX_DATA_PAYLOAD = 128;
        public const uint PARAMETER_DATABASE_SIZE_DbVer1 = 720;

        #endregion  End of 'Constants' region.

        #region Class Enumerations 

        /// <summary>
        /// Written into the command byte at index 3 of every outgoing frame; replies must echo it,
        /// or for LinkStart carry it with 0x80 set.
        /// </summary>
        public enum Cmd : byte
        {
            Ping = 0,
            LinkStart = 1,
            Reset = 4,
            Test = 5
        }

        /// <summary>
        /// States of the loop in ExecuteTestProcedure, which handles one state on each pass until
        /// Exit.
        /// </summary>
        private enum TestProcessStates
        {
            NotSet,
            Start,
            SendTestCmd,
            SendTestCmdFailuure,
            ReadWaitResultResponse,
            ReadWaitResultTimeOut,
            StillTesting,
            TestResultsReceived,
            ProcessResults,
            Error,
            TestSuccess,
            TestFailed,
            PrepareToExit,
            Exit
        }

        /// <summary>
        /// Carries the text that ExecuteTestProcedure reports through TestProcessStatusChanged on
        /// each pass.
        /// </summary>
        public class TestProcessStatusEventArgs : EventArgs
        {
            public string StatusText = "";
            public TestProcessStatusEventArgs( string statusText)
            {
                StatusText = statusText;
            } // End of TestProcessStatusEventArgs constructor


        } // End of TestProcessStatusEventArgs class

        public delegate void TestProcessStatusEventHandler(TestProcessStatusEventArgs ea);


        /// <summary>
        /// Final outcome of ExecuteTestProcedure, copied into
        /// TestBoxWaitResults.TestResultReturnCode in the PrepareToExit state.
        /// </summary>
        public enum TestResultReturnCodes
        {
            NotSet,
            TestSuccess,
            DataError,
            SendTestCmdFailure,
            ReadWaitResultTimeOut,
            TestFailed
        }


        #endregion End of 'Class Enumerations' region

        #region Class Structures

        /// <summary>
        /// Decodes one reply payload from the box by its length: none gives NoData, one byte gives
        /// Waiting or DataError, five bytes give Results, any other length gives DataError.
        /// </summary>
        public class TestBoxWaitResults
        {
            #region Fields and Properties 

            public enum WaitStates 
            { 
                NotSet,
                Waiting,
                Results,
                DataError,
                NoData
            }

            /// <summary>
            /// Values 0x01 to 0x40 each name one bit of the first result byte; AllTestsPassed,
            /// 0x7F, is those seven bits together. Only one value is kept even when several bits
            /// are clear.
            /// </summary>
            public enum TestResults
            {
                NotReadyNotSet = 0x00,
                SignalTest1Failed = 0x01,
                SignalTest2Failed = 0x02,
                ManualBypassFailed = 0x04,
                WatchdogBypassFailed = 0x08,
                SupervisoryCircuitFailed = 0x10,
                PostOpFailed = 0x20,
                HardwareMismatch = 0x40,
                IncorrectProcessorId = 0xFE,
                UnknownTestFailure = 0xFF,
                AllTestsPassed = 0x7F
            }

            WaitStates mWaitState = WaitStates.NotSet;
            /// <summary>
            /// Starts as an empty array, so RawData is not null for an instance built without data.
            /// </summary>
            byte[] mRawDataIn = new byte[0];
            string mResultText = "";
            TestResults mTestResult = TestResults.NotReadyNotSet;
            TestResultReturnCodes mTestResultReturnCode = TestResultReturnCodes.NotSet;

            /// <summary>
            /// The only settable member; ExecuteTestProcedure fills it in just before returning.
            /// </summary>
            public TestResultReturnCodes TestResultReturnCode
            {
                set 
                {
                    mTestResultReturnCode = value;
                } // End of set
                get 
                {
                    return ( mTestResultReturnCode );
                } // End of get

            } // End of TestResultReturnCode
            
            public TestResults TestResult
            {
                get 
                {
                    return (mTestResult);
                } // End of get get

            } // End of TestResult

            public string ResultText
            {
                get 
                {
                    return (mResultText);
                } // End of get get

            } // End of ResultText

            public byte[] RawData
            {
                get 
                {
                    return (mRawDataIn);
                } // End of get get

            } // End of RawData

            public WaitStates WaitState
            {
                get 
                {
                    return (mWaitState);
                } // End of get get

            } // End of WaitState

            #endregion Fields and Properties

            #region Constructors

            /// <summary>
            /// Leaves WaitState NotSet; ExecuteTestProcedure starts from such an instance so it has
            /// a result to return even if no reply is ever read.
            /// </summary>
            public TestBoxWaitResults()
            {
            } // End of TestBoxWaitResults constructor

            /// <summary>
            /// Keeps the given array itself as RawData and decodes it at once, so every property is
            /// final after construction.
            /// </summary>
            public TestBoxWaitResults(byte[] DataIn)
            {
                mWaitState = WaitStates.NotSet;
                mRawDataIn = DataIn;

                ProcessDataIn();

            } // End of TestBoxWaitResults constructor
         

            #endregion Constructors

            #region Method
            /// <summary>
            /// Chooses by payload length first; only a five-byte payload is examined beyond its
            /// first byte.
            /// </summary>
            private void ProcessDataIn()
            {
                if( mRawDataIn == null || mRawDataIn.Length == 0 )
                {
                    mWaitState = WaitStates.NoData;
                }
                else if( mRawDataIn.Length == 1 )
                {
                    // A lone 0xAA is the Waiting reply, which ExecuteTestProcedure counts as one
                    // test finished and another begun; any other single byte is a DataError.
                    if( mRawDataIn[0]== 0xAA )
                    {
                        mWaitState = WaitStates.Waiting;
                        mTestResult = TestResults.NotReadyNotSet;
                    } // End of if (mRawDataIn[0]== 0xAA )
                    else
                    {
                        mWaitState = WaitStates.DataError;
                    } // End of else

                } // End of if(mRawDataIn.Length == 1)
                else if (mRawDataIn.Length == 5)
                {
                    // Any five-byte payload sets Results, even one with the wrong identity bytes;
                    // that mismatch shows only in TestResult and ResultText.
                    mWaitState = WaitStates.Results;

                    // Bytes 2 and 1 must be 0x45 and 0x17, or the reply is classed
                    // IncorrectProcessorId whatever byte 0 says. Bytes 3 and 4 are not examined.
                    if( mRawDataIn[2] == 0x45 &&
                        mRawDataIn[1] == 0x17 )
                    {
                        
                        // Byte 0 is read as a pass mask in which a set bit means that check
                        // passed.
                        if (mRawDataIn[0] == 0x7F)
                        {
                            mTestResult = TestResults.AllTestsPassed;
                        } // End of if (mRawDataIn[0] == 0x7F)
                        else 
                        {
                            // Clear bits are tested in fixed priority, 0x40 first and then 0x01 up
                            // to 0x20, and the first clear bit wins. For 0x5C, bit 0x40 is set and
                            // 0x01 is clear, so the result is SignalTest1Failed although 0x02 is
                            // also clear.
                            if( ( mRawDataIn[0] & 0x40 ) != 0x40 )
                            {
                                mTestResult = TestResults.HardwareMismatch;
                                mResultText = "Incorrect Tester Box Hardware!";
                            } // End of if ((mRawDataIn[0] & 0x40) != 0x40)
                            else if ((mRawDataIn[0] & 0x01) != 0x01)
                            {
                                mTestResult = TestResults.SignalTest1Failed;
                                mResultText = "Signal Test 1 Failed!";
                            } // End of else if ((mRawDataIn[0] & 0x01) != 0x01)
                            else if ((mRawDataIn[0] & 0x02) != 0x02)
                            {
                                mTestResult = TestResults.SignalTest2Failed;
                                mResultText = "Signal Test 2 Failed!";
                            } // End of else if ((mRawDataIn[0] & 0x02) != 0x02)
                            else if ((mRawDataIn[0] & 0x04) != 0x04)
                            {
                                mTestResult = TestResults.ManualBypassFailed;
                                mResultText = "Manual Bypass Test Failed!";
                            } // End of else if ((mRawDataIn[0] & 0x04) != 0x04)
                            else if ((mRawDataIn[0] & 0x08) != 0x08)
                            {
                                mTestResult = TestResults.WatchdogBypassFailed;
                                mResultText = "Watchdog Bypass Test Failed!";
                            } // End of else if ((mRawDataIn[0] & 0x08) != 0x08)
                            else if ((mRawDataIn[0] & 0x10) != 0x10)
                            {
                                mTestResult = TestResults.SupervisoryCircuitFailed;
                                mResultText = "Supervisory Circuit Test Failed!";
                            } // End of else if ((mRawDataIn[0] & 0x10) != 0x10)
                            else if ((mRawDataIn[0] & 0x20) != 0x20)
                            {
                                mTestResult = TestResults.PostOpFailed;
                                mResultText = "Post Operative Tests Failed!";
                            } // End of else if ((mRawDataIn[0] & 0x20) != 0x20)
                            else
                            {
                                // Reached only when the seven bits 0x01 to 0x40 are all set and
                                // the byte is still not 0x7F, which leaves just 0xFF.
                                mTestResult = TestResults.UnknownTestFailure;
                                mResultText = "Undocumented Test Failed!";
                            } // End of else

                        } // End of else
                    } // End of if (mRawDataIn[2] == 0x45 && mRawDataIn[1] == 0x17 )
                    else
                    {
                        mTestResult = TestResults.IncorrectProcessorId;
                        mResultText = "Failed - Incorrect CPU ID read!";
                    } // End of else

                } // End of if(mRawDataIn.Length == 5)
                else
                {
                    // Lengths 2, 3, 4 and above 5 all end here.
                    mWaitState = WaitStates.DataError;

                } //End of else

            } // End of ProcessDataIn method

            #endregion Methods

        } // End of TestBoxWaitResults structure

        #endregion Class Structures

        #region Fields and Properties

        /// <summary>
        /// A single wrapper for the object's whole life; each connect and disconnect opens and
        /// closes this same instance.
        /// </summary>
        private FTD2XX_Net.SharpFTD2XX mFtdiPort;

        /// <summary>
        /// Set by OpenPortBySerialNumber to whether its open succeeded and cleared by
        /// DisconnectFromDevice.
        /// </summary>
        private bool mFtdiPortIsOpen = false;
        /// <summary>
        /// Becomes true when a device answers the LinkStart ping in SearchAndConnectToDevice;
        /// cleared by DisconnectFromDevice and by a failed search.
        /// </summary>
        private bool mConnectedToDevice = false;

        /// <summary>
        /// Fires every 100 ms once started; its handler only increments mTimerTicks, which the wait
        /// loops poll while they sleep.
        /// </summary>
        private System.Timers.Timer tmrMilliSec = new System.Timers.Timer();

        private bool mTimerElapsed = false;
        /// <summary>
        /// Number of 100 ms ticks since the last reset: a limit of 200 gives about 20 s and a limit
        /// of 35 about 3.5 s. ExecuteTestProcedure and CheckForConnectedReactModule both reset and
        /// read it.
        /// </summary>
        private int mTimerTicks = 0;                

        // These are result (output) elements.
        private string mSerialNumber = "";        
        /// <summary>
        /// Last device count received from a count-change event.
        /// </summary>
        private uint mCurrentDeviceCount = 0;
        /// <summary>
        /// Copy of the wrapper's DebugMsg taken at each count change.
        /// </summary>
        private string mDebug = "";

        /// <summary>
        /// Serial number of the device that answered the ping; cleared at the start of each search
        /// and by every disconnect.
        /// </summary>
        private string mConnectedFtdiSerialNumber = "";

        /// <summary>
        /// Read by InitFtdiComm to turn on the wrapper's device-count polling, and by the
        /// count-change handler. Changing it after construction only affects the handler; the
        /// polling setting stays as it was.
        /// </summary>
        private bool mAutoConnectToDevice = false;


        /// <summary>
        /// Raised from every polling and state loop through HandleDoApplicationEvents, letting the
        /// host process its own events while these blocking calls run.
        /// </summary>
        public event ReactDoApplicationEventsHandler DoApplicationEvents;
        /// <summary>
        /// Raised with true when a search connects, unless told to stay silent, and with false when
        /// DisconnectFromDevice ends a recorded connection.
        /// </summary>
        public event ReactConnectionStatusChangedEventHandler ConnectionChanged;

        /// <summary>
        /// Raised once per pass of the test loop, with the text that the previous pass prepared.
        /// </summary>
        public event TestProcessStatusEventHandler TestProcessStatusChanged;


        public string FtdiSerialNumber
        {
            get { return mSerialNumber; }

        } // end of FtdiSerialNumber property

        public bool FtdiPortIsOpen
        {
            get 
            {
                return mFtdiPortIsOpen;

            } // End of get
           

        } // Enf of FtdiPortIsOpen

        public bool AutoConnectToTesterBox
        {
            get { return mAutoConnectToDevice; }
            set { mAutoConnectToDevice = value; }

        } // End of AutoConnectToTesterBox property


        /// <summary>
        /// True only while a device that answered the ping is held open.
        /// </summary>
        public bool ConnectedToDevice
        {
            get { return mConnectedToDevice; }

        } // End of ConnectedToDevice

        public string ConnectedFTDISerialNumber
        {
            get { return mConnectedFtdiSerialNumber; }

        } // End of ConnectedFtdiSerialNumber

        #endregion Fields and Properties

        /// <summary>
        /// The timer is set up before the wrapper, so the tick handler is attached before any
        /// device event can start a wait.
        /// </summary>
        public React_TesterBox_FtdiComm()
        {
            InitTimer();
            InitFtdiComm();

        } // End of React_TesterBox_FtdiComm constructor

        public React_TesterBox_FtdiComm(bool AutoPollForDevices)
        {
            InitTimer();
            // Assigned before InitFtdiComm, which reads it to decide whether the wrapper polls for
            // device count changes.
            mAutoConnectToDevice = AutoPollForDevices;

            InitFtdiComm();

        } // End of React_TesterBox_FtdiComm constructor

        /// <summary>
        /// Detaches ConnectionChanged first, so no handler runs during finalization; errors from
        /// the disconnect are ignored.
        /// </summary>
        ~React_TesterBox_FtdiComm()
        {
            ConnectionChanged = null;
            try
            {
                DisconnectFromDevice();
            }
            catch (Exception)
            {
            }
            mFtdiPort = null;

        } // End of destructor

        /// <summary>
        /// The wrapper is built for the X-series device type, matching the list that
        /// SearchAndConnectToDevice loads, and its count-change event is routed to
        /// mFtdiPort_DeviceCountChanged.
        /// </summary>
        private void InitFtdiComm()
        {
            mFtdiPort = new FTD2XX_Net.SharpFTD2XX(false, FTD2XX_Net.SharpFTD2XX.FT_Device.FT_DEVICE_X_SERIES);
            mFtdiPort.DebugMode = false;

            mFtdiPort.PollForDeviceCount = mAutoConnectToDevice;
            mFtdiPort.DeviceCountChanged += new FTD2XX_Net.SharpFTD2XX.DeviceCountChangedEventHandler(mFtdiPort_DeviceCountChanged);


        } // End of InitFtdiComm method

        /// <summary>
        /// The timer is left stopped; only the wait loops start it, after resetting mTimerTicks.
        /// </summary>
        private void InitTimer()
        {
            tmrMilliSec.Elapsed += new System.Timers.ElapsedEventHandler(tmrMilliSec_Elapsed);
            tmrMilliSec.Interval = 100;
            tmrMilliSec.Stop();
            mTimerTicks = 0;
            mTimerElapsed = false;

        } // End of InitTimer method


        /// <summary>
        /// Blocks until the test sequence ends. The usual path is Start, SendTestCmd, then
        /// ReadWaitResultResponse once per Waiting reply, then TestResultsReceived, ProcessResults,
        /// TestSuccess or TestFailed, PrepareToExit and Exit. The port must already be open and
        /// connected through SearchAndConnectToDevice.
        /// </summary>
        public TestBoxWaitResults ExecuteTestProcedure()
        {
            TestResultReturnCodes retVal = TestResultReturnCodes.NotSet;

            TestProcessStates state = TestProcessStates.Start;
            TestBoxWaitResults results = new TestBoxWaitResults();
            
            int testNumber = 1;
            string tpStateText = "Starting Test...";
            
            try
            {
                while( state != TestProcessStates.Exit )
                {
                    // The status reported here is the text set by the previous pass, so each
                    // message appears one pass after its state change.
                    if( TestProcessStatusChanged != null)
                    {
                        TestProcessStatusChanged(new TestProcessStatusEventArgs(tpStateText));

                    } // End of if TestProcessStatusChanged

                    HandleDoApplicationEvents();

                    switch (state)
                    {
                        case TestProcessStates.Start:
                            tpStateText = "Sending Start Test Command to Tester Box...";
                            state = TestProcessStates.SendTestCmd;
                            break;

                        case TestProcessStates.SendTestCmd:
                            // Sends the Test command with no payload; only the write is checked
                            // here, and the box's replies are read in the next state.
                            if (StartTest())
                            {
                                tpStateText = "Test 1 of 7 Started, please wait...";
                                state = TestProcessStates.ReadWaitResultResponse;
                            } // End of if (StartTest() )
                            else
                            {
                                tpStateText = "ERROR: Tester Box Test CMd Failure";
                                state = TestProcessStates.SendTestCmdFailuure;
                            } // End of else

                            break;

                        case TestProcessStates.SendTestCmdFailuure:
                            retVal = TestResultReturnCodes.SendTestCmdFailure;
                            state = TestProcessStates.PrepareToExit;
                            break;

                        case TestProcessStates.ReadWaitResultResponse:
                            // A 100 ms read timeout lets each ReadDataMessage return quickly when
                            // nothing has arrived; the 500 ms value is restored before leaving
                            // this state.
                            mFtdiPort.SetTimeOuts(100, 500);
                            mTimerTicks = 0;
                            tmrMilliSec.Enabled = true;
                            tmrMilliSec.Start();

                            // Up to 200 ticks, about 20 s, for each reply, trying one frame read
                            // every 50 ms. A framing or checksum failure returns an empty payload,
                            // which decodes as NoData and keeps polling; only a valid frame with
                            // an unexpected payload length stops as DataError.
                            while (mTimerTicks < 200)
                            {
                                System.Threading.Thread.Sleep(50);

                                results = ReadWaitResponseFromTestBox();

                                if (results.WaitState == TestBoxWaitResults.WaitStates.Waiting ||
                                    results.WaitState == TestBoxWaitResults.WaitStates.Results ||
                                    results.WaitState == TestBoxWaitResults.WaitStates.DataError)
                                {
                                    break;

                                }// end of if( ( results.WaitState == ... )
                                else
                                {
                                    HandleDoApplicationEvents();

                                } // End of else

                            } // End of while( mTimerTicks < 200)
                            
                            tmrMilliSec.Stop();
                            tmrMilliSec.Enabled = false;
                           
                            // A Waiting reply runs this state again with a fresh 20 s window;
                            // testNumber only feeds the status text.
                            if (results.WaitState == TestBoxWaitResults.WaitStates.Waiting)
                            {
                                tpStateText = "Test " + testNumber.ToString() + " of 7 completed.\r\n";

                                testNumber++;
                                tpStateText += "Test " + testNumber.ToString() + " of 7 started, please wait...";
                                state = TestProcessStates.ReadWaitResultResponse;

                            } // End of if( result.WaitState == ...)
                            else if (results.WaitState == TestBoxWaitResults.WaitStates.Results)
                            {
                                tpStateText = "Test " + testNumber.ToString() + " of 7 completed.\r\n";
                                tpStateText += "Test Results received, please wait...";
                                state = TestProcessStates.TestResultsReceived;

                            } // End of else if (results.WaitState == TestBoxWaitResults.WaitStates.Results)
                            else if (results.WaitState == TestBoxWaitResults.WaitStates.DataError)
                            {
                                tpStateText = "ERROR: Test result Data Error...";
                                retVal = TestResultReturnCodes.DataError;
                                state = TestProcessStates.PrepareToExit;

                            } // End of else if (results.WaitState == TestBoxWaitResults.WaitStates.DataError)
                            else
                            {
                                // Reached when the tick limit ran out with the last read decoding
                                // as NoData.
                                tpStateText = "ERROR: Test result Time Out...";
                                state = TestProcessStates.ReadWaitResultTimeOut;

                            } // End of else

                            // Runs on every exit from this state, so the next wait starts at zero
                            // ticks and later reads use the 500 ms timeout again.
                            mTimerTicks = 0;
                            mFtdiPort.SetTimeOuts(500, 500);
                            break;

                        case TestProcessStates.ReadWaitResultTimeOut:
                            retVal = TestResultReturnCodes.ReadWaitResultTimeOut;
                            state = TestProcessStates.PrepareToExit;
                            break;

                        case TestProcessStates.TestResultsReceived:
                            tpStateText = "Processing Test Results...";
                            state = TestProcessStates.ProcessResults;
                            break;

                        case TestProcessStates.ProcessResults:
                            // Every result other than AllTestsPassed, IncorrectProcessorId
                            // included, ends as TestFailed; the details stay in results.TestResult
                            // and ResultText.
                            if (results.TestResult == TestBoxWaitResults.TestResults.AllTestsPassed)
                            {
                                tpStateText = "Test Passed...";
                                state = TestProcessStates.TestSuccess;
                            } //End of if( results.TestResult == AllTestsPassed...)
                            else
                            {
                                tpStateText = "Test Failed...";
                                state = TestProcessStates.TestFailed;

                            } // End of else

                            break;

                        case TestProcessStates.TestSuccess:
                            retVal = TestResultReturnCodes.TestSuccess;
                            state = TestProcessStates.PrepareToExit;
                            tpStateText = "Exiting Test Process...";
                            break;

                        case TestProcessStates.TestFailed:
                            retVal = TestResultReturnCodes.TestFailed;
                            state = TestProcessStates.PrepareToExit;
                            tpStateText = "Exiting Test Process...";
                            break;

                        case TestProcessStates.PrepareToExit:
                            // The code is stored on the last decoded reply, so on DataError the
                            // caller also gets that reply's RawData.
                            results.TestResultReturnCode = retVal;
                            tpStateText = "Exiting Test Process...";
                            state = TestProcessStates.Exit;
                            
                            break;

                        case TestProcessStates.Exit:
                        default:
                            break;
                            
                    } // End of switch (state)

                } // End of while( state != TestProcessStates.Exit)

                return (results);

            }
            catch (Exception ex)
            {
                throw (ex);
            } // End of try/catch
         
        } // End of ExecuteTestProcedure method

        /// <summary>
        /// Runs when the device count changes. While connected, a count of zero disconnects, and a
        /// smaller nonzero count triggers a ping that reconnects by searching again if the box is
        /// gone; a larger count is ignored. While not connected, any nonzero count waits about 3.5
        /// s and then searches.
        /// </summary>
        public void CheckForConnectedReactModule(uint PreviousCount, uint NewCount)
        {
            mCurrentDeviceCount = NewCount;
            mDebug = mFtdiPort.DebugMsg;

            try
            {
                // We check for a Change in module connection status
                if (mConnectedToDevice == true)
                {
                    // If connection is lost, close com port
                    if (NewCount == 0)
                    {
                        DisconnectFromDevice();

                    } // End of if (DeviceCount == 0)
                    else
                    {
                        // A device was removed, check the Tester Box is still there
                        if (NewCount < PreviousCount)
                        {
                            // A lower count may mean another FTDI device was removed, so the ping
                            // tells whether the box itself is still present.
                            if (PingForTesterBox() == false)
                            {
                                DisconnectFromDevice();
                                // Searches with ClosePortIfOpen true and raises ConnectionChanged
                                // when another device answers.
                                SearchAndConnectToDevice(true, false);

                            } // End of if (PingForTesterBox() == false)

                        } // End of if( NewCount < PreviousCount)

                    } // End of else

                } // End of if (mConnectedToDevice == true)
                else
                {
                    // No device connected, check for new device added
                    if (NewCount != 0)
                    {
                        // At least one device added, check for Tester Box...
                        mTimerTicks = 0;
                        tmrMilliSec.Enabled = true;
                        tmrMilliSec.Start();

                        // 35 ticks of 100 ms, about 3.5 s, pass before the search, with host
                        // events handled every 100 ms.
                        while (mTimerTicks < 35)
                        {
                            System.Threading.Thread.Sleep(100);
                            HandleDoApplicationEvents();
                        } // End of while( mTimerTicks < 35)

                        tmrMilliSec.Stop();

                        mTimerTicks = 0;
                        SearchAndConnectToDevice(false, false);

                    } // End of if( DeviceCount != 0)

                } // End of else

            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch

        } // End of CheckForConnectedReactModule method
        
        /// <summary>
        /// Tries each FTDI X-series device in turn: opens it by serial number, pings it and stops
        /// at the first that answers. result keeps the last value set, so if the first device
        /// cannot be opened and the second opens but does not answer, CantOpenPort is returned. An
        /// empty device list returns NotSet without raising events.
        /// </summary>
        public ConnectToDeviceReturnCodes SearchAndConnectToDevice(bool ClosePortIfOpen, bool SilentConnectionChangedEvent)
        {
            ReactTestBoxConnectToDeviceStates state = ReactTestBoxConnectToDeviceStates.Start;
            ConnectToDeviceReturnCodes result = ConnectToDeviceReturnCodes.NotSet; 
            ReactStatusEventArgs SearchStatusEventArgs = new ReactStatusEventArgs("Starting connection process");

            try
            {
                mConnectedFtdiSerialNumber = "";
                // Refreshes ConnectedDevices, which the loop below indexes by position.
                mFtdiPort.LoadDeviceList(FTD2XX_Net.SharpFTD2XX.FT_Device.FT_DEVICE_X_SERIES);
                
                for (int i = 0; i < mFtdiPort.ConnectedDevices.Length; i++)
                {
                    // Runs the connection state machine for device i; state is set back to Start
                    // after a failure so the next device starts fresh.
                    while( state != ReactTestBoxConnectToDeviceStates.Exit )
                    {
                        HandleDoApplicationEvents();
                        SearchStatusEventArgs.StatusText = "";

                        switch (state)
                        {

                            case ReactTestBoxConnectToDeviceStates.Start:
                                state = ReactTestBoxConnectToDeviceStates.TestForPortOpen;
                                break;

                            case ReactTestBoxConnectToDeviceStates.TestForPortOpen:
                                // With an open port and ClosePortIfOpen false, the ping goes over
                                // the port already open, which may not be device i.
                                if (mFtdiPort.DeviceIsOpen == true)
                                {
                                    if (ClosePortIfOpen == true)
                                    {
                                        SearchStatusEventArgs.StatusText = "Port already open, closing port";
                                        
                                        state = ReactTestBoxConnectToDeviceStates.CloseOpenPort;

                                    } // End of if( ClosePortIfOpen == true)
                                    else
                                    {
                                        state = ReactTestBoxConnectToDeviceStates.SendPingCmd;
                                        
                                    } // End of else

                                } // End of if( mFtdiPort.DeviceIsOpen == true)
                                else
                                {
                                    state = ReactTestBoxConnectToDeviceStates.OpenPort;
                                } // End of else

                                break;

                            // Only sets status text; the close itself happens in
                            // OpenPortBySerialNumber, which disconnects first when mFtdiPortIsOpen
                            // is set.
                            case ReactTestBoxConnectToDeviceStates.CloseOpenPort:
                                SearchStatusEventArgs.StatusText = "Closing port";
                                state = ReactTestBoxConnectToDeviceStates.OpenPort;
                                break;

                            case ReactTestBoxConnectToDeviceStates.OpenPort:
                                SearchStatusEventArgs.StatusText = "Opening port";

                                // Up to three open attempts with this device's serial number,
                                // configured for 19200 baud on success.
                                if (OpenPortBySerialNumber(mFtdiPort.ConnectedDevices[i].DeviceSerialNumber) == true)
                                {
                                    state = ReactTestBoxConnectToDeviceStates.SendPingCmd;

                                } // End of if (OpenPortBySerialNumber(mConnectedDevices... == true)
                                else
                                {
                                    state = ReactTestBoxConnectToDeviceStates.OpenPortFailure;

                                } // End of else

                                break;

                            case ReactTestBoxConnectToDeviceStates.OpenPortFailure:
                                SearchStatusEventArgs.StatusText = "Unable to open port!";

                                result = ConnectToDeviceReturnCodes.CantOpenPort;
                                state = ReactTestBoxConnectToDeviceStates.NotConnected;
                                break;

                            case ReactTestBoxConnectToDeviceStates.SendPingCmd:
                                // After opening port, wait...
                                System.Threading.Thread.Sleep(50);

                                if (PingForTesterBox() == true)
                                {
                                    SearchStatusEventArgs.StatusText = "Tester Box Connected";
                                    state = ReactTestBoxConnectToDeviceStates.Connected;
                                } // End of if (PingForTesterBox() == true)
                                else
                                {
                                    state = ReactTestBoxConnectToDeviceStates.NotConnected;
                                } // End of else

                                break;

                            case ReactTestBoxConnectToDeviceStates.NotConnected:
                                // Closes whatever was opened before the next device is tried; a
                                // ConnectionChanged event is raised only if a connection had been
                                // recorded.
                                DisconnectFromDevice();
                                mConnectedToDevice = false;
                                state = ReactTestBoxConnectToDeviceStates.Exit;
                                break;

                            case ReactTestBoxConnectToDeviceStates.Connected:
                                result = ConnectToDeviceReturnCodes.Connected;
                                // Changing the flag here, before Exit, is what the check after the
                                // loop uses to stop searching.
                                if (mConnectedToDevice == false)
                                {
                                    mConnectedToDevice = true;

                                } // End of if (mConnectedToDevice == false)

                                state = ReactTestBoxConnectToDeviceStates.Exit;
                                break;

                            case ReactTestBoxConnectToDeviceStates.Exit:
                            default:
                                break;

                        } // End of switch( state )

                    } // End of while( !( state == ReactTestBoxConnectToDeviceStates.Exit) )

                    // Set only by the Connected state, so this marks the device that answered the
                    // ping.
                    if ( mConnectedToDevice )
                    {
                        mConnectedFtdiSerialNumber = mFtdiPort.ConnectedDevices[i].DeviceSerialNumber;
                        
                        if( SilentConnectionChangedEvent == false)
                        {
                            if( ConnectionChanged != null )
                            {
                                ConnectionChanged(new
                                    ReactConnectionStatusChangedEventArgs(mConnectedToDevice,
                                    ReactConnectedDeviceTypes.TesterBox, false));

                            } // End of if (ConnectionChanged != null)

                        } // End of if(SilenceConnectionChangedEvent == false)

                        // Leaves the device loop, so the first device that answers wins and later
                        // ones are not opened.
                        break;

                    } // End of if( mConnectedToDevice )
                    else
                    {
                        state = ReactTestBoxConnectToDeviceStates.Start;
                        
                    } // End of else

                } // End of for( int i=0...)

            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch

            return (result);

        } // End of SearchAndConnectToDevice

        /// <summary>
        /// Whatever happens in the body, the finally block closes the device and clears both flags,
        /// so an exception from the purge or the reset still leaves the object disconnected.
        /// </summary>
        public void DisconnectFromDevice()
        {
            try
            {
                mConnectedFtdiSerialNumber = "";

                if (mConnectedToDevice == true)
                {
                    mConnectedToDevice = false;

                    // Raised only on the change from connected to not connected, so repeated calls
                    // report it once.
                    if (ConnectionChanged != null)
                    {
                        ConnectionChanged(new
                            ReactConnectionStatusChangedEventArgs(mConnectedToDevice,
                            ReactConnectedDeviceTypes.NotSetNotConnected, false));

                    } // End of if ( ConnectionChanged != null)

                } // End of if( mConnectedToDevice == true)

                System.Threading.Thread.Sleep(100);
                // The purge and ResetModule run even when no connection had been recorded, and the
                // result of ResetModule is not checked.
                mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX | FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_TX);

                ResetModule();
            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch
            finally
            {
                mFtdiPort.CloseDevice();
                mConnectedToDevice = false;
                mFtdiPortIsOpen = false;
            } // End of finally

        } // End of DisconnectFromDevice method

        /// <summary>
        /// Makes up to three OpenDevice attempts 100 ms apart, disconnecting first if a port is
        /// marked open. On success the port is set to 19200 baud, 8 data bits, 1 stop bit, no
        /// parity, no flow control and 500 ms timeouts, then purged. After a final failure the
        /// device is reset and closed, and mFtdiPortIsOpen reflects the outcome.
        /// </summary>
        private bool OpenPortBySerialNumber(string SerialNumber)
        {
            int OpenRetryCntr = 0;
            bool DeviceFound = false;
            bool retVal = false;
            OpenPortStatusStates state = OpenPortStatusStates.Start;

            try
            {
                while (state != OpenPortStatusStates.Exit)
                {
                    HandleDoApplicationEvents();

                    switch (state)
                    {
                        case OpenPortStatusStates.Start:
                            // A port left open from an earlier device is closed through
                            // DisconnectFromDevice, which also pulses RTS and may raise
                            // ConnectionChanged.
                            if (mFtdiPortIsOpen)
                            {
                                DisconnectFromDevice();

                            } // End of if (mFtdiPortIsOpen)

                            state = OpenPortStatusStates.OpenDevice;
                            break;

                        case OpenPortStatusStates.OpenDevice:

                            if( mFtdiPort.OpenDevice(SerialNumber) )
                            {
                                mFtdiPort.SetDataCharacteristics(
                                    FTD2XX_Net.SharpFTD2XX.FtWordLengths.FT_BITS_8,
                                    FTD2XX_Net.SharpFTD2XX.FtStopBits.FT_STOP_BITS_1,
                                    FTD2XX_Net.SharpFTD2XX.FtParity.FT_PARITY_NONE );
                                
                                mFtdiPort.SetFlowControl( FTD2XX_Net.SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0, 0 );
                                mFtdiPort.SetTimeOuts( Convert.ToUInt32 ( 500 ), Convert.ToUInt32( 500 ) );
                                mFtdiPort.SetBaudRate( 19200 );
                                mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_TX | FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);

                                state = OpenPortStatusStates.DeviceFound;

                            }// End of if (mFtdiPort.OpenDevice( SerialNumber))
                            else
                            {
                                // Counter trace: a failure at 0 retries with 1, a failure at 1
                                // retries with 2, and a failure at 2 gives up, so three attempts
                                // in all.
                                if (OpenRetryCntr < 2)
                                {
                                    OpenRetryCntr++;
                                    System.Threading.Thread.Sleep(100);
                                    state = OpenPortStatusStates.Start;

                                } // End of if (OpenRetryCntr < 2)
                                else
                                {
                                    state = OpenPortStatusStates.DeviceNotFound;

                                } // End of else

                            } // End of else

                            break;

                        case OpenPortStatusStates.DeviceFound:
                            DeviceFound = true;
                            state = OpenPortStatusStates.PrepareForExit;
                            break;

                        case OpenPortStatusStates.DeviceNotFound:
                            DeviceFound = false;
                            mSerialNumber = "";
                            state = OpenPortStatusStates.PrepareForExit;
                            break;

                        case OpenPortStatusStates.Error:
                            DisconnectFromDevice();
                            DeviceFound = false;
                            state = OpenPortStatusStates.PrepareForExit;
                            break;

                        case OpenPortStatusStates.PrepareForExit:
                            if( DeviceFound == false )
                            {
                                // Reset and close run only after every attempt failed, leaving the
                                // wrapper closed.
                                mFtdiPort.ResetDevice();
                                mFtdiPort.CloseDevice();

                            } // End of if (DeviceFound == false)

                            retVal = DeviceFound;

                            state = OpenPortStatusStates.Exit;
                            break;

                        case OpenPortStatusStates.Exit:
                        default:
                            break;

                    } // End of switch (state)

                } // End of while( state != OpenPortStatusStates.Exit)

            } // End of try
            catch (Exception ex)
            {
                // Only an exception thrown while the last driver status is FT_DEVICE_NOT_FOUND is
                // passed on; other exceptions are dropped and the method returns DeviceFound as it
                // stood.
                if (mFtdiPort.LastFtStatusMessage == FTD2XX_Net.SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND)
                {
                    retVal = false;
                    throw (ex);
                } // End of if (mFtdiPort.LastReturnCode == ...)

            } // End of catch

            // Set only on paths that do not throw, so an exception leaves the flag unchanged.
            mFtdiPortIsOpen = DeviceFound;
            return (DeviceFound);

        } // End of OpenPortBySerialNumber

        /// <summary>
        /// Sends LinkStart with no payload and accepts only a reply whose command byte is LinkStart
        /// with 0x80 set: 1 | 0x80 = 0x81. An empty reply leaves the result false.
        /// </summary>
        private bool PingForTesterBox()
        {
            bool PingSuccessful = false;

            try
            {
                if (SendDeviceMessage(Cmd.LinkStart))
                {

                    // This reader returns the command byte alone, so dataIn[0] is compared with
                    // 0x81 rather than with payload data.
                    byte[] dataIn = ReadDataMessageFromInvalidOpCode(Cmd.LinkStart);

                    if (dataIn != null && dataIn.Length != 0)
                    {
                        if (dataIn[0] == 0x81)
                        {
                            PingSuccessful = true;
                        }
                        else
                        {
                            PingSuccessful = false;
                        }
                    } // End of if (dataIn != null && ...)

                } // End of if (SendDeviceMessage(Cmd.LinkStart) == true)

            } // End of try

            catch (Exception ex)
            {
                PingSuccessful = false;
                throw (ex);

            } // End of catch

            return (PingSuccessful);

        } // End of PingForTesterBox method

        /// <summary>
        /// Returns whether the Test frame was fully written; the box's replies are read separately
        /// by ReadWaitResponseFromTestBox.
        /// </summary>
        private bool StartTest()
        {
            bool success = false;
          
            try
            {
                if (SendDeviceMessage(Cmd.Test))
                {
                    success = true;
                } // End of if (SendDeviceMessage(Cmd.Test) == true)

            } // End of try

            catch (Exception ex)
            {
                success = false;
                throw (ex);

            } // End of catch

            return (success);

        } // End of StartTest method
    
        /// <summary>
        /// Any framing or checksum failure comes back from ReadDataMessage as an empty array, which
        /// decodes as NoData.
        /// </summary>
        private TestBoxWaitResults ReadWaitResponseFromTestBox()
        {
            byte[] read;
            TestBoxWaitResults retVal;
            
            try
            {
                read = ReadDataMessage(Cmd.Test);
                retVal = new TestBoxWaitResults(read);
            }
            catch (Exception ex)
            {
                retVal = new TestBoxWaitResults(new byte[0] );
                
                throw (ex);

            } // End of catch
  
            return retVal;

        } // End of ReadWaitResponseFromTestBox method

        /// <summary>
        /// Frame layout: 0xA0, 0xC9, payload length, command, payload, checksum, for 5 + length
        /// bytes. Only the low 8 bits of the length are sent. For Test with payload 0x10 the bytes
        /// before the checksum sum to 0x17F, so the checksum is 0x81.
        /// </summary>
        private bool SendDeviceMessage(Cmd Cmd, ref byte[] dataIn)
        {
            int retVal = 0;
            
            byte[] dataOut = new byte[5 + dataIn.Length];

            try
            {
                // The last byte must be 0 when CalculateChecksum sums the whole array, so that the
                // checksum covers only the other bytes.
                Array.Clear(dataOut, 0, dataOut.Length);

                dataOut[0] = 0xA0;
                dataOut[1] = 0xC9;
                dataOut[2] = (byte)(dataIn.Length & 0xFF);
                dataOut[3] = (byte)Cmd;

                dataIn.CopyTo(dataOut, 4);

                byte checksum = CalculateChecksum(ref dataOut);

                dataOut[dataOut.Length - 1] = checksum;


                retVal = Write(ref dataOut);

                if (retVal == dataOut.Length)
                {
                    return true;

                } 
                else if( retVal == 0)
                {
                    // When nothing was written, both queues are purged and the frame is sent once
                    // more after 25 ms; a partial write fails without a retry.
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_TX | FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    System.Threading.Thread.Sleep(25);
                    retVal = Write(ref dataOut);
                    
                    if (retVal == dataOut.Length)
                    {
                        return true;
                    } // End of if (retVal == dataOut.Length)
                    else
                    {
                        return false;
                    } // End of else
                    
                } // End of else if( retVal == 0)
                else
                {
                    return false;
                } // End of else
                
            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch

        } // End of SendDeviceMessage

        /// <summary>
        /// Payload-free frame of five bytes with length 0. Checksum examples: LinkStart sums to
        /// 0x16A and gets 0x96; Test sums to 0x16E and gets 0x92.
        /// </summary>
        private bool SendDeviceMessage(Cmd Cmd)
        {
            int retVal = 0;

            byte[] dataOut = new byte[] { 0xA0, 0xC9, 0x00, 0x00, 0x00 };

            try
            {
                dataOut[3] = (byte)Cmd;

                byte checksum = CalculateChecksum(ref dataOut);

                dataOut[dataOut.Length - 1] = checksum;

                retVal = Write(ref dataOut);

                if (retVal == dataOut.Length)
                {
                    return true;

                }
                else if (retVal == 0)
                {
                    // Unlike the payload overload, this retry does not purge the queues first.
                    System.Threading.Thread.Sleep(25);
                    retVal = Write(ref dataOut);

                    if (retVal == dataOut.Length)
                    {
                        return true;
                    } // end of if (retVal == dataOut.Length)
                    else
                    {
                        return false;
                    } // End of else

                }
                else
                {
                    return false;
                } // End of else

            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch

        } // End of SendDeviceMessage

        /// <summary>
        /// Returns the count of bytes written, or -1 when no wrapper exists, which never matches a
        /// frame length. The 10 ms pause after each write spaces out consecutive frames.
        /// </summary>
        private int Write(ref byte[] data)
        {
            try
            {
                if (mFtdiPort != null)
                {
                    int retVal = (int)mFtdiPort.Write(ref data);
                    System.Threading.Thread.Sleep(10);

                    return retVal;

                } // End of if( mFtdiPort != null)
                else
                {
                    return (-1);
                } // End of else


            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch

        } // End of Write method

        /// <summary>
        /// Checks a five-byte reply with no payload: both sync bytes, the echoed command and the
        /// checksum. The length byte is read but not checked, and only pass or fail is returned.
        /// </summary>
        private bool ReadResponseMessage(Cmd cmd)
        {
            uint bytesRead = 0;
            int rxChecksum;

            // This is where the response is stored
            byte[] dataIn = new byte[1];
            
            // This is where we assmeble the whole response before returning it.
            byte[] response = new byte[5];

            int counter = 0;

            dataIn = new byte[1];

            try
            {
                // Look for the first Sync Byte
                while (counter < 10)
                {
                    // A read returning no byte within the timeout ends the attempt at once.
                    bytesRead = mFtdiPort.Read(ref dataIn, 1);

                    if (bytesRead != 1)
                    {
                        return false;
                    }
                    else if (dataIn[0] == 0xA0)
                    {
                        response[0] = dataIn[0];
                        break;

                    }

                    counter++;
                } // End of while( counter < 10)

                dataIn = new byte[1];

                // Verify second Sync Byte
                bytesRead = mFtdiPort.Read(ref dataIn, 1);

                if (bytesRead != 1)
                {
                    return (false);
                } // End of if (bytesRead != 1)

                if (dataIn[0] == 0xC9)
                {
                    response[1] = dataIn[0];
                }
                else
                {
                    return false;
                } // End of if (dataIn[0] == 0xC9)


                dataIn = new byte[3];
                bytesRead = mFtdiPort.Read(ref dataIn, 3);

                if (bytesRead != 3)
                {
                    // A short header read purges the receive queue, so leftover bytes of this
                    // frame are not read as the start of the next.
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);

                    // Less then expected # of Rx Bytes, go on...
                    return (false);
                } // End of if (bytesRead != 3)

                Array.Copy(dataIn, 0, response, 2, dataIn.Length);

                if (response[3] != (byte)cmd)
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return false;
                } // End of if (response[3] != cmd)

                // convert from byte to int
                rxChecksum = (response[4] & 0xFF);

                if (rxChecksum != CalculateRxChecksum(ref response))
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return false;
                } // End of if (rxChecksum != CalculateRxChecksum(ref response))

                return (true);
            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch

        } // End of ReadResponseMessage method

        /// <summary>
        /// Reads one frame for cmd and returns its payload, or an empty array on any timeout,
        /// framing, length or checksum failure. For a one-byte payload 0xAA, the header A0 C9 01 05
        /// is followed by two bytes, 0xAA and the checksum 0xE7, and the result is { 0xAA }.
        /// </summary>
        private byte[] ReadDataMessage(Cmd cmd)
        {
            byte[] rxData = new byte[1];
            byte[] dataIn = new byte[4];
            byte[] dataLessChecksum;
            byte[] dataOut = new byte[0];
            uint bytesRead = (uint)0;
            int rxChecksum;
            uint dataCount;

            int counter = 0;

            try
            {
                // Look for the first Sync Byte
                while (counter < 10)
                {
                    rxData = new byte[1];

                    bytesRead = mFtdiPort.Read(ref rxData, (uint)1);

                    if (bytesRead != (uint)1)
                    {
                        return (new byte[0]);
                    }
                    else if (rxData[0] == 0xA0)
                    {
                        dataIn[0] = rxData[0];
                        break;

                    }

                    counter++;
                } // End of while( counter < 10)

                rxData = new byte[1];

                // Verify second Sync Byte
                bytesRead = mFtdiPort.Read(ref rxData, (uint)1);

                if (bytesRead != (uint)1)
                {
                    return (new byte[0]);
                } // End of if (bytesRead != 1)

                if (rxData[0] == 0xC9)
                {
                    dataIn[1] = rxData[0];
                }
                else
                {
                    return (new byte[0]);
                } // End of if (rxData[0] == 0xC9)


                rxData = new byte[2];
                bytesRead = mFtdiPort.Read(ref rxData, (uint)2);

                if (bytesRead != (uint)2)
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);

                    // Less then expected # of Rx Bytes, go on...
                    return (new byte[0]);
                } // End of if (bytesRead != 2)

                Array.Copy(rxData, 0, dataIn, 2, 2);

                // The reply must echo the command just sent; a mismatch purges the receive queue
                // and returns empty.
                if (dataIn[3] != (byte)cmd)
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return new byte[0];
                } // End of if (dataIn[3] != cmd)

                // convert from byte to uint
                dataCount = ((uint)(dataIn[2] & 0xFF) + (uint)1);

                // A length byte above 128 gives a dataCount above 129 and is rejected before the
                // payload read.
                if (dataCount > (MAX_DATA_PAYLOAD + (uint)1))
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return (new byte[0]);
                }

                rxData = new byte[dataCount];
                bytesRead = mFtdiPort.Read(ref rxData, dataCount);

                if (bytesRead != dataCount)
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return (new byte[0]);
                } // End of if (bytesRead != dataCount)

                // Rebuilt as header, payload and checksum in one array, because
                // CalculateRxChecksum sums every byte except the last.
                dataLessChecksum = new byte[rxData.Length + dataIn.Length];
                dataIn.CopyTo(dataLessChecksum, 0);
                rxData.CopyTo(dataLessChecksum, dataIn.Length);


                // convert from byte to int
                rxChecksum = (dataLessChecksum[dataLessChecksum.Length - 1] & 0xFF);

                if (rxChecksum != CalculateRxChecksum(ref dataLessChecksum))
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return (new byte[0]);
                } // End of if (rxChecksum != CalculateRxChecksum(ref dataLessChecksum))

                // Return the data only, without the header and checksum
                dataOut = new byte[dataCount - 1];
                // Copies dataCount - 1 bytes starting after the 4-byte header, leaving out the
                // checksum.
                Array.Copy(dataLessChecksum, dataIn.Length, dataOut, 0, dataOut.Length);

                return (dataOut);
            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch

        } // End of ReadDataMessage

        /// <summary>
        /// Same framing checks as ReadDataMessage, but the command byte must be cmd with 0x80 set,
        /// and only that command byte is returned; the payload is checked by the checksum and then
        /// dropped.
        /// </summary>
        private byte[] ReadDataMessageFromInvalidOpCode(Cmd cmd)
        {
            byte[] rxData = new byte[1];
            byte[] dataIn = new byte[4];
            byte[] dataLessChecksum;
            byte[] dataOut = new byte[0];
            uint bytesRead = (uint)0;
            int rxChecksum;
            uint dataCount;

            int counter = 0;


            try
            {
                // Look for the first Sync Byte
                while (counter < 10)
                {
                    rxData = new byte[1];

                    bytesRead = mFtdiPort.Read(ref rxData, (uint)1);

                    if (bytesRead != (uint)1)
                    {
                        return (new byte[0]);
                    }
                    else if (rxData[0] == 0xA0)
                    {
                        dataIn[0] = rxData[0];
                        break;

                    }

                    counter++;
                } // End of while( counter < 10)

                rxData = new byte[1];

                // Verify second Sync Byte
                bytesRead = mFtdiPort.Read(ref rxData, (uint)1);

                if (bytesRead != (uint)1)
                {
                    return (new byte[0]);
                } // End of if (bytesRead != 1)

                if (rxData[0] == 0xC9)
                {
                    dataIn[1] = rxData[0];
                }
                else
                {
                    return (new byte[0]);
                } // End of if (rxData[0] == 0xC9)


                rxData = new byte[2];
                bytesRead = mFtdiPort.Read(ref rxData, (uint)2);

                if (bytesRead != (uint)2)
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);

                    // Less then expected # of Rx Bytes, go on...
                    return (new byte[0]);
                } // End of if (bytesRead != 2)

                Array.Copy(rxData, 0, dataIn, 2, 2);

                // The inner byte cast keeps the comparison to one byte: for LinkStart, 0x01 | 0x80
                // gives 0x81.
                if (dataIn[3] != (byte)((byte)cmd | 0x80))
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return new byte[0];
                } // End of if (dataIn[3] != (cmd | 0x80))

                // convert from byte to uint
                dataCount = ((uint)(dataIn[2] & 0xFF) + (uint)1);

                if (dataCount > (MAX_DATA_PAYLOAD + (uint)1))
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return (new byte[0]);
                }

                rxData = new byte[dataCount];
                bytesRead = mFtdiPort.Read(ref rxData, dataCount);

                if (bytesRead != dataCount)
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return (new byte[0]);
                } // End of if (bytesRead != dataCount)


                dataLessChecksum = new byte[rxData.Length + dataIn.Length];
                dataIn.CopyTo(dataLessChecksum, 0);
                rxData.CopyTo(dataLessChecksum, dataIn.Length);


                // convert from byte to int
                rxChecksum = (dataLessChecksum[dataLessChecksum.Length - 1] & 0xFF);

                if (rxChecksum != CalculateRxChecksum(ref dataLessChecksum))
                {
                    mFtdiPort.PurgeBuffers(FTD2XX_Net.SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    return (new byte[0]);
                } // End of if (rxChecksum != CalculateRxChecksum(ref dataLessChecksum))

                // Return the op code only
                dataOut = new byte[1];
                dataOut[0] = dataIn[3];

                return (dataOut);
            } // End of try
            catch (Exception ex)
            {
                throw (ex);
            } // End of catch

        } // End of ReadDataMessageFromInvalidOpCode

        /// <summary>
        /// Clears RTS, sets it about 2 ms later, clears it about 5 ms after that, producing a short
        /// pulse on the line. The first failing call ends the sequence and leaves RTS as it was at
        /// that point.
        /// </summary>
        public bool ResetModule()
        {
            if (mFtdiPort.ClearRts() == false)
            {
                return false;
            } // End of if( ClearRTS == false)

            System.Threading.Thread.Sleep(2);

            if (mFtdiPort.SetRts() == false)
            {
                return false;
            } // End of if( SetRTS == false)

            System.Threading.Thread.Sleep(5);

            return (mFtdiPort.ClearRts());

        } // End of ResetModule method

        /// <summary>
        /// Negates the sum of all bytes and keeps the low 8 bits, so once stored in the last slot
        /// the whole frame sums to 0 modulo 256. The caller must leave that slot at 0 before
        /// calling.
        /// </summary>
        private byte CalculateChecksum(ref byte[] byteData)
        {
            int tmpUInt = 0;
            byte retVal = 0x00;

            for (int i = 0; i < byteData.Length; i++)
            {
                tmpUInt += byteData[i];
            }

            tmpUInt *= -1;
            retVal = (byte)(tmpUInt & 0xFF);


            return (retVal);

        } // End of byte checksum method

        /// <summary>
        /// Same sum as CalculateChecksum but without the last byte, so it can be compared with a
        /// received checksum in place. For A0 C9 00 81 the sum is 490 and the checksum is 0x16.
        /// </summary>
        private byte CalculateRxChecksum(ref byte[] byteData)
        {
            int tmpUInt = 0;
            byte retVal = 0x00;

            // Don't include checksum byte in calculation! 
            for (int i = 0; i < byteData.Length - 1; i++)
            {
                tmpUInt += byteData[i];
            }

            tmpUInt *= -1;
            retVal = (byte)(tmpUInt & 0xFF);

            return (retVal);

        } // End of byte checksum method

        private void HandleDoApplicationEvents()
        {
            // Handlers run synchronously on the calling thread, so a host handler delays the loop
            // that called it.
            if (DoApplicationEvents != null)
            {
                DoApplicationEvents();

            } // End of if(DoApplicationEvents != null )

        } // End of HandleDoApplicationEvents() method

        // Event Handers
        void mFtdiPort_DeviceCountChanged(uint PerviousCount, uint NewCount)
        {
            try
            {
                // With auto-connect off, count changes are ignored. Otherwise the whole
                // reconnection, including its 3.5 s wait, runs on the thread that raised the
                // event, and exceptions propagate back to the wrapper.
                if (mAutoConnectToDevice)
                {
                    CheckForConnectedReactModule(PerviousCount, NewCount);
                }
            }

            catch (Exception ex)
            {
                throw (ex);
            } // End of catch
        }


        private void tmrMilliSec_Elapsed(object sender, ElapsedEventArgs e)
        {
            mTimerElapsed = true;
            // One tick per 100 ms interval; the wait loops compare this count with their limits.
            mTimerTicks++;

        } // End of tmrMilliSec_Elapsed


    } // End of React_TesterBox_FtdiComm class

} // End of FtdiCommunitcationsLib namespace
