using System;
using System.Collections.Generic;
using System.Linq;
using FTD2XX_Net;
using Threading = System.Threading;

namespace FtdiCommunitcationsLib
{
    public class Pp4FtdiComm
    {
        private SharpFTD2XX mFtd2;                  //SharpFtd2xx object

        private const ushort PacketOverHead = 9;       //Header + checksum
        private const int MaxConnect = 2;
        private const int MAXRETRY = 70;
        private byte mSequenceNumber = 0x00;
        private byte[] headerBuffer = new byte[6];
        private int mMaxPacketSize = 0x100;     //Max packet size - from device id request
        private int mMaxPacketPayLoadSize = 0x80;
        private int mMaxDataOnlyPayLoadSize = 0x80;
        public byte mWormCodeSegmentNumber = 0xFF;
        private bool mDeviceIsOpen = false;
        public ulong mSeed = 0;
        public bool timerElapsed = false;
        private int mReadResponseErrorId = -1;
        
        public event DoApplicationEventsWithMessageAndReturnHandler DoEventsWithReturn;

        private byte[] mRxDataBufForDebug = new byte[0];
        private string mDebugMsg = "";

        private enum Cmd : byte
        {
            WriteTableBlock = 0x1E,
            Acknowledge = 0x00,
            EditTableValue = 0x14,
            LoadDeviceTable = 0x12,
            BroadcastControl = 0x24,
            DebugData = 0x2F,
            DiagnosticTest = 0x01,
            BootMode = 0x2A,
            GetDeviceStatus = 0x02,
            IdRequest = 0x03,
            Initialize = 0x04,
            TableOffsetsAvailable = 0xA0,
            DeviceReset = 0xA4,
            SensorValuesAvailable = 0xA6,
            Key = 0x05,
            MemoryBlankCheck = 0x06,
            MemoryCalculateChecksum = 0x07,
            MemoryCalculateFullChecksum = 0x08,
            MemoryErase = 0x09,
            MemoryWrite = 0x0A,
            MemoryRead = 0x0B,
            MemoryTest = 0x0C,
            RequestTable = 0x10,
            RequestTableInfo = 0x28,
            SaveTableToFlash = 0x16,
            SeedRequest = 0x0D,
            SetDeviceStatus = 0x0E,
            SetIdInformation = 0x0F,
            SetCommSpeed = 0x11,
            Shutdown = 0x13,
            SpecialFunctionByteSet = 0x15,
            StartSpecialTestMode = 0x19,
            StartLink = 0x17,
            StopLink = 0x1B,
            RequestPassThroughInfo = 0x1C,
            RequestVehicleId = 0x1D,
            UnlockPcm = 0x1F,
            RequestVehicleDtcs = 0x20,
            RequestVinCode = 0x21,
            ResetPcm = 0x22,
            RequestSinglePidFromDevice = 0x23,
            RequestPidBlockFromDevice = 0x25,
            ClearDtcs = 0x26,
            RequestCalibrationId = 0x27,
            RecievedSinglePidValueFromDevice = 0x2B,
            RecievedPidBlockValueFromDevice = 0x2D,
            StopAllPids = 0x29,
            StopPidBlock = 0x2E,
            StopSinglePid = 0x2C,
            RequestSinglePidStreamFromDevice = 0x35,
            RequestPidBlockStreamFromDevice = 0x36,
            EndPcmDiagnosticMode = 0x3A,
            ReportEvent = 0x31,
            SendReadWormCode = 0x37,
            SendWriteWormCode = 0x38,
            StopAllEvents = 0x34,
            StopEvent = 0x33,
            StartPcmDiagnosticMode = 0x39,
            SetParameter = 0x3B,
            GetParameter = 0x3C,
            SystemCommand = 0x3D,
            TestEncryption = 0x3E,
            GetMemoryMap = 0x47,
            SetupPreload = 0x48,
            SetUseCount = 0x49
        };

        public enum ConnectionStatusStates
        {
            NotSet = 0,
            Start,
            OpenDevice,
            ResetDevice,
            StartLink,
            SendAck,
            DeviceFound,
            DeviceNotFound,
            Error,
            Exit,
            Retry,
            PrepareForExit,
            UnlockDevice,
            UserCanceled,
            GetPartInfo
        }

        public Pp4FtdiComm()
        {
            mFtd2 = new SharpFTD2XX(false, SharpFTD2XX.FT_Device.FT_DEVICE_232R);
            mFtd2.PollForDeviceCount = false;
        }

        public bool DeviceIsOpen
        {
            get
            {
                return mDeviceIsOpen;
            }
        }

        public int ReadResponseErrorId
        {
            get
            {
                return mReadResponseErrorId;
            }
        }

        public uint SendDataTimeOut
        {
            get
            {
                return mFtd2.TX_TimeOut;
            }
        }

        public uint RxDataTimeOut
        {
            get
            {
                return mFtd2.RX_TimeOut;
            }
        }

        public string DebugMsg
        {
            get
            {
                return mDebugMsg;
            }
        }

        public string RxDataBufForDebug
        {
            get
            {
                if (null != mRxDataBufForDebug)
                {
                    if (mRxDataBufForDebug.Length > 0)
                    {
                        string buf = "";

                        for (int i = 0; i < mRxDataBufForDebug.Length; i++)
                        {
                            buf += mRxDataBufForDebug[i].ToString("X1");
                        }

                        return buf;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public bool TestForConnectedPP4Device(string SerialNumber, ref DeviceIdentificationInfoData DeviceInfo)
        {
            int mRetryCnt = 0;
            int mConnectCnt = 0;
            int mTstCntr = 0;
            bool mIsOpen = false;
            bool mExitFlag = false;

            bool EventIsSet = false;
            ConnectionStatusStates ConnectionStatus = ConnectionStatusStates.Start;

            mIsOpen = false;

            try
            {

                while (ConnectionStatus != ConnectionStatusStates.Exit)
                {
                    if (DoEventsWithReturn != null)
                    {
                        if (!EventIsSet)
                        {
                            EventIsSet = DoEventsWithReturn("");
                        }
                    }

                    if (EventIsSet)
                    {
                        mIsOpen = false;
                        ConnectionStatus = ConnectionStatusStates.PrepareForExit;
                    }

                    switch (ConnectionStatus)
                    {
                        case ConnectionStatusStates.Start:
                            ConnectionStatus = ConnectionStatusStates.OpenDevice;
                            break;
                        case ConnectionStatusStates.OpenDevice:
                            mFtd2 = new SharpFTD2XX(false, SharpFTD2XX.FT_Device.FT_DEVICE_232R);
                            mFtd2.PollForDeviceCount = false;

                            if (mFtd2.OpenDevice(SerialNumber))
                            {
                                mFtd2.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
                                mFtd2.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0x00, 0x00);
                                mFtd2.SetTimeOuts(300, 500);
                                mFtd2.SetBaudRate(9600);
                                ConnectionStatus = ConnectionStatusStates.ResetDevice;
                            }
                            else
                            {
                                if (mConnectCnt++ < 4)
                                {
                                    Threading.Thread.Sleep(100);
                                    ConnectionStatus = ConnectionStatusStates.Start;
                                }
                                else
                                {
                                    ConnectionStatus = ConnectionStatusStates.DeviceNotFound;
                                }
                            }
                            break;
                        case ConnectionStatusStates.ResetDevice:
                            SetHardwareLines();

                            mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                            Threading.Thread.Sleep(100);

                            ConnectionStatus = ConnectionStatusStates.StartLink;
                            break;
                        case ConnectionStatusStates.StartLink:
                            mTstCntr = 0;
                            while (mTstCntr < MAXRETRY)
                            {
                                if (SendStartLink())
                                    break;

                                mTstCntr++;

                                if (DoEventsWithReturn != null)
                                {
                                    if (!EventIsSet)
                                    {
                                        EventIsSet = DoEventsWithReturn("");
                                    }

                                    if (EventIsSet)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (mTstCntr < MAXRETRY)
                            {
                                Threading.Thread.Sleep(50);
                                ConnectionStatus = ConnectionStatusStates.SendAck;
                            }
                            else
                            {
                                ConnectionStatus = ConnectionStatusStates.Retry;
                            }
                            break;
                        case ConnectionStatusStates.SendAck:
                            mTstCntr = 0;
                            while (mTstCntr < MAXRETRY)
                            {
                                if (SendAck())
                                    break;

                                mTstCntr++;

                                if (DoEventsWithReturn != null)
                                {
                                    if (!EventIsSet)
                                    {
                                        EventIsSet = DoEventsWithReturn("");
                                    }

                                    if (EventIsSet)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (mTstCntr < MAXRETRY)
                            {
                                Threading.Thread.Sleep(50);
                                ConnectionStatus = ConnectionStatusStates.UnlockDevice;
                            }
                            else
                            {
                                ConnectionStatus = ConnectionStatusStates.Retry;
                            }
                            break;
                        case ConnectionStatusStates.UnlockDevice:
                            mTstCntr = 0;
                            while (mTstCntr < MAXRETRY)
                            {
                                if (UnlockDevice())
                                    break;

                                mTstCntr++;

                                if (DoEventsWithReturn != null)
                                {
                                    if (!EventIsSet)
                                    {
                                        EventIsSet = DoEventsWithReturn("");
                                    }

                                    if (EventIsSet)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (mTstCntr < MAXRETRY)
                            {
                                mFtd2.SetTimeOuts(300, 500);
                                Threading.Thread.Sleep(10);
                                ConnectionStatus = ConnectionStatusStates.GetPartInfo;
                            }
                            else
                            {
                                ConnectionStatus = ConnectionStatusStates.Retry;
                            }
                            break;

                        case ConnectionStatusStates.GetPartInfo:
                            if (GetDeviceInformation(ref DeviceInfo))
                            {
                                ConnectionStatus = ConnectionStatusStates.DeviceFound;
                            }
                            else
                            {
                                ConnectionStatus = ConnectionStatusStates.DeviceNotFound;
                                DeviceInfo = new DeviceIdentificationInfoData();
                            }
                            break;

                        case ConnectionStatusStates.Retry:
                            if (mRetryCnt < 2)
                            {
                                ConnectionStatus = ConnectionStatusStates.ResetDevice;
                                mRetryCnt++;
                            }
                            else
                            {
                                ConnectionStatus = ConnectionStatusStates.DeviceNotFound;
                            }
                            break;

                        case ConnectionStatusStates.DeviceFound:
                            StopLink();
                            mIsOpen = true;
                            ConnectionStatus = ConnectionStatusStates.PrepareForExit;
                            break;

                        case ConnectionStatusStates.DeviceNotFound:
                            mIsOpen = false;
                            ConnectionStatus = ConnectionStatusStates.PrepareForExit;
                            break;
                        case ConnectionStatusStates.Error:
                            ConnectionStatus = ConnectionStatusStates.PrepareForExit;
                            break;
                        case ConnectionStatusStates.PrepareForExit:
                            mDeviceIsOpen = mIsOpen;
                            if (!mIsOpen) // If port is not open, set back into known state
                            {
                                mFtd2.ResetDevice();
                                mFtd2.CloseDevice();
                            }
                            mExitFlag = mIsOpen;
                            ConnectionStatus = ConnectionStatusStates.Exit;
                            break;
                        case ConnectionStatusStates.Exit:
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                if (mFtd2.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND)
                {
                    throw exc;
                }
                if (mFtd2.DeviceIsOpen)
                    mFtd2.CloseDevice();
            }

            return mIsOpen;
        }

        public bool GetDeviceInformation(ref DeviceIdentificationInfoData mDid)
        {
            byte[] packetBufIn = new byte[1];
            int tmpInt;

            if (!SendDeviceMessage(Cmd.IdRequest, 0))
                return false;

            //packet length is uint 16 - response contains length
            if (!ReadDataMessage(ref packetBufIn, Cmd.IdRequest))
                return false;

            if (packetBufIn == null)
                return false;

            if (packetBufIn.Length < 1)
                return false;

            // parse the identification data, followed by the memory map: each entry consists of
            // a uint8 as the segment number
            // a uint8 as the type of memory
            // a uint32 as the starting address of the segment
            // a uint32 as the size of segment
            // these are in INTEL format

            tmpInt = 0;
            mDid.MaxPacketSize = 0x100;
            mDid.WormCodeSegment = 0xFF;
            mDid.InfoStructerVersion = packetBufIn[tmpInt++];
            mDid.InitializationFlag = packetBufIn[tmpInt++];
            mDid.PartNumber = "";

            while (true)
            {
                char c = (char)(packetBufIn[tmpInt++]);
                if (0x00 == c)
                {
                    break;
                }

                mDid.PartNumber = mDid.PartNumber + c.ToString();
            }

            mDid.SerialNumber = "";

            while (true)
            {
                char c = (char)(packetBufIn[tmpInt++]);
                if (0x00 == c)
                {
                    break;
                }

                mDid.SerialNumber = mDid.SerialNumber + c.ToString();
            }

            mDid.DeviceHardwareVersion = "";

            while (true)
            {
                char c = (char)(packetBufIn[tmpInt++]);
                if (0x00 == c)
                {
                    break;
                }

                mDid.DeviceHardwareVersion = mDid.DeviceHardwareVersion + c.ToString();
            }

            mDid.DeviceSoftwareVersion = "";

            while (true)
            {
                char c = (char)(packetBufIn[tmpInt++]);
                if (0x00 == c)
                {
                    break;
                }

                mDid.DeviceSoftwareVersion = mDid.DeviceSoftwareVersion + c.ToString();
            }

            mDid.CommSpeedMask = (uint)(packetBufIn[tmpInt++]);
            mDid.CommSpeedMask += (uint)((packetBufIn[tmpInt++] << 8) & 0xFFFFFFFF);
            mDid.CommSpeedMask += (uint)((packetBufIn[tmpInt++] << 16) & 0xFFFFFFFF);
            mDid.CommSpeedMask += (uint)((packetBufIn[tmpInt++] << 24) & 0xFFFFFFFF);

            mDid.MemorySegmentCount = packetBufIn[tmpInt++];

            mDid.MemoryMap = new DeviceMemoryMap[mDid.MemorySegmentCount];

            for (int i = 0; i < mDid.MemorySegmentCount; i++)
            {
                uint val = 0;
                uint val2 = 0;
                DeviceMemoryMap temp;
                temp = new DeviceMemoryMap();
                temp.memorySegmentNum = packetBufIn[tmpInt++];
                temp.memoryType = packetBufIn[tmpInt++];

                val = (uint)(packetBufIn[tmpInt++]);
                val += (uint)((packetBufIn[tmpInt++] << 8) & 0xFFFFFFFF);
                val += (uint)((packetBufIn[tmpInt++] << 16) & 0xFFFFFFFF);
                val += (uint)((packetBufIn[tmpInt++] << 24) & 0xFFFFFFFF);

                temp.startAddress = val;

                val2 = (uint)(packetBufIn[tmpInt++]);
                val2 += (uint)((packetBufIn[tmpInt++] << 8) & 0xFFFFFFFF);
                val2 += (uint)((packetBufIn[tmpInt++] << 16) & 0xFFFFFFFF);
                val2 += (uint)((packetBufIn[tmpInt++] << 24) & 0xFFFFFFFF);
                temp.memorySize = val2;

                if (0 == temp.memoryType)
                {
                    mDid.MaxPacketSize = (ushort)val2;
                    mMaxPacketSize = mDid.MaxPacketSize;
                    mMaxPacketPayLoadSize = (ushort)(val2 - PacketOverHead);
                    mMaxDataOnlyPayLoadSize = (int)val2 - 14;
                }
                else if (0x06 == temp.memoryType)
                {
                    mDid.WormCodeSegment = temp.memorySegmentNum;
                    mWormCodeSegmentNumber = temp.memorySegmentNum;
                }

                mDid.MemoryMap[i] = temp;
            }
            return true;
        }


        public bool GetDeviceStatus(ref DeviceStatusInfoData mDeviceStatusInformation)
        {
            int length;
            byte[] packetBufIn = new byte[1];
            int tmpInt;
            int numOfCals;
            int numOfErrors;
            byte tmpByte;
            int i, ii;
            
            Threading.Thread.Sleep(50);

            if (!SendDeviceMessage(Cmd.GetDeviceStatus, 0))
                return false;

            if (!ReadDataMessage(ref packetBufIn, Cmd.GetDeviceStatus))
                return false;

            if (null == packetBufIn)
                return false;

            try
            {

                length = packetBufIn.Length;

                tmpInt = 0;

                mDeviceStatusInformation.StatusStructerVersion = packetBufIn[tmpInt++];
                mDeviceStatusInformation.UsageType = packetBufIn[tmpInt++];
                mDeviceStatusInformation.UsesRemaining = packetBufIn[tmpInt++];

                mDeviceStatusInformation.StatusMask = (ushort)(packetBufIn[tmpInt++] & 0xFF);
                mDeviceStatusInformation.StatusMask += (ushort)((packetBufIn[tmpInt++] << 8) & 0xFFFF);

                mDeviceStatusInformation.CurrentVin = "";
                i = 0;
                for (; i < 17; i++)
                {
                    if ((packetBufIn[tmpInt] > 31) && (packetBufIn[tmpInt] < 127))
                    {
                        mDeviceStatusInformation.CurrentVin += ((char)packetBufIn[tmpInt]).ToString();
                    }
                    else
                    {
                        mDeviceStatusInformation.CurrentVin += "?";
                    }
                    tmpInt++;
                }
                tmpInt++;   // VIN is null terminated

                if ((0xFF == (byte)mDeviceStatusInformation.CurrentVin[0]) || (0x00 == (byte)mDeviceStatusInformation.CurrentVin[0]) || ('?' == mDeviceStatusInformation.CurrentVin[0]))
                    mDeviceStatusInformation.CurrentVin = "";

                numOfCals = mDeviceStatusInformation.CalibrationCount = packetBufIn[tmpInt++];

                mDeviceStatusInformation.CalibrationInfo = new DeviceCalibrationInfo[numOfCals];
                i = 0;
                for (; i < numOfCals; i++)
                {
                    ii = 0;
                    mDeviceStatusInformation.CalibrationInfo[i].CalibrationName = "";
                    mDeviceStatusInformation.CalibrationInfo[i].MemoryAddress = 0;
                    mDeviceStatusInformation.CalibrationInfo[i].MemorySegmentNum = 0;
                    mDeviceStatusInformation.CalibrationInfo[i].Required = false;
                    mDeviceStatusInformation.CalibrationInfo[i].Size = 0;
                    mDeviceStatusInformation.CalibrationInfo[i].Supported = false;

                    while (true)
                    {
                        char c = (char)(packetBufIn[tmpInt]);
                        if (0x00 == c || 0x0F == ii)
                        {
                            tmpInt += 15 - ii;
                            if (0 == mDeviceStatusInformation.CalibrationInfo[i].CalibrationName.Length)
                            {
                                mDeviceStatusInformation.CalibrationInfo[i].CalibrationName = "Invalid_Cal_Name";
                            }                  
                            break;
                        }

                        if (c > 31 && c < 127)
                        {
                            mDeviceStatusInformation.CalibrationInfo[i].CalibrationName = mDeviceStatusInformation.CalibrationInfo[i].CalibrationName + c.ToString();
                        }
                        
                        tmpInt++;
                        ii++;
                    }

                    tmpByte = packetBufIn[tmpInt++];
                    if ((tmpByte & 0x02) == 0x02)
                        mDeviceStatusInformation.CalibrationInfo[i].Required = true;
                    else
                        mDeviceStatusInformation.CalibrationInfo[i].Required = false;
                    if ((tmpByte & 0x04) == 0x04)
                        mDeviceStatusInformation.CalibrationInfo[i].Supported = true;
                    else
                        mDeviceStatusInformation.CalibrationInfo[i].Supported = false;

                    mDeviceStatusInformation.CalibrationInfo[i].MemorySegmentNum = packetBufIn[tmpInt++];

                    long temp;
                    temp = 0;
                    temp = (packetBufIn[tmpInt++]) & 0xFF;
                    temp = temp + (packetBufIn[tmpInt++] << 8) & 0xFFFF;
                    temp = temp + (packetBufIn[tmpInt++] << 16) & 0xFFFFFF;
                    temp = temp + (packetBufIn[tmpInt++] << 24);

                    mDeviceStatusInformation.CalibrationInfo[i].MemoryAddress = (uint)temp;

                    long temp2;
                    temp2 = 0;
                    temp2 = (packetBufIn[tmpInt++]) & 0xFF;
                    temp2 = temp2 + (packetBufIn[tmpInt++] << 8) & 0xFFFF;
                    temp2 = temp2 + (packetBufIn[tmpInt++] << 16) & 0xFFFFFF;
                    temp2 = temp2 + (packetBufIn[tmpInt++] << 24);

                    mDeviceStatusInformation.CalibrationInfo[i].Size = (uint)temp2;
                }

                numOfErrors = mDeviceStatusInformation.ErrorCount = packetBufIn[tmpInt++];

                mDeviceStatusInformation.ErrorListFields = new ErrorList[(int)numOfErrors];
                i = 0;
                for (; i < numOfErrors; i++)
                {
                    ErrorList tmpError;
                    tmpError = new ErrorList();
                    tmpError.ErrorNumber = 0;
                    tmpError.ErrorNumber = (ushort)((packetBufIn[tmpInt++]) & 0xFF);
                    tmpError.ErrorNumber += ((ushort)((packetBufIn[tmpInt++] << 8) & 0xFFFF));

                    tmpError.ErrorAddress = 0;
                    tmpError.ErrorAddress = ((uint)packetBufIn[tmpInt++] & 0xFF);
                    tmpError.ErrorAddress += (uint)((packetBufIn[tmpInt++] << 8) & 0xFFFFFFFF);
                    tmpError.ErrorAddress += (uint)((packetBufIn[tmpInt++] << 16) & 0xFFFFFFFF);
                    tmpError.ErrorAddress += (uint)((packetBufIn[tmpInt++] << 24) & 0xFFFFFFFF);

                    mDeviceStatusInformation.ErrorListFields[i] = tmpError;
                }
            }
            catch (Exception exc)
            {
                string errorMsg = exc.Message;

                mDeviceStatusInformation = new DeviceStatusInfoData();
                return false;
            }
            return true;
        }

        public bool GetDeviceSegmentMemoryMap(ref DeviceSegmentMemoryMap[] MemoryMap)
        {
            int numOfSegments=0;
            int tmpInt = 0;
            byte[] packetBufIn = new byte[1];

            Threading.Thread.Sleep(50);

            if (!SendDeviceMessage(Cmd.GetMemoryMap, 0x00))
                return false;

            if (!ReadDataMessage(ref packetBufIn, Cmd.GetMemoryMap))
                return false;

            if (null == packetBufIn)
                return false;

            try
            {
                numOfSegments = packetBufIn[3];

                numOfSegments = numOfSegments << 8;
                numOfSegments += packetBufIn[2];

                numOfSegments = numOfSegments << 8;
                numOfSegments += packetBufIn[1];

                numOfSegments = numOfSegments << 8;
                numOfSegments += packetBufIn[0];

                MemoryMap = new DeviceSegmentMemoryMap[numOfSegments];

                tmpInt = 4;

                for (int i = 0; i < numOfSegments; ++i)
                {
                    MemoryMap[i] = new DeviceSegmentMemoryMap();

                    MemoryMap[i].SegmentNumber = packetBufIn[tmpInt++];

                    MemoryMap[i].FileType += packetBufIn[tmpInt++];
                    MemoryMap[i].FileType += (((uint)packetBufIn[tmpInt++]) << 8);
                    MemoryMap[i].FileType += (((uint)packetBufIn[tmpInt++]) << 16);
                    MemoryMap[i].FileType += (((uint)packetBufIn[tmpInt++]) << 24);

                    MemoryMap[i].Address += packetBufIn[tmpInt++];
                    MemoryMap[i].Address += (((uint)packetBufIn[tmpInt++]) << 8);
                    MemoryMap[i].Address += (((uint)packetBufIn[tmpInt++]) << 16);
                    MemoryMap[i].Address += (((uint)packetBufIn[tmpInt++]) << 24);

                    MemoryMap[i].Size += packetBufIn[tmpInt++];
                    MemoryMap[i].Size += (((uint)packetBufIn[tmpInt++]) << 8);
                    MemoryMap[i].Size += (((uint)packetBufIn[tmpInt++]) << 16);
                    MemoryMap[i].Size += (((uint)packetBufIn[tmpInt++]) << 24);

                }
            }
            catch (Exception exc)
            {
                string errorMsg = exc.Message;

                MemoryMap = new DeviceSegmentMemoryMap[0];

                return false;
            }

            return true;
        }

        public void CloseDevice(int sleepTime)
        {
            if (mDeviceIsOpen)
            {
                if  (mFtd2 != null)
                {
                    StopLink();
                    mFtd2.CloseDevice();
                    Threading.Thread.Sleep(sleepTime);
                }

                mDeviceIsOpen = false;
            }
        }

        public void ClosePort(int sleepTime)
        {
            if (mDeviceIsOpen)
            {
                if (mFtd2 != null)
                {
                    mFtd2.CloseDevice();
                    Threading.Thread.Sleep(sleepTime);
                }

                mDeviceIsOpen = false;
            }
        }

        public Boolean SendAck()
        {
            if (!SendDeviceMessage(Cmd.Acknowledge, 0))
            {
                return false;
            }
            else
            {
                bool retVal = ReadResponseMessage(Cmd.Acknowledge);
                return retVal;
            }
        }

        public Boolean StopLink()
        {
            if (!SendDeviceMessage(Cmd.StopLink, 0))
                return false;

            return ReadResponseMessage(Cmd.StopLink);
        }

        public Boolean ShutDown()
        {
            if (!SendDeviceMessage(Cmd.Shutdown, 0))
                return false;

            return ReadResponseMessage(Cmd.Shutdown);
        }

        public Boolean GetDeviceFirmwareVersion(ref uint UintVerOut)
        {
            UintVerOut = 0x00;
            byte[] packetBufIn = new byte[1];
            byte[] flags = new byte[2] { 0x11, 0x01 };
            uint uVer = 0;

            if (!SendDeviceMessage(Cmd.GetParameter, 0, ref flags))
                return false;

            //packet length is uint 16 - response contains length
            if (!ReadDataMessage(ref packetBufIn, Cmd.GetParameter))
                return false;

            if ((null == packetBufIn) || (packetBufIn.Length < 3))
            {
                UintVerOut = 0x0000;
            }
            else
            {
                int i;

                for (i = 0; i < (packetBufIn.Length - 2); i++)
                {
                    uVer += (uint)packetBufIn[i + 2] << (i * 8);
                }
            }

            UintVerOut = uVer;
            return true;
        }

        public Boolean GetDeviceProductTypeValue(ref uint UintVerOut)
        {
            UintVerOut = 0x00;
            byte[] packetBufIn = new byte[1];
            byte[] flags = new byte[2] { 0x29, 0x01 };
            uint uVer = 0;

            if (!SendDeviceMessage(Cmd.GetParameter, 0, ref flags))
                return false;

            //packet length is uint 16 - response contains length
            if (!ReadDataMessage(ref packetBufIn, Cmd.GetParameter))
                return false;

            if ((null == packetBufIn) || (packetBufIn.Length < 3))
            {
                UintVerOut = 0x0000;
            }
            else
            {
                int i;

                for (i = 0; i < (packetBufIn.Length - 2); i++)
                {
                    uVer += (uint)packetBufIn[i + 2] << (i * 8);
                }
            }

            UintVerOut = uVer;
            return true;
        }

        public Boolean GetDevicePlatformTypeValue(ref uint UintVerOut)
        {
            UintVerOut = 0x00;
            byte[] packetBufIn = new byte[1];
            byte[] flags = new byte[2] { 0x2A, 0x01 };
            uint uVer = 0;

            if (!SendDeviceMessage(Cmd.GetParameter, 0, ref flags))
                return false;

            //packet length is uint 16 - response contains length
            if (!ReadDataMessage(ref packetBufIn, Cmd.GetParameter))
                return false;

            if ((null == packetBufIn) || (packetBufIn.Length < 3))
            {
                UintVerOut = 0x0000;
            }
            else
            {
                int i;

                for (i = 0; i < (packetBufIn.Length - 2); i++)
                {
                    uVer += (uint)packetBufIn[i + 2] << (i * 8);
                }
            }

            UintVerOut = uVer;
            return true;
        }

        public Boolean GetDeviceCoreVersion(ref uint UintVerOut)
        {
            UintVerOut = 0x00;
            byte[] packetBufIn = new byte[1];
            byte[] flags = new byte[2] { 0x15, 0x01 };
            uint uVer = 0;

            if (!SendDeviceMessage(Cmd.GetParameter, 0, ref flags))
                return false;

            //packet length is uint 16 - response contains length
            if (!ReadDataMessage(ref packetBufIn, Cmd.GetParameter))
                return false;

            if ((null == packetBufIn) || (packetBufIn.Length < 3))
            {
                UintVerOut = 0x0000;
            }
            else
            {
                int i;

                for (i = 0; i < (packetBufIn.Length - 2); i++)
                {
                    uVer += (uint)packetBufIn[i + 2] << (i * 8);
                }
            }

            UintVerOut = uVer;
            return true;
        }

        public Boolean GetDeviceDataFileVersion(ref uint UintVerOut)
        {
            UintVerOut = 0x00;
            byte[] packetBufIn = new byte[1];
            byte[] flags = new byte[2] { 0x14, 0x01 };
            uint uVer = 0;

            if (!SendDeviceMessage(Cmd.GetParameter, 0, ref flags))
            {
                UintVerOut = 0xFFFF;

                return false;
            }

            //packet length is uint 16 - response contains length
            if (!ReadDataMessage(ref packetBufIn, Cmd.GetParameter))
            {
                UintVerOut = 0xFFFE;

                return false;
            }

            if ((null == packetBufIn) || (packetBufIn.Length < 3))
            {
                UintVerOut = 0xFFFD;
            }
            else
            {
                int i;

                for (i = 0; i < (packetBufIn.Length - 2); i++)
                {
                    uVer += (uint)packetBufIn[i + 2] << (i * 8);
                }
            }

            UintVerOut = uVer;
            return true;
        }

        public Boolean GetDeviceType(ref uint deviceFlags)
        {
            deviceFlags = 0x00;
            byte[] packetBufIn = new byte[1];
            byte[] flags = new byte[2] { 0x1A, 0x01 };

            if (!SendDeviceMessage(Cmd.GetParameter, 0, ref flags))
                return false;

            //packet length is uint 16 - response contains length
            if (!ReadDataMessage(ref packetBufIn, Cmd.GetParameter))
                return false;

            if (null == packetBufIn)
            {
                deviceFlags = 0x00;
            }
            else if (packetBufIn.Length < 3)
            {
                deviceFlags = 0x00;
            }
            else
            {
                for (int i = 0; i < (packetBufIn.Length-2); i++)
                {
                    deviceFlags = deviceFlags + ((uint)packetBufIn[i + 2] << (i * 8));
                }
            }
            return true;
        }

        public Boolean ReadSessionRecordsFromDevice(ref DeviceMemoryMap memMap, ref byte[] fileOut)
        {
            uint numRecords = (uint)(memMap.memorySize);
            uint numRead = (uint)(memMap.memorySize);
            uint startAddress = (uint)(memMap.startAddress);
            uint index = 0;
            uint caluclatedAddress = 0;
            byte[] packetBufOut = new byte[7];
            uint timeOldVal;

            fileOut = new byte[numRead];

            byte[] packetBufIn;

            // Change timeout to 1 second for memory read
            timeOldVal = mFtd2.RX_TimeOut;

            try
            {
                mFtd2.SetTimeOuts(1000, mFtd2.TX_TimeOut);

                for (
                    index = 0, caluclatedAddress = (uint)startAddress;
                    (index < numRecords);
                )
                {
                    if ((numRecords - index) > mMaxDataOnlyPayLoadSize)
                        numRead = (uint)mMaxDataOnlyPayLoadSize;
                    else
                        numRead = numRecords - index;

                    packetBufOut[0] = memMap.memorySegmentNum;
                    for (int i = 0; i < 4; i++)
                    {
                        packetBufOut[i + 1] = (byte)((caluclatedAddress >> (8 * i)) & 0x000000FF);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        packetBufOut[i + 5] = (byte)((numRead >> (8 * i)) & 0x000000FF);
                    }
                    if (!SendDeviceMessage(Cmd.MemoryRead, 0, ref packetBufOut))
                    {
                        return false;
                    }

                    packetBufIn = new byte[numRead];

                    if (!ReadDataMessage(ref packetBufIn, Cmd.MemoryRead))
                    {
                        fileOut = null;
                        return false;
                    }

                    if (fileOut.Length > 0)
                    {
                        packetBufIn.CopyTo(fileOut, index);
                    }

                    index += numRead;
                    caluclatedAddress = (uint)startAddress + index;
                }

                return true;

            }
            catch { return false; }
            finally
            {
                mFtd2.SetTimeOuts(timeOldVal, mFtd2.TX_TimeOut);
            }
        }


        public Boolean UnlockDevice()
        {

            byte[] packetBufIn = new byte[1];

            if (!SendDeviceMessage(Cmd.SeedRequest, 0))
                return false;

            if (!ReadDataMessage(ref packetBufIn, Cmd.SeedRequest))
                return false;

            if (null == packetBufIn)
                return false;

            if (packetBufIn.Length < 5)
                return false;

            //got packet buffer in now calculate the key
            byte[] SeedValue;

            SeedValue = new byte[packetBufIn.Length - 1];
            mSeed = 0;
            for (int i = 0; i < (packetBufIn.Length - 1); i++)
            {
                SeedValue[i] = packetBufIn[i + 1];

                mSeed += (ulong)((SeedValue[i] << (i * 8)) & 0x00000000FFFFFFFF);
            }

            byte[] tempKey;
            tempKey = CalculateKey(ref SeedValue);

            if (!SendDeviceMessage(Cmd.Key, 0, ref tempKey))
                return false;

            return ReadResponseMessage(Cmd.Key);
        }

        public Boolean SendStartLink()
        {
            byte[] packetBufIn = new byte[1];

            if (!SendDeviceMessage(Cmd.StartLink, 0))
                return false;

            //packet length is uint 16 - response contains length
            if (!ReadDataMessage(ref packetBufIn, Cmd.StartLink))
                return false;

            if (null == packetBufIn)
                return false;

            if (packetBufIn.Length != 1)
                return false;

            if (packetBufIn[0] != 0x02)
                return false;

            return true;
        }

        public Boolean SetDeviceBaudRate(uint BaudRate)
        {
            byte[] packetBufOut = new byte[4];

            for (int i = 0; i < 4; i++)
            {
                packetBufOut[i] = (byte)((BaudRate >> (i * 8)) & 0x000000FF);
            }

            if (!SendDeviceMessage(Cmd.SetCommSpeed, 0, ref packetBufOut))
                return false;

            return ReadResponseMessage(Cmd.SetCommSpeed);
        }

        public Boolean SetFtdiSpeed(uint BaudRate)
        {
            return mFtd2.SetBaudRate(BaudRate);
        }

        public Boolean SetUpPort()
        {
            mFtd2.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
            mFtd2.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0x00, 0x00);
            mFtd2.SetTimeOuts(750, 3000);
            mFtd2.SetBaudRate(9600);
            mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);

            return true;
        }

        private Boolean SendDeviceMessage(Cmd Cmd0, Cmd Cmd1, ref byte[] dataIn)
        {
            int writeResult = 0;
            // update the sequence number up one
            byte[] buf = new byte[PacketOverHead + dataIn.Length];
            if (mSequenceNumber == 0xFF)
                mSequenceNumber = 0x00;
            else
                mSequenceNumber++;
            //generate the packet
            buf[0] = 0xD2;
            buf[1] = 0xB4;
            buf[2] = (byte)Cmd0;
            buf[3] = (byte)Cmd1;
            buf[4] = mSequenceNumber;
            // send the data's length (without checksum)
            buf[5] = (byte)(dataIn.Length & 0xFF);
            buf[6] = (byte)((dataIn.Length >> 8) & 0xFF);
            //add the checksum to the end of the packet
            // first copy over the buffer to send
            dataIn.CopyTo(buf, 7);
            int sum = CalculateChecksum(ref buf);
            buf[buf.Length - 2] = (byte)(sum & 0xFF);
            buf[buf.Length - 1] = (byte)((sum >> 8) & 0xFF);

            writeResult = Write(ref buf);

            if (writeResult == buf.Length)
            {
                return true;
            }
            else if (writeResult == 0)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX | SharpFTD2XX.FtPurge.FT_PURGE_TX);
                Threading.Thread.Sleep(25);
                writeResult = Write(ref buf);

                if (writeResult == buf.Length)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private Boolean SendDeviceMessage(Cmd Cmd0, Cmd Cmd1)
        {
            int writeResult = 0;
            // update the sequence number up one
            byte[] buf = new byte[PacketOverHead]; //length = 0
            if (mSequenceNumber == 0xFF)
                mSequenceNumber = 0x00;
            else
                mSequenceNumber++;
            //generate the packet
            buf[0] = 0xD2;
            buf[1] = 0xB4;
            buf[2] = (byte)Cmd0;
            buf[3] = (byte)Cmd1;
            buf[4] = mSequenceNumber;
            // send the data's length (without checksum)
            buf[5] = 0x00;
            buf[6] = 0x00;

            buf[7] = 0x00;
            buf[8] = 0x00;

            //add the checksum to the end of the packet
            int sum = CalculateChecksum(ref buf);
            buf[buf.Length - 2] = (byte)(sum & 0xFF);
            buf[buf.Length - 1] = (byte)((sum >> 8) & 0xFF);


            writeResult = Write(ref buf);

            if (writeResult == buf.Length)
            {
                return true;
            }
            else if (writeResult == 0)
            {
                Threading.Thread.Sleep(25);
                writeResult = Write(ref buf);

                if (writeResult == buf.Length)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private int Write(ref byte[] data)
        {
            if (mFtd2 != null)
            {
                int dataOut = (int)mFtd2.Write(ref data);
                Threading.Thread.Sleep(35);
                return dataOut;
            }
            else
            {
                return -1;
            }
        }

        private uint ReadDataDirect(ref byte[] DataOut)
        {
            return (mFtd2.Read(ref DataOut, (uint)DataOut.Length));
        }

        private bool ReadResponseMessage(Cmd cmd)
        {
            uint numBytesRead = 0;
            int within_pktCksum;
            byte[] headerBufIn = new byte[7];
            byte[] messageByteBuf = new byte[9];
            byte[] dataByte = new byte[1];
            int findHeaderTryCnt = 0;

            mReadResponseErrorId = 0;

            while (findHeaderTryCnt < 10)
            {
                numBytesRead = mFtd2.Read(ref dataByte, 1);
                if (numBytesRead != 1)
                {
                    mReadResponseErrorId = 1;
                    return false;
                }
                if ((dataByte[0] == 0xD2))
                {
                    messageByteBuf[0] = dataByte[0];
                    break;
                }

                findHeaderTryCnt++;
            }

            numBytesRead = mFtd2.Read(ref dataByte, 1);

            if (numBytesRead != 1)
            {
                mReadResponseErrorId = 2;
                return false;
            }

            if ((dataByte[0] == 0xB4))
            {
                messageByteBuf[1] = dataByte[0];
            }
            else
            {
                mReadResponseErrorId = 3;
                return false;
            }

            numBytesRead = mFtd2.Read(ref headerBufIn, 7);
            if (numBytesRead != 7)
            {
                mReadResponseErrorId = 4;
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            // copy the data back
            Array.Copy(headerBufIn, 0, messageByteBuf, 2, 7);

            // error checking on the header received
            // this should be our message id
            if (messageByteBuf[2] != (byte)cmd)
            {
                mReadResponseErrorId = 5;
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            if (messageByteBuf[3] != 0x80)
            {
                mReadResponseErrorId = 6;
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            // grab checksum
            within_pktCksum = (messageByteBuf[7] & 0XFF);
            within_pktCksum += ((messageByteBuf[8] << 8) & 0XFFFF);

            if ((within_pktCksum != CalculateRxChecksum(ref messageByteBuf)))
            {
                mReadResponseErrorId = 7;
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            return true;
        }

        private bool ReadResponseMessage(Cmd cmd, ref uint ReturnCode)
        {
            uint numBytesRead = 0;
            int within_pktCksum;
            byte[] headerBufIn = new byte[7];
            byte[] messageByteBuf = new byte[9];
            byte[] dataByte = new byte[1];
            int findHeaderTryCnt = 0;

            mRxDataBufForDebug = new byte[0];
            ReturnCode = 0x0000;

            while (findHeaderTryCnt < 10)
            {
                numBytesRead = mFtd2.Read(ref dataByte, 1);
                if (numBytesRead != 1)
                {
                    mDebugMsg += "Method: ReadResponseMessage1 - " +
                        "Read Time Out = " + mFtd2.RX_TimeOut.ToString() +
                        " - Num read = " + numBytesRead.ToString() +
                        " - FT Handle = " + mFtd2.FtHandleValue.ToString() +
                        " - FT Status = " + mFtd2.LastFtStatusMessage.ToString();

                    ReturnCode = 0x1000;
                    return false;
                }
                if ((dataByte[0] == 0xD2))
                {
                    messageByteBuf[0] = dataByte[0];
                    break;
                }

                findHeaderTryCnt++;
            }

            if (findHeaderTryCnt == 10)
            {
                ReturnCode = 0x3000;
                mDebugMsg += "Method: ReadResponseMessage2 - " +
                    "Read Time Out = " + mFtd2.RX_TimeOut.ToString() +
                    " - Num read = " + numBytesRead.ToString() +
                    " - FT Handle = " + mFtd2.FtHandleValue.ToString() +
                    " - FT Status = " + mFtd2.LastFtStatusMessage.ToString();
                return false;
            }

            numBytesRead = mFtd2.Read(ref dataByte, 1);

            if (numBytesRead != 1)
            {
                ReturnCode = 0x2000;
                mDebugMsg += "Method: ReadResponseMessage3- " +
                    "Read Time Out = " + mFtd2.RX_TimeOut.ToString() +
                    " - Num read = " + numBytesRead.ToString() +
                    " - FT Handle = " + mFtd2.FtHandleValue.ToString() +
                    " - FT Status = " + mFtd2.LastFtStatusMessage.ToString();
                return false;
            }

            if ((dataByte[0] == 0xB4))
            {
                messageByteBuf[1] = dataByte[0];
            }
            else
            {
                ReturnCode = 0x4000;
                return false;
            }

            numBytesRead = mFtd2.Read(ref headerBufIn, 7);

            if (numBytesRead != 7)
            {
                if (numBytesRead != 0)
                {
                    mRxDataBufForDebug = new byte[numBytesRead + 2];
                    mRxDataBufForDebug[0] = 0xD2;
                    mRxDataBufForDebug[1] = 0xB4;
                    Array.Copy(headerBufIn, 0, mRxDataBufForDebug, 2, numBytesRead);
                }
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                ReturnCode = 0x5000;
                return false;
            }

            // copy the data back
            Array.Copy(headerBufIn, 0, messageByteBuf, 2, 7);

            // error checking on the header received
            // this should be our message id
            if (messageByteBuf[2] != (byte)cmd)
            {
                mRxDataBufForDebug = new byte[messageByteBuf.Length];
                Array.Copy(messageByteBuf, 0, mRxDataBufForDebug, 0, messageByteBuf.Length);
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                ReturnCode = 0x6000;
                return false;
            }

            if (messageByteBuf[3] != 0x80)
            {
                mRxDataBufForDebug = new byte[messageByteBuf.Length];
                Array.Copy(messageByteBuf, 0, mRxDataBufForDebug, 0, messageByteBuf.Length);
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                ReturnCode = 0x7000;
                return false;
            }

            // grab checksum
            within_pktCksum = (messageByteBuf[7] & 0XFF);
            within_pktCksum += ((messageByteBuf[8] << 8) & 0XFFFF);

            if ((within_pktCksum != CalculateRxChecksum(ref messageByteBuf)))
            {
                mRxDataBufForDebug = new byte[messageByteBuf.Length];
                Array.Copy(messageByteBuf, 0, mRxDataBufForDebug, 0, messageByteBuf.Length);
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                ReturnCode = 0x8000;
                return false;
            }

            return true;
        }

        private bool ReadDataMessage(ref byte[] dataOut, Cmd cmd)
        {
            byte[] packetBufIn;
            byte[] totalBuf;
            uint numBytesRead = 0;
            int reqBytes, within_pktCksum, byteCksum;
            byte[] messageByteBuf = new byte[7];
            byte[] headerBufIn = new byte[5];
            byte[] dataByte = new byte[1];
            int findHeaderTryCnt = 0;

            while (findHeaderTryCnt < 10)
            {
                numBytesRead = mFtd2.Read(ref dataByte, 1);
                if (numBytesRead != 1)
                {
                    return false;
                }
                if (dataByte[0] == 0xD2)
                {
                    messageByteBuf[0] = dataByte[0];
                    break;
                }

                findHeaderTryCnt++;
            }
            numBytesRead = mFtd2.Read(ref dataByte, 1);
            if (numBytesRead != 1)
            {
                return false;
            }

            if (dataByte[0] == 0xB4)
            {
                messageByteBuf[1] = dataByte[0];
            }
            else
                return false;

            numBytesRead = mFtd2.Read(ref headerBufIn, 5);

            dataOut = null;

            if (numBytesRead != 5)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            // copy the data back
            Array.Copy(headerBufIn, 0, messageByteBuf, 2, 5);
            // error checking on the header received
            // this should be our message id
            if (messageByteBuf[2] != (byte)cmd)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            if (messageByteBuf[3] != 0x80)
            {
                // indicates disallowed command was tried 
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            // data length plus checksum
            reqBytes = (int)(messageByteBuf[5] & 0XFF) + ((messageByteBuf[6] << 8) & 0XFFFF) + 2;

            if (reqBytes > mMaxPacketSize + 2)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            packetBufIn = new byte[reqBytes];

            numBytesRead = mFtd2.Read(ref packetBufIn, (uint)reqBytes);

            if (numBytesRead != reqBytes)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            // grab checksum
            within_pktCksum = packetBufIn[packetBufIn.Length - 2] & 0xFF;
            within_pktCksum += ((packetBufIn[packetBufIn.Length - 1] << 8) & 0xFFFF);

            totalBuf = new byte[reqBytes + messageByteBuf.Length];
            messageByteBuf.CopyTo(totalBuf, 0);
            for (int i = 0; i < reqBytes; i++)
            {
                totalBuf[i + 7] = packetBufIn[i];
            }

            byteCksum = CalculateRxChecksum(ref totalBuf);

            if (within_pktCksum != byteCksum)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return false;
            }

            dataOut = new byte[reqBytes - 2];
            for (int i = 0; i < reqBytes - 2; i++)
            {
                dataOut[i] = packetBufIn[i];
            }

            return true;
        }

        private byte[] ReadDataMessage(Cmd cmd, ref bool HasPclError)
        {
            byte[] packetBufIn;
            byte[] dataOut = new byte[0];
            byte[] totalBuf;
            uint numBytesRead = 0;
            int reqBytes, within_pktCksum, byteCksum;
            byte[] messageByteBuf = new byte[7];
            byte[] headerBufIn = new byte[5];
            byte[] dataByte = new byte[1];
            int findHeaderTryCnt = 0;

            HasPclError = false;

            while (findHeaderTryCnt < 10)
            {
                numBytesRead = mFtd2.Read(ref dataByte, 1);
                if (numBytesRead != 1)
                {
                    return new byte[0];
                }
                if (dataByte[0] == 0xD2)
                {
                    messageByteBuf[0] = dataByte[0];
                    break;
                }

                findHeaderTryCnt++;
            }
            numBytesRead = mFtd2.Read(ref dataByte, 1);
            if (numBytesRead != 1)
            {
                return new byte[0];
            }

            if (dataByte[0] == 0xB4)
            {
                messageByteBuf[1] = dataByte[0];
            }
            else
                return new byte[0];

            numBytesRead = mFtd2.Read(ref headerBufIn, 5);

            dataOut = null;

            if (numBytesRead != 5)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return new byte[0];
            }

            // copy the data back
            Array.Copy(headerBufIn, 0, messageByteBuf, 2, 5);
            // error checking on the header received
            // this should be our message id
            if (messageByteBuf[2] != (byte)cmd)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return new byte[0];
            }

            if (messageByteBuf[3] != 0x80)
            {
                // indicates disallowed command was tried 
                HasPclError = true;
            }

            // data length plus checksum
            reqBytes = (int)(messageByteBuf[5] & 0XFF) + ((messageByteBuf[6] << 8) & 0XFFFF) + 2;

            if (reqBytes > mMaxPacketSize + 2)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return new byte[0];
            }

            packetBufIn = new byte[reqBytes];

            numBytesRead = mFtd2.Read(ref packetBufIn, (uint)reqBytes);

            if (numBytesRead != reqBytes)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return new byte[0];
            }

            // grab checksum
            within_pktCksum = packetBufIn[packetBufIn.Length - 2] & 0xFF;
            within_pktCksum += ((packetBufIn[packetBufIn.Length - 1] << 8) & 0XFFFF);

            totalBuf = new byte[reqBytes + messageByteBuf.Length];
            messageByteBuf.CopyTo(totalBuf, 0);
            for (int i = 0; i < reqBytes; i++)
            {
                totalBuf[i + 7] = packetBufIn[i];
            }

            byteCksum = CalculateRxChecksum(ref totalBuf);

            if (within_pktCksum != byteCksum)
            {
                mFtd2.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_RX);
                return new byte[0];
            }

            dataOut = new byte[reqBytes - 2];
            for (int i = 0; i < reqBytes - 2; i++)
            {
                dataOut[i] = packetBufIn[i];
            }

            return dataOut;
        }

        public uint GetQueueStatus(ref uint BytesReady)
        {
            return mFtd2.GetQueueStatus(ref BytesReady);
        }

        public bool SetHardwareLines()
        {
            if (!mFtd2.ClearDtr())
                return false;

            if (!mFtd2.ClearRts())
                return false;

            Threading.Thread.Sleep(1);
            if (!mFtd2.SetDtr())
                return false;

            if (!mFtd2.ClearRts())
                return false;

            Threading.Thread.Sleep(5);
            if (!mFtd2.ClearDtr())
                return false;

            if (!mFtd2.ClearRts())
                return false;

            return true;
        }

        private int CalculateChecksum(ref byte[] byteData)
        {
            int tempSum = 0x0000;
            for (int i = 0; i < byteData.Length; i++)
            {
                tempSum += byteData[i];
            }

            tempSum *= -1;
            tempSum &= 0xFFFF;
            return tempSum;
        }

        private int CalculateRxChecksum(ref byte[] byteData)
        {
            int tempSum = 0x0000;
            for (int i = 0; i < byteData.Length - 2; i++)
            {
                tempSum += byteData[i];
            }

            tempSum *= -1;
            tempSum &= 0xFFFF;

            return tempSum;
        }

        private byte[] CalculateKey(ref byte[] SeedValue)
        {
            uint tempVal, rotVal;
            uint calcConst1 = 0x001357BD;
            uint calcConst2 = 0x0013D4FD;
            byte[] key;

            key = new byte[4];
            tempVal = ((uint)(((SeedValue[3] << 24) & 0xFF000000) | ((SeedValue[2] << 16) & 0x00FF0000) |
                        ((SeedValue[1] << 8) & 0x0000FF00) | (SeedValue[0] & 0x000000FF)));
            rotVal = (tempVal + calcConst1);
            rotVal = ((rotVal >> 2) | (rotVal << 6));
            rotVal = (rotVal * calcConst2);
            key[3] = (byte)((rotVal >> 24) & 0xFF);
            key[2] = (byte)((rotVal >> 16) & 0xFF);
            key[1] = (byte)((rotVal >> 8) & 0xFF);
            key[0] = (byte)(rotVal & 0xFF);

            return key;
        }
    }
}
