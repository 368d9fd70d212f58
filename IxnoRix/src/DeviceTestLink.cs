using System;
using System.Threading;

namespace IxnoRix
{
    public class DeviceTestLink
    {
        public enum TestStates
        {
            None = 0,
            StartLink = 1,
            HVFord = 3,
            HVChrysler = 4,
            HSCAN = 5,
            ISO9141 = 6,
            GMJ1850VPW = 8,
            FordJ1850PWM = 9,
            ChryslerCCD = 10,
            ChryslerSCIEngA = 11,
            ChryslerSCITransA = 12,
            ChryslerSCIEngB = 13,
            ChryslerSCITransB = 14,
            KeypadTest = 16,
            FlashMemSDCard = 17,
            FullFlashMem = 18,
            SecondaryCAN = 22,
            SingleWireCAN = 23,
            LightSensor = 24,
            TestInit = 50,
            BoardID = 90,
            SoftwareVers = 91,
            ShutDown = 100,
            TestBoxPing = 1000001,
            AutoRepeatStateChange = 2000000,
        }

        private byte[] lRecvBuff = new byte[256];

        private byte[] lSendBuff = new byte[256];

        /// <summary>
        /// Communications port to use for testing device
        /// </summary>
        public CommBase CommPort = null;

        /// <summary>
        /// Create DeviceTestLink and attaches communications port to be used
        /// </summary>
        /// <param name="commport"></param>
        public DeviceTestLink(CommBase commport)
        {
            CommPort = commport;
        }

        /// <summary>
        /// Recycles the reset line for a newly opened communications port
        /// </summary>
        /// <returns></returns>
        public bool ResetDevice()
        {
            Boolean rc = false;
            CommBase.RS232HardwareLines lines = CommBase.RS232HardwareLines.None;
            //release device
            if (CommPort.SetHardwareLines(lines) == true)
            {
                Thread.Sleep(1);
                //reset device
                if (CommPort.SetHardwareLines(CommBase.RS232HardwareLines.DTR | lines) == true)
                {
                    Thread.Sleep(5);
                    if (CommPort.SetHardwareLines(lines) == true)
                    {
                        Thread.Sleep(4);
                        rc = true; //done
                    }
                }
            }
            return rc;
        }
        /// <summary>
        /// Sends command without waiting for a response
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool SendCommand(String command)
        {
            uint lLength = (uint)(MemoryHandler.SetStringInBuffer(ref lSendBuff, 0, command) - 1);
            return CommPort.SendBuffer(ref lSendBuff, 0, lLength);
        }
        /// <summary>
        /// Sends command with a reply formatted as such ("XXXX: MSG") and waits specified 
        /// number of milli-seconds to return with message
        /// </summary>
        /// <param name="command"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public String SendCommandAndGetReply(String command, uint timeout)
        {
            String resp = "";
            if (SendCommand(command) == true)
            {
                resp = WaitForReply(timeout);
                if ((resp.Length > 0) && (resp.StartsWith(command.Substring(0, 4)) == false))
                {
                    resp = "";  //incorrect first 4
                }
            }
            return resp;
        }
        /// <summary>
        /// Sends command with reply of echo followed by reply
        /// </summary>
        /// <param name="command"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public String SendCommandAndGetReplyWithEcho(String command, uint timeout)
        {
            String resp = "";
            if (SendCommand(command) == true)
            {
                resp = WaitForReply(timeout);
                resp = WaitForReply(timeout);
            }
            return resp;
        }
        /// <summary>
        /// Waits for a reply formatted as such ("XXXX: MSG")
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public String WaitForReply(uint timeout)
        {
            String lResult = "";
            uint lIDX = 0;
            uint lTime = (uint)Environment.TickCount;
            uint lTimeout = timeout;
            int lStateID = 0;
            while ((lTimeout > 0) && (lStateID < 4))
            {
                if (CommPort.WaitForData(lTimeout))
                {
                    if (CommPort.RecvBuffer(ref lRecvBuff, lIDX, 1))
                    {
                        byte c = lRecvBuff[lIDX];
                        switch(lStateID)
                        {
                            case 0:
                                if ((c == 'I') || (c == 'T'))
                                {
                                    lStateID++;
                                    lIDX++;
                                }
                                break;
                            case 1:
                                if ((c >= '0') && (c < ':'))
                                {
                                    lIDX++;
                                    if (lIDX == 4)
                                    {
                                        lStateID++;
                                    }
                                }
                                else
                                {
                                    lStateID = 0;
                                    lIDX = 0;
                                }
                                break;
                            case 2:
                                if (c == ':')
                                {
                                    lIDX++;
                                    lStateID++;
                                }
                                else
                                {
                                    lStateID = 0;
                                    lIDX = 0;
                                }
                                break;
                            default:
                                if ((c == '\n') || (c == '\r'))
                                {
                                    lRecvBuff[lIDX] = 0;
                                    lResult = MemoryHandler.GetStringFromBuffer(ref lRecvBuff, 0);
                                    lStateID++;
                                }
                                else
                                {
                                    lIDX++;
                                }
                                break;
                        }
                    }
                }
                if (lStateID < 4)
                {
                    uint lDiff = ((uint)Environment.TickCount - lTime);
                    if (timeout > lDiff)
                    {
                        lTimeout = (timeout - lDiff);
                    }
                    else
                    {
                        lTimeout = 0;
                    }
                }
            }
            return lResult;
        }
        /// <summary>
        /// Wait for binary reply of bytecnt
        /// </summary>
        /// <param name="timeout"></param>
        /// <param name="bytecnt"></param>
        /// <returns></returns>
        public byte[] WaitForReplyBinary(uint timeout, uint bytecnt)
        {
            byte[] lResult = null;
            uint lTime = (uint)Environment.TickCount;
            if (CommPort.WaitForData(timeout))
            {
                bool lGotit = true;
                lResult = new byte[bytecnt];
                while (CommPort.RecvBuffer(ref lResult, 0, bytecnt) == false)
                {
                    Thread.Sleep(50);
                    if (timeout < ((uint)System.Environment.TickCount - lTime))
                    {
                        lGotit = false;
                        break;
                    }
                    if ((lGotit == false) ||
                        (CommPort.Connected == false) ||
                        (CommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT))
                    {
                        break;
                    }
                }
                if (lGotit == false)
                {
                    lResult = null;
                }
            }
            return lResult;
        }
        /// <summary>
        /// Waits for data to come back until a linefeed or carraige return is encountered
        /// and then returns a string up to these points
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public String WaitForString(uint timeout)
        {
            String lResult = "";
            uint lIDX = 0;
            uint lTime = (uint)Environment.TickCount;
            uint lTimeout = timeout;
            int lStateID = 0;
            while ((lTimeout > 0) && (CommPort.WaitForData(lTimeout)) && (lStateID == 0) &&
                (CommPort.LastError != HTError.HTERR_ABORT) &&
                (CommPort.LastError != HTError.HTERR_DRVR_DEV_DISCONNECT))
            {
                if (CommPort.RecvBuffer(ref lRecvBuff, lIDX, 1))
                {
                    byte c = lRecvBuff[lIDX];
                    if (((c == '\n') || (c == '\r')) && (lIDX == 0))
                    {
                        // line end left over from the previous reply (WaitForReply stops at '\r')
                    }
                    else if ((c == '\n') || (c == '\r'))
                    {
                        lRecvBuff[lIDX] = 0;
                        lResult = MemoryHandler.GetStringFromBuffer(ref lRecvBuff, 0);
                        lStateID = 1;
                    }
                    else
                    {
                        lIDX++;
                    }
                }
                uint lDiff = ((uint)Environment.TickCount - lTime);
                if (timeout > lDiff)
                {
                    lTimeout = (timeout - lDiff);
                }
                else
                {
                    lTimeout = 0;
                }
            }
            return lResult;
        }
        /// <summary>
        /// Retrieves Hardware Version of board for 21.29
        /// </summary>
        /// <returns></returns>
        public int GetBoardHWVersion2129()
        {
            int rc = -1;
            byte[] lResult = null;
            int lTimeout = 3000;
            if (SendCommand("I090\n") == true)
            {
                do
                {
                    int lTime = System.Environment.TickCount;
                    lResult = WaitForReplyBinary((uint)lTimeout, 1);
                    int lDiff = System.Environment.TickCount;
                    if (lDiff >= lTime)
                    {
                        lTimeout -= lDiff - lTime;
                    }
                    else
                    {
                        lTimeout = 0;
                    }
                }
                while ((!((lResult != null) && (lResult.Length == 1) && (lResult[0] == 0xCC))) && (lTimeout > 0));
                if ((lResult != null) && (lResult.Length == 1) && (lResult[0] == 0xCC) && (lTimeout > 0))
                {
                    lResult = WaitForReplyBinary((uint)lTimeout, 3);
                    if ((lResult != null) && (lResult.Length == 3) && (lResult[1] == '\r') && (lResult[2] == '\n'))
                    {
                        String lSWVer;
                        rc = (int)lResult[0];
                        lResult = WaitForReplyBinary(3000, (uint)(4 * (rc - 1)));
                        lSWVer = WaitForReply(2000);
                    }
                }
            }
            return rc;
        }
        /// <summary>
        /// Retrieves Hardware Version of board for 23.68
        /// </summary>
        /// <returns></returns>
        public int GetBoardHWVersion2368()
        {
            int rc = -1;
            if (SendCommand("I090\n") == true)
            {
                String lResult = WaitForString(2000);
                if ((lResult.Length > 0) && (lResult.StartsWith(".") == true))
                {
                    rc = lResult.Length;
                    lResult = WaitForReply(2000);
                }
            }
            return rc;
        }
        /// <summary>
        /// Retrieves Hardware Version of board for 21.70 and newer
        /// </summary>
        /// <returns></returns>
        public int GetBoardHWVersionME20()
        {
            int rc = -1;
            if (SendCommand("I090\n") == true)
            {
                byte[] lResult = WaitForReplyBinary(1000, 2);
                if ((lResult != null) && (lResult.Length == 2))
                {
                    rc = (int)lResult[0];
                }
            }
            return rc;
        }
        /// <summary>
        /// Retrieves software version of test unit
        /// </summary>
        /// <returns></returns>
        public string GetTestSoftwareVersion()
        {
            String lResult = "";
            String lReply = SendCommandAndGetReply("I091\n", 2000);
            lReply = (lReply.Length > 5) ? lReply.Substring(5).Trim() : lReply;
            if ((lReply.Length > 0) && (lReply.StartsWith("VERSION") == true))
            {
                String[] lRV = lReply.Split((char[])null);
                if (lRV.Length == 2)
                {
                    lResult = lRV[1];
                    lReply = WaitForReply(2000);
                }
            }
            return lResult;
        }
        /// <summary>
        /// Performs the start unit test to see if device passed or not
        /// </summary>
        /// <returns></returns>
        public bool StartTestUnitLink()
        {
            bool rc = false;
            int lRetries = 32;
            String lReply = "";
            CommPort.SetPortSpeed(57600);
            do
            {
                //Every 4 tries, reset the unit
                if ((lRetries & 0x03) == 0)
                {
                    ResetDevice();
                    Thread.Sleep(850);
                }
                CommPort.ClearBuffers();
                lReply = SendCommandAndGetReply("I001\n", 750);
                if ((lReply.Length > 0) &&
                    ((lReply.StartsWith("I001: PASSED") == true) ||
                     (lReply.Equals("I001: UUT CONNECTED") == true)))
                {
                    rc = true;
                }
                else
                {
                    lRetries--;
                }
            }
            while ((rc == false) && (lRetries > 0));
            return rc;
        }
        /// <summary>
        /// Performs the start unit test to see if device passed or not
        /// </summary>
        /// <returns></returns>
        public int StartTestUnitLinkME20()
        {
            int rc = -1;
            int lRetries = 5;
            CommPort.SetPortSpeed(115200);
            do
            {
                //Every all that matters is to retrieve hardware version
                CommPort.ClearBuffers();
                rc = GetBoardHWVersionME20();
                if (rc == -1)
                {
                    lRetries--;
                }
            }
            while ((rc == -1) && (lRetries > 0) &&
                  (CommPort.LastError != HTError.HTERR_ABORT) &&
                  (CommPort.LastError != HTError.HTERR_DRVR_DEV_DISCONNECT));
            return rc;
        }
        /// <summary>
        /// Send board shutdown command
        /// </summary>
        public void ShutdownTestUnitLinkME20()
        {
            SendCommand("I100\n");
        }
        /// <summary>
        /// Performs power on test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformPostTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I050\n", 5000);
            if ((lReply.Length > 0) &&
                ((lReply.StartsWith("I050: PASSED") == true) ||
                 (lReply.StartsWith("UUT READY") == true)))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs SD Card Test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformSDCardTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I017\n", 15000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I017: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs Full Flash Memory Test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformFullFlashMemTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I018\n", 180000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I018: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs CAN test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformCANTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I005\n", 5000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I005: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs secondary Dual Wire CAN test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformCAN2DWTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I022\n", 5000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I022: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs secondary Single Wire CAN test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformCAN2SWTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I023\n", 5000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I023: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs CCD test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformCCDTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I010\n", 7000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I010: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs Keypad test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformKeypadTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I016\n", 15000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I016: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs SCI Engine test for ECM Most 2 systems to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformSCIEngineATest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I011\n", 7000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I011: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs SCI Transmission test for ECM Most 2 systems to see if device passes or not
        /// </summary>
        /// <returns></returns>

        public bool PerformSCITransATest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I012\n", 7000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I012: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs SCI Engine test for Intelligent Bus 2 to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformSCIEngineBTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I013\n", 7000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I013: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs SCI Transmission test for Intelligent Bus 2 to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformSCITransBTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I014\n", 7000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I014: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs High Voltage Chrysler test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformDCVoltageTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I004\n", 7000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I004: CHRYSLER HIGH VOLTAGE ENABLED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs High Voltage Ford test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformFDVoltageTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I003\n", 7000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I003: FORD HIGH VOLTAGE ENABLED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs GM J1850-VPW test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformGMJ1850VPWTest(bool extendedtime)
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I008\n", (uint)(extendedtime ? 20000 : 7000));
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I008: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs Ford J1850-PWM test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformFordJ1850PWMTest(bool extendedtime)
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I009\n", (uint)(extendedtime ? 20000 : 7000));
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I009: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs ISO9141 test to see if device passes or not
        /// </summary>
        /// <returns></returns>
        public bool PerformISO9141Test()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I006\n", 7000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I006: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
        /// <summary>
        /// Performs ambient light sensor test
        /// </summary>
        /// <returns></returns>
        public bool PerformLightSensorTest()
        {
            bool rc = false;
            String lReply = SendCommandAndGetReply("I025\n", 5000);
            if ((lReply.Length > 0) &&
                (lReply.StartsWith("I025: PASSED") == true))
            {
                rc = true;
            }
            return rc;
        }
    }
}
