using System;
using System.Collections.Generic;

namespace IxnoRix
{
public class PCLink : DeviceLink
{
    private static byte[] lSyncBytes = { 0xD2, 0xB4 };
    private static readonly uint lSyncChecksum = 390;

    private static readonly uint lPCLKeyConstant = 1267645;
    private static readonly uint lPCLKeyPrime_1 = 1299709;

    private static uint[] lSpeedsArray = new uint[]{ 14400, 15620, 19200, 28800, 31250, 38400, 41667,
                                                     57600, 62500, 100000, 115200, 125000, 0, 230400,
                                                     250000, 384000, 460800, 500000, 750000, 768000,
                                                     921600, 1000000, 1100000, 1500000 };

    private uint lLastSeedValue = 0;
    private uint[] lEncryptionKeys = new uint[4] { 0, 0, 0, 0 };

    private byte[] lReceiveSync = new byte[2];
    private byte[] lReceiveBuffer = new byte[4096];
    private byte[] lReceivePacketHeader = new byte[5];
    private uint lReceiveDataSize = 0;
    private byte[] lTransmitDataHeader = new byte[64];
    private byte[] lTransmitPacketHeader = new byte[5];
    private byte[] lPacketChecksum = new byte[2];
    private uint lSequenceCounter = 0;
    private bool lBootloaderLink = false;
    private uint lSpeedMask = 0;
    private byte lReadSegment = 0xFF;
    private byte lWriteSegment = 0xFF;
    private PCLDeviceFlags lDeviceFlags = PCLDeviceFlags.None;

    private static HTError[] lPCLDiagnostErrors = new HTError[]{
        HTError.HTERR_DRVR_DIAG, HTError.HTERR_DRVR_DIAG_DLC, HTError.HTERR_DRVR_DIAG_DLC_1X_XMIT,
        HTError.HTERR_DRVR_DIAG_DLC_4X_CHNG, HTError.HTERR_DRVR_DIAG_DLC_4X_XMIT, HTError.HTERR_DRVR_DIAG_DLC_BRK,
        HTError.HTERR_DRVR_DIAG_EE, HTError.HTERR_DRVR_DIAG_EE_ERASE, HTError.HTERR_DRVR_DIAG_EE_READ,
        HTError.HTERR_DRVR_DIAG_EE_VFY_00, HTError.HTERR_DRVR_DIAG_EE_VFY_55, HTError.HTERR_DRVR_DIAG_EE_VFY_AA,
        HTError.HTERR_DRVR_DIAG_EE_VFY_FF, HTError.HTERR_DRVR_DIAG_EE_WRITE, HTError.HTERR_DRVR_DIAG_FLS,
        HTError.HTERR_DRVR_DIAG_FLS_ERASE, HTError.HTERR_DRVR_DIAG_FLS_ID, HTError.HTERR_DRVR_DIAG_FLS_PG_0_3,
        HTError.HTERR_DRVR_DIAG_FLS_PG_4_7, HTError.HTERR_DRVR_DIAG_FLS_PG_8_B, HTError.HTERR_DRVR_DIAG_FLS_PG_C_F,
        HTError.HTERR_DRVR_DIAG_FLS_PRGM_55, HTError.HTERR_DRVR_DIAG_FLS_PRGM_AA, HTError.HTERR_DRVR_DIAG_J1850,
        HTError.HTERR_DRVR_DIAG_KEY, HTError.HTERR_DRVR_DIAG_KEY_DOWN, HTError.HTERR_DRVR_DIAG_KEY_NO,
        HTError.HTERR_DRVR_DIAG_KEY_UP, HTError.HTERR_DRVR_DIAG_KEY_YES, HTError.HTERR_DRVR_DIAG_VOLTAGE,
        HTError.HTERR_DRVR_DIAG_UNKNOWN
    };

    public enum ReceiveState : uint { None, Syn1, Syn2, Unknown }

    private List<MemorySegment> lMemorySegments = new List<MemorySegment>();

    public enum Command : ushort
    {
        Ack = 0x0000, SeedRequest = 0x000D, Key = 0x0005, StartLink = 0x0017, BroadcastControl = 0x0024,
        BroadcastCurrentOffset = 0x00A0, BroadcastReset = 0x00A4, BroadcastSensorValue = 0x00A6,
        ClearDTCs = 0x0026, DebugBroadcast = 0x0030, DebugData = 0x002F, Diagnostic = 0x0001,
        EndPCMDiagnostic = 0x003A, EnterBootOp = 0x002A, EventBroadcast = 0x0032, GetParameter = 0x003C,
        GetPPStatus = 0x0002, IDRequest = 0x0003, Initialize = 0x0004, MemoryBlankCheck = 0x0006,
        MemoryChecksum = 0x0007, MemoryChecksumFull = 0x0008, MemoryErase = 0x0009, MemoryProgram = 0x000A,
        MemoryRead = 0x000B, MemoryTest = 0x000C, PCMReset = 0x0022, PCMUnlock = 0x001F, PIDValue = 0x002B,
        PIDValuesBlock = 0x002D, ReportEvent = 0x0031, RequestCalID = 0x0027, RequestPassthroughInfo = 0x001C,
        RequestPassthroughInfoByProtocol = 0x003E, RequestPID = 0x0023, RequestPIDBlockStream = 0x0036,
        RequestPIDBlock = 0x0025, RequestPIDStream = 0x0035, RequestVehicleDTCs = 0x0020,
        RequestVehicleID = 0x001D, RequestVehicleVIN = 0x0021, RequestWriteStart = 0x003F,
        RequestWriteStop = 0x0040, SendReadWormcode = 0x0037, SendWriteWormcode = 0x0038, SetIDInfo = 0x000F,
        SetParameter = 0x003B, SetPPStatus = 0x000E, SetRS232Speed = 0x0011, SetVehicleVIN = 0x0041,
        SignalBroadcast = 0x003D, Shutdown = 0x0013, SpecialByteSet = 0x0015, SpecialTest = 0x0019,
        StartECUDiagnosticMode = 0x0039, StopAllEvents = 0x0034, StopAllPIDs = 0x0029, StopEvent = 0x0033,
        StopLink = 0x001B, StopPID = 0x002C, StopPIDBlock = 0x002E, TableAcceptBlock = 0x001E,
        TableAlterValue = 0x0014, TableBeginTune = 0x0012, TableRequest = 0x0010, TableRequestInfo = 0x0028,
        TableSaveFlash = 0x0016,
        GetMemoryLayout = 0x0047,
        SetupPreload = 0x0048,
        ReplyMask = 0x3FFF, ReplyErrorFlag = 0x4000, ReplyModeFlag = 0x8000
    }

    /// <summary>
    /// The memory segment type of each segment reported by the device
    /// </summary>
    public enum MemoryTypes : byte
    {
        PacketBuffer = 0, EEPROM, FlashExternal, FlashInternal, RAM, PCMFlash, PCMWormcode,
        Filesystem, MainExecutable, BootloaderExecutable, StaticPreload, Unknown, PCLImage, DatabaseImage, DLCImage
    }

    /// <summary>
    /// Memory Segment Info
    /// The following structure represents the segment layout description recieved in response to
    /// the ID request
    /// </summary>
    public struct MemorySegment
    {
        public byte SegmentNumber;
        public byte SegmentIDNumber;
        public MemoryTypes SegmentType;
        public uint StartAddress;
        public uint Size;
    }

    public enum PCLMemorySubSegmentID : uint
    {
        Unknown = 0, PCMStock = 0x0100, TCMStock, ABSStock,
        PCMTune1 = 0x0200, PCMTune2, TCMTune1, TCMTune2, ABSTune1,
        ABSTune2, PCMTune3 = 0x0212, PCMTune4, PCMTune5,
        PCMTune6, PCMTune7, PCMTune8, TCMTune3 = 0x0222,
        TCMTune4, TCMTune5, TCMTune6, TCMTune7, TCMTune8
    }

    /// <summary>
    /// Memory Sub-Segment Info
    /// The following structure represents the sub-segment layout description recieved in response to
    /// a Get Memory Layout command
    /// </summary>
    public struct MemorySubSegment
    {
        public byte SegmentNumber; // The segment number of the segment that the subsegment is defined in
        public uint SubSegmentID; // A number identifying what this sub-segment is containing
        public uint StartAddress; // Physical address where the segment begins
        public uint Size; // Size in bytes of the segment
    }

    public struct PCLCalInfo
    {
        public string CalID;
        public PCLCalStatus Status;
        public byte StorageSegment;
        public uint Address;
        public uint Size;
    }

    [Flags]
    public enum PCLCalStatus : byte
    {
        None = 0, Stored = 1, CalHasTuning = 2, CalSupported = 4, TCMCal = 8, StaticPreload = 16
    }

    [Flags]
    public enum PCLDeviceFlags : uint
    {
        None = 0, Loader = 1, VSSOnly = 2, Spectrum = 4
    }

    public struct PCLErrorInfo
    {
        public ushort Error;
        public uint Address;
    }

    public struct ProgrammerStatus
    {
        public byte Version;
        public byte UseType;
        public byte UseCount;
        public byte CalCount;
        public byte ErrorCount;
        public PCLStatus StatusFlags;
        public string VIN;
        public PCLCalInfo[] CalInfo;
        public PCLErrorInfo[] ErrorInfo;
    }

    public enum PCLTimeouts : uint
    {
        VeryShort = 500, Short = 1000, Standard = 10000, Medium = 25000, Long = 60000, Initialization = 180000,
        StartReset = 240000, StartLink = 300000, VeryVeryLong = 600000
    }

    public bool BootloaderLink { get { return lBootloaderLink; } }

    public PCLDeviceFlags DeviceFlags { get { return lDeviceFlags; } }

    // A Spectrum sets the Spectrum bit (the next free bit) in the device flags of parameter 0x011A that OpenLink reads.
    public bool IsSpectrumDevice { get { return (lDeviceFlags & PCLDeviceFlags.Spectrum) == PCLDeviceFlags.Spectrum; } }

    public PCLink()
    {
        lInitVariables();
    }

    public PCLink(CommBase commport)
    {
        lInitVariables();

        lCommPort = commport;
    }

    public PCLink(CommBase commport, bool bootloaderlink)
    {
        lInitVariables();

        lCommPort = commport;
        lBootloaderLink = bootloaderlink;
    }

    public override bool OpenLink()
    {
        bool lOk = false;

        if (lCommPort == null)
        {
            lLastError = HTError.HTERR_LINK_PCL_UNINIT;
        }
        else if (!lCommPort.Connected)
        {
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        }
        else
        {
            uint lStartTicks = (uint)System.Environment.TickCount;

            do
            {
                lLastError = HTError.HTERR_NONE;
                lLinkEstablished = false;
                lLinkSecure = false;
                lMaxTransmitSize = 128;
                lMemorySegments.Clear();

                if (lCommPort.SetPortSpeed(9600) == true)
                {
                    lResetDevice();

                    System.Threading.Thread.Sleep(500);
                    lCommPort.ClearBuffers();

                    uint lLoopTicks = (uint)System.Environment.TickCount;

                    do
                    {
                        if (lBootloaderLink == true)
                        {
                            lSequenceCounter = 0xffffffff;

                            if ((lOk = lSendAckdPacket(Command.EnterBootOp, 0, 500)) == true && lReceivedCommandInError() == false)
                                System.Threading.Thread.Sleep(500);
                            else
                                lOk = false;
                        }
                        else
                            lOk = true;

                        if (lOk == true)
                        {
                            lSequenceCounter = 0xffffffff;

                            if ((lOk = lSendAckdPacket(Command.StartLink, 0, 500)) == true && lReceivedCommandInError() == false)
                            {
                                lSequenceCounter = 0;

                                if ((lOk = lSendAckdPacket(Command.Ack, 0, 1000)) == true)
                                {
                                    lLinkEstablished = true;
                                }
                            }
                        }
                    } while (lAbortFlag == false && lLinkEstablished == false && lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT && lLastError != HTError.HTERR_COMM_NOTBOUND && ((uint)System.Environment.TickCount - lLoopTicks) < (uint)PCLTimeouts.StartReset);

                    if (lLinkEstablished == false)
                    {
                        if (lAbortFlag == true)
                            lLastError = HTError.HTERR_ABORT;
                        else if (lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT && lLastError != HTError.HTERR_COMM_NOTBOUND)
                            lLastError = HTError.HTERR_TIMEOUT;
                    }
                    else
                    {
                        if ((lOk = lSendAckdPacket(Command.SeedRequest, 0, (uint)PCLTimeouts.Standard)) == true && lReceivedCommandInError() == false)
                        {
                            lSetKeyFromSeedPacket();

                            if ((lOk = lSendAckdPacket(Command.Key, 4, (uint)PCLTimeouts.Standard)) == true && lReceivedCommandInError() == false)
                            {
                                lLinkSecure = true;

                                if ((lOk = lSendAckdPacket(Command.IDRequest, 0, (uint)PCLTimeouts.Standard)) == true && lReceivedCommandInError() == false)
                                {
                                    uint lStartIndex = 2;

                                    lUnitInitialized = lReceiveBuffer[1] == 0 ? false : true;
                                    lPartID = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                                    lStartIndex += (uint)lPartID.Length + 1;
                                    lSerialNumber = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                                    lStartIndex += (uint)lSerialNumber.Length + 1;
                                    lHardwareVersion = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                                    lStartIndex += (uint)lHardwareVersion.Length + 1;
                                    lSoftwareVersion = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                                    lStartIndex += (uint)lSoftwareVersion.Length + 1;

                                    lSpeedMask = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                                    lSetLinkSpeedsFromMask();
                                    lStartIndex += 4;

                                    uint lNumberSegments = lReceiveBuffer[lStartIndex++];

                                    lMemorySegments.Clear();

                                    for (int i = 0; i < lNumberSegments; i++)
                                    {
                                        MemorySegment lMemorySegment;

                                        lMemorySegment.SegmentNumber = (byte)i;
                                        lMemorySegment.SegmentIDNumber = lReceiveBuffer[lStartIndex++];
                                        lMemorySegment.SegmentType = (MemoryTypes)lReceiveBuffer[lStartIndex++];
                                        lMemorySegment.StartAddress = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                                        lStartIndex += 4;
                                        lMemorySegment.Size = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                                        lStartIndex += 4;

                                        lMemorySegments.Add(lMemorySegment);

                                        if (lMemorySegment.SegmentType == MemoryTypes.PacketBuffer)
                                        {
                                            lMaxTransmitSize = lMemorySegment.Size - 14;
                                        }
                                    }

                                    if (lReceiveBuffer.Length < lMaxTransmitSize)
                                        lReceiveBuffer = new byte[lMaxTransmitSize];

                                    if (lAvailableLinkSpeeds.Count > 1)
                                    {
                                        lOk = lSetLinkSpeed(lAvailableLinkSpeeds[lAvailableLinkSpeeds.Count - 1]);
                                    }

                                    if (lBootloaderLink == false)
                                    {
                                        byte[] lBuffer = new byte[4];

                                        if (GetParameter(0x011A, ref MemoryHandler.NullByteArray, ref lBuffer, 0) == 4)
                                        {
                                            lDeviceFlags = (PCLDeviceFlags)MemoryHandler.GetUInt32FromBuffer(ref lBuffer, 0);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    lLastError = HTError.HTERR_INTERNAL;
            } while (lAbortFlag == false && lLinkSecure == false && lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT && lLastError != HTError.HTERR_COMM_NOTBOUND && ((uint)System.Environment.TickCount - lStartTicks) < (uint)PCLTimeouts.StartReset);
        }

        if (lAbortFlag == true)
            lClearAbort();

        return lOk;
    }

    public bool OpenLink(bool bootloaderlink)
    {
        lBootloaderLink = bootloaderlink;

        return OpenLink();
    }

    public override bool CloseLink()
    {
        bool lOk = false;

        if (CommPort != null && CommPort.Connected == true)
        {
            lSendAckdPacket( Command.StopLink, 0, ( uint )PCLTimeouts.VeryShort );

            lOk = true;
        }

        lInitVariables();

        return lOk;
    }

    public bool GetDeviceID()
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else
        {
            if ((lOk = lSendAckdPacket(Command.IDRequest, 0, (uint)PCLTimeouts.Standard)) == true)
            {
                if ( ( lGetReceivedCommandMode() & 0x4000 ) == 0x4000 )
                {
                    lOk = false;
                    lLastError = HTError.HTERR_LINK_PCL_FAIL;
                    lLastLinkError = MemoryHandler.GetUInt16FromBuffer( ref lReceiveBuffer, 0 );
                }
                else
                {
                    uint lStartIndex = 2;

                    lUnitInitialized = lReceiveBuffer[1] == 0 ? false : true;
                    lPartID = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                    lStartIndex += (uint)lPartID.Length + 1;
                    lSerialNumber = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                    lStartIndex += (uint)lSerialNumber.Length + 1;
                    lHardwareVersion = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                    lStartIndex += (uint)lHardwareVersion.Length + 1;
                    lSoftwareVersion = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lStartIndex);
                    lStartIndex += (uint)lSoftwareVersion.Length + 1;
                }
            }
        }

        return lOk;
    }

    public bool InitializeUnit()
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else
        {
            if ((lOk = lSendAckdPacket(Command.Initialize, 0, (uint)PCLTimeouts.Initialization)) == true)
            {
                if ( ( lGetReceivedCommandMode() & 0x4000 ) == 0x4000 )
                {
                    lOk = false;
                    lLastError = HTError.HTERR_LINK_PCL_FAIL;
                    lLastLinkError = MemoryHandler.GetUInt16FromBuffer( ref lReceiveBuffer, 0 );
                }
            }
        }

        return lOk;
    }

    public bool SetDeviceID(string partno, string serialno)
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else if (partno == null || serialno == null || partno.Length < 1 || serialno.Length < 1)
            lLastError = HTError.HTERR_PARAM;
        else
        {
            int lDataSize = MemoryHandler.SetStringInBuffer(ref lTransmitDataHeader, 0, partno);

            lDataSize += MemoryHandler.SetStringInBuffer(ref lTransmitDataHeader, lDataSize, serialno);

            if ((lOk = lSendAckdPacket(Command.SetIDInfo, lDataSize, (uint)PCLTimeouts.Standard)) == true)
            {
                if ((lGetReceivedCommandMode() & 0x4000) == 0x4000)
                {
                    lOk = false;
                    lLastError = HTError.HTERR_LINK_PCL_FAIL;
                    lLastLinkError = MemoryHandler.GetUInt16FromBuffer( ref lReceiveBuffer, 0 );
                }
            }
        }

        return lOk;
    }

    public PCLink.MemorySubSegment[] GetMemoryLayout()
    {
        PCLink.MemorySubSegment[] lSegments = null;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else 
        {
            if (lSendAckdPacket( Command.GetMemoryLayout, 0, ( uint )PCLTimeouts.Standard ))
            {
                if ((lGetReceivedCommandMode() & 0x4000) != 0x4000)
                {
                    uint lReceiveBufferLength = lReceiveDataSize;
                    uint lCurrentIndex = 4; // The number of subsegments is a 32-bit value
                    uint lNumSegments = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, 0);
                    uint lCurrentSegment = 0;
                    uint lMaxSegments = lReceiveBufferLength > lCurrentIndex ? (lReceiveBufferLength - lCurrentIndex + 12) / 13 : 0;

                    if (lNumSegments > lMaxSegments)
                        lNumSegments = lMaxSegments;

                    if (lNumSegments != 0)
                    {
                        lSegments = new MemorySubSegment[lNumSegments];

                        while (lCurrentIndex < lReceiveBufferLength && lCurrentSegment < lNumSegments)
                        {
                            lSegments[lCurrentSegment].SegmentNumber = lReceiveBuffer[lCurrentIndex++];
                            lSegments[lCurrentSegment].SubSegmentID = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lCurrentIndex);
                            lCurrentIndex += 4;
                            lSegments[lCurrentSegment].StartAddress = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lCurrentIndex);
                            lCurrentIndex += 4;
                            lSegments[lCurrentSegment].Size = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lCurrentIndex);
                            lCurrentIndex += 4;

                            lCurrentSegment++;
                        }
                    }

                    lLastError = HTError.HTERR_NONE;
                }
                else
                {
                    lLastError = HTError.HTERR_LINK_PCL_FAIL;
                    lLastLinkError = MemoryHandler.GetUInt16FromBuffer(ref lReceiveBuffer, 0);
                }
            }
        }

        return lSegments;
    }

    public MemorySegment GetMemorySegmentByType(MemoryTypes memorytype)
    {
        MemorySegment lReturn = new MemorySegment();

        lReturn.SegmentType = MemoryTypes.Unknown;

        if (lMemorySegments.Count > 0)
        {
            foreach (MemorySegment lMemorySegment in lMemorySegments)
            {
                if (lMemorySegment.SegmentType == memorytype)
                {
                    lReturn = lMemorySegment;

                    break;
                }
            }
        }

        return lReturn;
    }

    public MemorySegment[] GetMemorySegments()
    {
        MemorySegment[] lReturn = null;

        if (lMemorySegments.Count > 0)
        {
            int i = 0;

            lReturn = new MemorySegment[lMemorySegments.Count];

            foreach (MemorySegment lMemorySegment in lMemorySegments)
            {
                lReturn[i] = lMemorySegment;

                i++;
            }
        }

        return lReturn;
    }

    public uint GetSegmentLength(byte segment)
    {
        uint lLength = 0;

        if (lMemorySegments.Count > 0)
        {
            foreach (MemorySegment lMemorySegment in lMemorySegments)
            {
                if (lMemorySegment.SegmentNumber == segment)
                {
                    lLength = lMemorySegment.Size;

                    break;
                }
            }
        }

        return lLength;
    }

    public string GetSegmentNameString(byte segment)
    {
        string lString = "unknown type";

        if (lMemorySegments.Count > 0)
        {
            foreach (MemorySegment lMemorySegment in lMemorySegments)
            {
                if (lMemorySegment.SegmentNumber == segment)
                {
                    MemoryTypes lSegmentType = lMemorySegment.SegmentType;

                    lString = lSegmentType.ToString();

                    break;
                }
            }
        }

        return lString;
    }

    public byte FindSegmentNumberForMemoryType(MemoryTypes memorytype)
    {
        byte lSegment = 0xFF;

        foreach (MemorySegment lSegmentInfo in lMemorySegments)
        {
            if (lSegmentInfo.SegmentType == memorytype)
            {
                lSegment = lSegmentInfo.SegmentNumber;

                break;
            }
        }

        return lSegment;
    }

    public override bool SetReadLocation(uint location)
    {
        lReadSegment = (byte)location;

        return true;
    }

    public override bool Read(ref byte[] buffer, int buffersize, int offset)
    {
        lLastError = HTError.HTERR_UNDEF_FUNCT;

        return false;
    }

    public bool Read(ref byte[] buffer, int buffersize, int bufferoffset, byte segment, int offset)
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else if (buffer == null || buffer.Length < 1 || buffersize + bufferoffset > buffer.Length)
            lLastError = HTError.HTERR_PARAM;
        else
        {
            int lSize, lPos = 0;
            int lRetriesLeft = 3;
            byte[] lNullBuffer = null;
            string lSegmentDispString = "segment " + segment.ToString("D");
            lSegmentDispString += " (" + GetSegmentNameString(segment) + ")";

            lOk = true;

            while (lOk == true && lPos < buffersize && lRetriesLeft > 0 && lAbortFlag == false && lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT && lLastError != HTError.HTERR_COMM_NOTBOUND)
            {
                if ((buffersize - lPos) < lMaxTransmitSize)
                    lSize = buffersize - lPos;
                else
                    lSize = (int)lMaxTransmitSize;

                lTransmitDataHeader[0] = segment;
                MemoryHandler.SetUInt32InBuffer(ref lTransmitDataHeader, 1, (uint)offset);
                MemoryHandler.SetUInt16InBuffer(ref lTransmitDataHeader, 5, (ushort)lSize);

                lOk = lSendAckdPacket(Command.MemoryRead, 7, ref lNullBuffer, 0, 0, ref buffer, bufferoffset, (uint)PCLTimeouts.Standard);

                if (lOk == true)
                {
                    if ((lGetReceivedCommandMode() & 0x4000) == 0x4000)
                    {
                        lOk = false;
                        lLastError = HTError.HTERR_LINK_PCL_FAIL;
                        lLastLinkError = MemoryHandler.GetUInt16FromBuffer(ref buffer, bufferoffset);
                    }
                    else
                    {                        
                        lPos += lSize;
                        bufferoffset += lSize;
                        offset += lSize;

                        RaiseDeviceLinkReadProgressEvent(lSegmentDispString, lPos, buffersize);

                        if (lRetriesLeft < 3)
                            lRetriesLeft++;
                    }
                }
                else if (lLastError == HTError.HTERR_TIMEOUT)
                {
                    lRetriesLeft--;

                    if (lRetriesLeft > 0)
                        lOk = true;
                }
            }
        }

        return lOk;
    }

    public override bool SetWriteLocation(uint location)
    {
        lWriteSegment = (byte)location;

        return true;
    }

    public override bool Write(ref byte[] buffer, int buffersize, int offset)
    {
        lLastError = HTError.HTERR_UNDEF_FUNCT;

        return false;
    }

    public bool Write(ref byte[] buffer, int buffersize, int bufferoffset, byte segment, int offset)
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else if (buffer == null || buffer.Length < 1 || buffersize + bufferoffset > buffer.Length)
            lLastError = HTError.HTERR_PARAM;
        else
        {
            int lSize;
            int lPos = 0;
            byte[] lNullBuffer = null;
            string lSegmentDispString = "segment " + segment.ToString("D");
            lSegmentDispString += " (" + GetSegmentNameString(segment) + ")";

            lOk = true;

            while (lOk == true && lPos < buffersize && lAbortFlag == false && lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT && lLastError != HTError.HTERR_COMM_NOTBOUND)
            {
                if ((buffersize - lPos) < lMaxTransmitSize)
                    lSize = buffersize - lPos;
                else
                    lSize = (int)lMaxTransmitSize;

                lTransmitDataHeader[0] = segment;
                MemoryHandler.SetUInt32InBuffer(ref lTransmitDataHeader, 1, (uint)offset);

                lOk = lSendAckdPacket(Command.MemoryProgram, 5, ref buffer, bufferoffset, lSize, ref lNullBuffer, 0, (uint)PCLTimeouts.VeryVeryLong);

                if (lOk == true)
                {
                    if ((lGetReceivedCommandMode() & 0x4000) == 0x4000)
                    {
                        lOk = false;
                        lLastError = HTError.HTERR_LINK_PCL_FAIL;
                        lLastLinkError = MemoryHandler.GetUInt16FromBuffer(ref lReceiveBuffer, 0);
                    }
                    else
                    {
                        lPos += lSize;
                        bufferoffset += lSize;
                        offset += lSize;

                        RaiseDeviceLinkWriteProgressEvent(lSegmentDispString, lPos, buffersize);
                    }
                }
            }
        }

        return lOk;
    }

    public bool EraseMemory(byte segment, int offset, int erasesize)
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else
        {
            lTransmitDataHeader[0] = segment;
            MemoryHandler.SetUInt32InBuffer(ref lTransmitDataHeader, 1, (uint)offset);
            MemoryHandler.SetUInt32InBuffer(ref lTransmitDataHeader, 5, (uint)erasesize);

            lOk = lSendAckdPacket(Command.MemoryErase, 9, (uint)PCLTimeouts.VeryVeryLong);

            if (lOk && (lGetReceivedCommandMode() & 0x4000) == 0x4000)
            {
                lOk = false;
                lLastError = HTError.HTERR_LINK_PCL_FAIL;
                lLastLinkError = MemoryHandler.GetUInt16FromBuffer(ref lReceiveBuffer, 0);
            }
        }

        return lOk;
    }

    public bool DiagnosticTest()
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else
        {
            lOk = lSendAckdPacket( Command.Diagnostic, 0, ( uint )PCLTimeouts.Long );

            if ( lOk == true )
            {
                if ( ( lGetReceivedCommandMode() & 0x4000 ) == 0x4000 )
                {
                    ushort lPCLError = MemoryHandler.GetUInt16FromBuffer( ref lReceiveBuffer, 0 );

                    if ( lHardwareVersion.StartsWith( "P" ) && Convert.ToInt32( HardwareVersion.Substring( 1 ) ) > 39 )
                    {
                        lPCLError = ( ushort )( ( ( lPCLError >> 8 ) & 0xff ) | ( ( lPCLError & 0xff ) << 8 ) );
                    }

                    lOk = false;
                    lLastError = lPCLErrorToHTError( lPCLError );
                    lLastLinkError = lPCLError;
                }
            }
        }

        return lOk;
    }

    public override bool ResetDevice()
    {
        bool lOk = false;

        if (lLinkEstablished == true)
        {
            lLastError = HTError.HTERR_LINK_PCL_OPEN;
        }
        else 
        {
            lOk = lResetDevice();
        }

        return lOk;
    }

    public ushort GetParameter(ushort parameterid, ref byte[] extra, ref byte[] data, ushort dataoffset)
    {
        ushort lDataSize = 0xffff;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else if (data != null && (data.Length < 1 || dataoffset >= data.Length))
            lLastError = HTError.HTERR_PARAM;
        else
        {
            byte[] lNullBuffer = null;
            int lExtraSize = 0;

            MemoryHandler.SetUInt16InBuffer(ref lTransmitDataHeader, 0, parameterid);

            if (extra != null)
                lExtraSize = extra.Length;

            if (lSendAckdPacket(Command.GetParameter, 2, ref extra, 0, lExtraSize, ref lNullBuffer, 0, (uint)PCLTimeouts.Standard) == true)
            {
                if ((lGetReceivedCommandMode() & 0x4000) == 0x4000)
                {
                    lLastError = HTError.HTERR_LINK_PCL_FAIL;
                    lLastLinkError = MemoryHandler.GetUInt16FromBuffer(ref lReceiveBuffer, 0);
                }
                else 
                {
                    lDataSize = (ushort)(lReceiveDataSize - 2);

                    if (data == null)
                        data = new byte[lDataSize];

                    Array.Copy(lReceiveBuffer, 2, data, dataoffset, lDataSize);
                }
            }
        }

        return (lDataSize);
    }

    public bool SetParameter(ushort parameterid, ushort datasize, ref byte[] data, ushort dataoffset)
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else if (data == null || data.Length < 1 || datasize + dataoffset > data.Length)
            lLastError = HTError.HTERR_PARAM;
        else
        {
            byte[] lNullBuffer = null;

            MemoryHandler.SetUInt16InBuffer(ref lTransmitDataHeader, 0, parameterid);

            if ((lOk = lSendAckdPacket( Command.SetParameter, 2, ref data, dataoffset, datasize, ref lNullBuffer, 0, ( uint )PCLTimeouts.Standard )) == true)
            {
                if ( ( lGetReceivedCommandMode() & 0x4000 ) == 0x4000 )
                {
                    lOk = false;
                    lLastError = HTError.HTERR_LINK_PCL_FAIL;
                    lLastLinkError = MemoryHandler.GetUInt16FromBuffer( ref lReceiveBuffer, 0 );
                }
            }
        }

        return lOk;
    }

    public bool GetProgrammerStatus(ref ProgrammerStatus status)
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        else if (lLinkEstablished == false)
            lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
        else
        {
            byte[] lNullBuffer = null;

            lOk = lSendAckdPacket(Command.GetPPStatus, 0, ref lNullBuffer, 0, 0, ref lReceiveBuffer, 0, (uint)PCLTimeouts.Standard);

            if (lOk)
            {
                if ((lGetReceivedCommandMode() & 0x4000) == 0x4000)
                {
                    lOk = false;
                    lLastError = HTError.HTERR_LINK_PCL_FAIL;
                    lLastLinkError = MemoryHandler.GetUInt16FromBuffer(ref lReceiveBuffer, 0);
                }
                else
                {
                    #region PPInfo Query Response Parsing

                    uint lCurrIdx = 0;
                    // byte Version;
                    // byte Use type;
                    // byte Use Count;
                    // short StatusFlags;
                    // char[] VIN;                      null terminated
                    // byte CalCount;
                    status.Version = lReceiveBuffer[lCurrIdx++];
                    status.UseType = lReceiveBuffer[lCurrIdx++];
                    status.UseCount = lReceiveBuffer[lCurrIdx++];
                    status.StatusFlags = (PCLStatus)MemoryHandler.GetUInt16FromBuffer(ref lReceiveBuffer, (int)lCurrIdx);
                    lCurrIdx += 2;
                    status.VIN = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lCurrIdx);
                    lCurrIdx += (uint)status.VIN.Length+1;
                    status.CalCount = lReceiveBuffer[lCurrIdx++];

                    status.CalInfo = new PCLCalInfo[status.CalCount];

                    if (status.CalCount > 0)
                    {
                        for (int i = 0; i < status.CalCount; i++)
                        {
                            PCLCalInfo lCalInfo;

                            // char[] CalID;                    bytes[0] - bytes[14]
                            // byte Status;                     bytes[15]
                            // byte StorageSegment;             bytes[16]
                            // Int32 Address;                   bytes[17] - bytes[20]
                            // Int32 Size;                      bytes[21] - bytes[24]
                            lCalInfo.CalID = MemoryHandler.GetStringFromBuffer(ref lReceiveBuffer, (int)lCurrIdx);
                            lCurrIdx += 15;
                            lCalInfo.Status = (PCLCalStatus)lReceiveBuffer[lCurrIdx++];
                            lCalInfo.StorageSegment = lReceiveBuffer[lCurrIdx++];
                            lCalInfo.Address = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lCurrIdx);
                            lCurrIdx += 4;
                            lCalInfo.Size = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lCurrIdx);
                            lCurrIdx += 4;

                            status.CalInfo[i] = lCalInfo;
                        }
                    }

                    // byte ErrorCount;
                    status.ErrorCount = lReceiveBuffer[lCurrIdx++];

                    status.ErrorInfo = new PCLErrorInfo[status.ErrorCount];

                    if (status.ErrorCount > 0)
                    {
                        for (int i = 0; i < status.ErrorCount; i++)
                        {
                            PCLErrorInfo lErrorInfo;

                            // short Error;                     bytes[0] - bytes[1]
                            // Int32 Address;                   bytes[2] - bytes[5]
                            lErrorInfo.Error = MemoryHandler.GetUInt16FromBuffer(ref lReceiveBuffer, (int)lCurrIdx);
                            lCurrIdx += 2;
                            lErrorInfo.Address = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, (int)lCurrIdx);
                            lCurrIdx += 4;

                            status.ErrorInfo[i] = lErrorInfo;
                        }
                    }

                    #endregion
                }
            }
        }

        return lOk;
    }

    public bool IsLPC2368Hardware()
    {
        bool lOk = false;

        if (lCommPort == null)
            lLastError = HTError.HTERR_LINK_PCL_UNINIT;
        else if (!lCommPort.Connected)
        {
            lLastError = HTError.HTERR_COMM_NOTBOUND;
        }
        else
        {
            if (lHardwareVersion.Length < 2)
            {
                lLastError = HTError.HTERR_LINK_PCL_NOINFO;
            }
            else
            {
                
                int v = StringHandler.SafeStringToInt32(lHardwareVersion.Substring(1));
                if (v == 0)
                {
                    lLastError = HTError.HTERR_LINK_PCL_NOINFO;
                }
                else
                {
                    lLastError = HTError.HTERR_NONE;
                    if (v > 40)
                        lOk = true;
                }
            }
        }

        return lOk;
    }

    protected override void lInitVariables()
    {
        CommBase lCommBase = CommPort;

        base.lInitVariables();

        CommPort = lCommBase;

        lLinkType = DeviceLinkType.PP4Universal;
        lSequenceCounter = 0;
        lBootloaderLink = false;
        lLastSeedValue = 0;
        lSpeedMask = 0;
        lMemorySegments.Clear();
        lLastLinkError = 0;
        lMaxTransmitSize = 128;
    }

    private bool lResetDevice()
    {
        bool lOk = false;

        if (lCommPort == null || !(lCommPort.Connected))
        {
            lLastError = HTError.HTERR_COMM_NOTBOUND;

            return lOk;
        }

        lLastError = HTError.HTERR_INTERNAL;

        if (lCommPort.SetHardwareLines(CommBase.RS232HardwareLines.None) == true)
        {
            System.Threading.Thread.Sleep(1);

            if (lCommPort.SetHardwareLines(CommBase.RS232HardwareLines.DTR) == true)
            {
                System.Threading.Thread.Sleep(5);

                if (lCommPort.SetHardwareLines(CommBase.RS232HardwareLines.None) == true)
                {
                    System.Threading.Thread.Sleep(4);

                    lLastError = HTError.HTERR_NONE;
                    lOk = true;
                }
            }
        }

        return lOk;
    }

    private bool lSetLinkSpeed(uint speedval)
    {
        bool lOk = false;

        if (lCommPort.IsSpeedAvailable(speedval) == true)
        {
            foreach (uint lSpeed in lAvailableLinkSpeeds)
            {
                if (lSpeed == speedval)
                {
                    lOk = true;

                    break;
                }
            }
        }

        if (lOk == true)
        {
            MemoryHandler.SetUInt32InBuffer(ref lTransmitDataHeader, 0, speedval);

            lOk = lSendAckdPacket(Command.SetRS232Speed, 4, (uint)PCLTimeouts.Standard);

            if (lOk == true)
            {
                System.Threading.Thread.Sleep(250);

                lOk = lCommPort.SetPortSpeed(speedval);
            }
        }

        return lOk;
    }

    private void lSetLinkSpeedsFromMask()
    {
        uint lMask = 0x00000001;

        lAvailableLinkSpeeds.Clear();
        lAvailableLinkSpeeds.Add(9600);

        for (uint lIndx = 0; lIndx < lSpeedsArray.Length; lIndx++, lMask *= 2)
        {
            if ((lSpeedMask & lMask) == lMask)
            {
                if (lSpeedsArray[lIndx] != 0)
                {
                    lAvailableLinkSpeeds.Add(lSpeedsArray[lIndx]);
                }
            }
        }
    }

    private void lSetKeyFromSeedPacket()
    {
        if (lReceiveDataSize > 1)
        {
            byte status = lReceiveBuffer[0];

            // nonzero status means a zero key is sent
            if (status != 0)
            {
                MemoryHandler.SetUInt32InBuffer(ref lTransmitDataHeader, 0, 0);

                return;
            }

            // Calculate the key value from the Seed Value
            uint lSeedValue = MemoryHandler.GetUInt32FromBuffer(ref lReceiveBuffer, 1);

            lLastSeedValue = lSeedValue;
            Array.Clear(lEncryptionKeys, 0, lEncryptionKeys.Length);

            uint lKeyValue = lSeedValue + lPCLKeyConstant;

            lKeyValue = (lKeyValue / 4) | (lKeyValue * 64);
            lKeyValue *= lPCLKeyPrime_1;

            // Set the Bytes in the packet buffer header that were reserved for the key
            MemoryHandler.SetUInt32InBuffer(ref lTransmitDataHeader, 0, lKeyValue);
        }
    }

    // returns true if the encryption keys are available
    private bool lCreateEncryptionKeys()
    {
        bool lOk = false;

        if (lEncryptionKeys[0] != 0 || lEncryptionKeys[1] != 0 || lEncryptionKeys[2] != 0 || lEncryptionKeys[3] != 0)
        {
            return true;
        }

        byte[] lCustomSequence = new byte[4];

        if (GetParameter(273, ref MemoryHandler.NullByteArray, ref lCustomSequence, 0) != 0xffff)
        {
            uint lReverseCustomSequenceByteOrder = MemoryHandler.GetUInt32FromBuffer(ref lCustomSequence, 0);

            lEncryptionKeys[0] = ((~lLastSeedValue) ^ lReverseCustomSequenceByteOrder) * lLastSeedValue;
            lEncryptionKeys[1] = (lLastSeedValue ^ lReverseCustomSequenceByteOrder) * ~lReverseCustomSequenceByteOrder;
            lEncryptionKeys[2] = ((~lLastSeedValue) ^ lReverseCustomSequenceByteOrder) * ~lReverseCustomSequenceByteOrder;
            lReverseCustomSequenceByteOrder = ((lReverseCustomSequenceByteOrder & 0x000000ff) << 24) | ((lReverseCustomSequenceByteOrder & 0x0000ff00) << 16) | ((lReverseCustomSequenceByteOrder & 0x00ff0000) >> 16) | ((lReverseCustomSequenceByteOrder & 0xff000000) >> 24);
            lEncryptionKeys[3] = ((~lLastSeedValue) ^ (lReverseCustomSequenceByteOrder)) * (lReverseCustomSequenceByteOrder);

            lOk = true;
        }

        return lOk;
    }

    public byte[] EncryptMainExecutableBuffer(byte[] buffer)
    {
        byte[] lReturned = null;

        if (lCreateEncryptionKeys() == true)
        {
            int lTotalDataSize = buffer.Length;

            if ((buffer.Length & (4096 - 1)) != 0)
            {
                lTotalDataSize -= lTotalDataSize & (4096 - 1);
                lTotalDataSize += 4096;
            }

            lReturned = new byte[lTotalDataSize];

            int c = 0;

            while (c < buffer.Length)
            {
                int p = 0;

                if (c == lTotalDataSize - 4096)
                {
                    p = c;
                }
                else if ((c & 4096) == 0)
                {
                    p = c / 2;
                }
                else
                {
                    p = lTotalDataSize - 4096 - (c + 4096) / 2;
                }

                lEncryptSegment4k(buffer, p, lReturned, c);

                c += 4096;
            }
        }

        return lReturned;
    }

    private void lEncryptSegment4k(byte[] inbuff, int inofst, byte[] outbuff, int outofst)
    {
        int lIndx = 0;

        while (lIndx < 4096)
        {
            uint y = MemoryHandler.GetUInt32FromBuffer(ref inbuff, inofst);

            inofst += 4;

            uint z = MemoryHandler.GetUInt32FromBuffer(ref inbuff, inofst);

            inofst += 4;

            uint sum = 0;
            uint lDelta = 0x9e3779b9;
            uint n = 32;

            while (n != 0)
            {
                n--;

                sum += lDelta;

                y += ((z << 4) + lEncryptionKeys[0]) ^ (z + sum) ^ ((z >> 5) + lEncryptionKeys[1]);
                z += ((y << 4) + lEncryptionKeys[2]) ^ (y + sum) ^ ((y >> 5) + lEncryptionKeys[3]);
            }

            MemoryHandler.SetUInt32InBuffer(ref outbuff, outofst, y);

            outofst += 4;

            MemoryHandler.SetUInt32InBuffer(ref outbuff, outofst, z);

            outofst += 4;

            lIndx += 8;
        }
    }

    private bool lReceivedCommandInError()
    {
        bool lOk = false;

        if ((lGetReceivedCommandMode() & (ushort)Command.ReplyErrorFlag) == (ushort)Command.ReplyErrorFlag)
            lOk = true;

        return lOk;
    }

    private bool lReceivePacket(ref byte[] databuffer, int offset, uint waittime)
    {
        bool lOk = false;

        if (lCommPort == null || !lCommPort.Connected)
        {
            lLastError = HTError.HTERR_COMM_NOTBOUND;

            return lOk;
        }
        else if (databuffer != null && databuffer.Length < offset)
        {
            lLastError = HTError.HTERR_PARAM;

            return lOk;
        }

        uint lStartTicks = (uint)System.Environment.TickCount;
        ReceiveState lCurrentState = ReceiveState.None;

        lReceiveDataSize = 0;

        do
        {
            if (lCommPort.WaitForData(waittime) == false)
            {
                if (lCommPort.LastError == HTError.HTERR_TIMEOUT)
                    lLastError = HTError.HTERR_TIMEOUT;
                else if (lAbortFlag == true)
                    lLastError = HTError.HTERR_ABORT;
                else if (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT)
                    lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                else
                    lLastError = HTError.HTERR_INTERNAL;
            }
            else
                lLastError = HTError.HTERR_NONE;

            if (lLastError == HTError.HTERR_NONE)
            {
                do
                {
                    if (lCommPort.RecvBuffer(ref lReceiveSync, 0, 1))
                    {
                        switch (lCurrentState)
                        {
                            case ReceiveState.None:
                                if (lReceiveSync[0] == lSyncBytes[0])
                                    lCurrentState = ReceiveState.Syn1;

                                break;
                            case ReceiveState.Syn1:
                                if (lReceiveSync[0] == lSyncBytes[1])
                                    lCurrentState = ReceiveState.Syn2;

                                break;
                            default:
                                lCurrentState = ReceiveState.None;

                                break;
                        }
                    }
                    else if (lAbortFlag == true)
                        lLastError = HTError.HTERR_ABORT;
                    else if (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT)
                        lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                    else if (lCommPort.LastError == HTError.HTERR_COMM_RS232_RECV)
                        lLastError = HTError.HTERR_COMM_RS232_RECV;
                }
                while (lAbortFlag == false && lLastError == HTError.HTERR_NONE && lCurrentState != ReceiveState.Syn2 && ((uint)System.Environment.TickCount - lStartTicks) < waittime);

                if (lCurrentState != ReceiveState.Syn2)
                {
                    if (lLastError != HTError.HTERR_ABORT && lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT)
                        lLastError = HTError.HTERR_TIMEOUT;
                }
                else
                {
                    if (lCommPort.RecvBuffer(ref lReceivePacketHeader, 0, 5) == false)
                    {
                        if (lAbortFlag == true || lCommPort.LastError == HTError.HTERR_ABORT)
                            lLastError = HTError.HTERR_ABORT;
                        else if (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT)
                            lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                        else
                            lLastError = HTError.HTERR_TIMEOUT;
                    }
                    else
                    {
                        lReceiveDataSize = (uint)lReceivePacketHeader[4] * 256 + (uint)lReceivePacketHeader[3];

                        if (lReceiveDataSize != 0)
                        {
                            if (lReceiveDataSize > databuffer.Length)
                                lLastError = HTError.HTERR_COMM_RECV;
                            else if (lCommPort.RecvBuffer(ref databuffer, (uint)offset, lReceiveDataSize) == false)
                            {
                                if (lAbortFlag == true || lCommPort.LastError == HTError.HTERR_ABORT)
                                    lLastError = HTError.HTERR_ABORT;
                                else if (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT)
                                    lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                                else
                                    lLastError = HTError.HTERR_TIMEOUT;
                            }
                        }

                        if (lLastError == HTError.HTERR_NONE)
                        {
                            if (lCommPort.RecvBuffer(ref lPacketChecksum, 0, 2) == false)
                            {
                                if (lAbortFlag == true || lCommPort.LastError == HTError.HTERR_ABORT)
                                    lLastError = HTError.HTERR_ABORT;
                                else if (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT)
                                    lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                                else
                                    lLastError = HTError.HTERR_TIMEOUT;
                            }
                            else
                            {
                                uint lRecvChecksum = ((uint)lPacketChecksum[1] * 256) + (uint)lPacketChecksum[0];
                                uint lCalcChecksum = lSyncChecksum;

                                lCalcChecksum += MemoryHandler.CalculateArrayChecksum(ref lReceivePacketHeader, 0, 5);

                                if (lReceiveDataSize != 0)
                                {
                                    lCalcChecksum += MemoryHandler.CalculateArrayChecksum(ref databuffer, offset, (int)lReceiveDataSize);
                                }

                                lCalcChecksum += lRecvChecksum;

                                if ((lCalcChecksum & 0xffff) != 0)
                                {
                                    lLastError = HTError.HTERR_LINK_PCL_CHECKSUM;
                                }
                                else if ((lGetReceivedCommandMode() & 0x8000) == 0x8000)
                                {
                                    lOk = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        while (lAbortFlag == false && lLastError == HTError.HTERR_NONE && lOk == false && ((uint)System.Environment.TickCount - lStartTicks) < waittime);

        if (lAbortFlag == true || lCommPort.LastError == HTError.HTERR_ABORT)
            lLastError = HTError.HTERR_ABORT;
        else if (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT)
            lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;

        if (lLastError == HTError.HTERR_NONE)
            lOk = true;
        else
            lOk = false;

        return lOk;
    }
    
    #region Private PCLink Send/Receive methods for standard interface
    private ushort lGetReceivedCommandMode()
    {
        ushort lMode = (ushort)((lReceivePacketHeader[1] << 8) + lReceivePacketHeader[0]);

        return lMode;
    }

    private bool lSendPacket(Command command, int dataheadersize, ref byte[] databuffer, int offset, int datasize)
    {
        bool lOk = false;

        if (lCommPort == null || !lCommPort.Connected)
        {
            lLastError = HTError.HTERR_COMM_NOTBOUND;

            return lOk;
        }
        else if ((dataheadersize > 0 && lTransmitDataHeader.Length < dataheadersize) || (datasize > 0 && databuffer.Length < (offset + datasize)))
        {
            lLastError = HTError.HTERR_PARAM;

            return lOk;
        }

        uint lDataSize = (uint)dataheadersize + (uint)datasize;

        lSequenceCounter++;

        lTransmitPacketHeader[0] = (byte)((ushort)command & 0xff);
        lTransmitPacketHeader[1] = (byte)(((ushort)command / 256) & 0xff);
        lTransmitPacketHeader[2] = (byte)(lSequenceCounter & 0xff);
        lTransmitPacketHeader[3] = (byte)(lDataSize & 0xff);
        lTransmitPacketHeader[4] = (byte)((lDataSize / 256) & 0xff);

        uint lPacketChecksumValue = lSyncChecksum + MemoryHandler.CalculateArrayChecksum(ref lTransmitPacketHeader, 0, 5);

        if (dataheadersize > 0)
            lPacketChecksumValue += MemoryHandler.CalculateArrayChecksum(ref lTransmitDataHeader, 0, dataheadersize);
        if (datasize > 0)
            lPacketChecksumValue += MemoryHandler.CalculateArrayChecksum(ref databuffer, offset, datasize);

        lPacketChecksumValue = ((~lPacketChecksumValue) + 1) % 65536;

        lPacketChecksum[0] = (byte)((lPacketChecksumValue) & 0xff);
        lPacketChecksum[1] = (byte)((lPacketChecksumValue / 256) & 0xff);

        if (lCommPort.SendBuffer(ref lSyncBytes, 0, 2) == false)
            lLastError = HTError.HTERR_COMM_SEND;
        else if (lCommPort.SendBuffer(ref lTransmitPacketHeader, 0, 5) == false)
            lLastError = HTError.HTERR_COMM_SEND;
        else if (dataheadersize > 0 && lCommPort.SendBuffer(ref lTransmitDataHeader, 0, (uint)dataheadersize) == false)
            lLastError = HTError.HTERR_COMM_SEND;
        else if (datasize > 0 && lCommPort.SendBuffer(ref databuffer, (uint)offset, (uint)datasize) == false)
            lLastError = HTError.HTERR_COMM_SEND;
        else if (lCommPort.SendBuffer(ref lPacketChecksum, 0, 2) == false)
            lLastError = HTError.HTERR_COMM_SEND;
        else
        {
            lLastError = HTError.HTERR_NONE;

            lOk = true;
        }

        return lOk;
    }

    private bool lSendAckdPacket( Command command, int txdataheadersize, uint resendtimeout )
    {
        byte[] lTxBuffer = null;
        bool lOk = false;

        uint lStartTicks = (uint)System.Environment.TickCount;

        if (lCommPort == null || !lCommPort.Connected)
        {
            lLastError = HTError.HTERR_COMM_NOTBOUND;

            return lOk;
        }

        do
        {
            if (lSendPacket(command, txdataheadersize, ref lTxBuffer, 0, 0))
            {
                do
                {
                    lOk = lReceivePacket(ref lReceiveBuffer, 0, (lStartTicks - ((uint)System.Environment.TickCount - resendtimeout)));

                    if ((lOk == true) && (lReceivePacketHeader[2] != (byte)(lSequenceCounter & 0xff)))
                    {
                        lLastError = HTError.HTERR_LINK_PCL;
                    }
                } while ((lAbortFlag == false) && (lLastError != HTError.HTERR_ABORT) && (lLastError != HTError.HTERR_LINK_PCL_CHECKSUM) && (lLastError != HTError.HTERR_TIMEOUT) && (lLastError != HTError.HTERR_NONE) && (lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT) && (lLastError != HTError.HTERR_COMM_NOTBOUND) && (((uint)System.Environment.TickCount - lStartTicks) < resendtimeout));
            }
        } while ((lAbortFlag == false) && (lLastError != HTError.HTERR_ABORT) && lLastError != HTError.HTERR_TIMEOUT && (lLastError != HTError.HTERR_NONE) && (lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT) && (lLastError != HTError.HTERR_COMM_NOTBOUND) && (((uint)System.Environment.TickCount - lStartTicks) < resendtimeout));

        if (lLastError == HTError.HTERR_NONE)
            lOk = true;
        else
            lOk = false;

        return lOk;
    }
    
    private bool lSendAckdPacket( Command command, int txdataheadersize, ref byte[] txbuffer, int txoffset, int txdatasize, ref byte[] rxbuffer, int rxoffset, uint resendtimeout )
    {
        bool lOk = false;
    
        uint lStartTicks = (uint)System.Environment.TickCount;
        byte[] lRxBuffer = lReceiveBuffer;

        if (rxbuffer != null)
        {
            lRxBuffer = rxbuffer;
        }

        if (lCommPort == null || !lCommPort.Connected)
        {
            lLastError = HTError.HTERR_COMM_NOTBOUND;

            return lOk;
        }
    
        do
        {
            lOk = lSendPacket(command, txdataheadersize, ref txbuffer, txoffset, txdatasize);
            
            if (lOk)
            {
                do
                {
                    lOk = lReceivePacket(ref lRxBuffer, rxoffset, (lStartTicks - ((uint)System.Environment.TickCount - resendtimeout)));

                    if ((lOk == true) && (lReceivePacketHeader[2] != (byte)(lSequenceCounter & 0xff)))
                    {
                        lLastError = HTError.HTERR_LINK_PCL;
                    }
                } while ((lAbortFlag == false) && (lLastError != HTError.HTERR_ABORT) && (lLastError != HTError.HTERR_LINK_PCL_CHECKSUM) && (lLastError != HTError.HTERR_TIMEOUT) && (lLastError != HTError.HTERR_NONE) && (lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT) && (lLastError != HTError.HTERR_COMM_NOTBOUND) && (((uint)System.Environment.TickCount - lStartTicks) < resendtimeout));
            }
        } while ((lAbortFlag == false) && (lLastError != HTError.HTERR_ABORT) && lLastError != HTError.HTERR_TIMEOUT && (lLastError != HTError.HTERR_NONE) && (lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT) && (lLastError != HTError.HTERR_COMM_NOTBOUND) && (((uint)System.Environment.TickCount - lStartTicks) < resendtimeout));

        if (lLastError == HTError.HTERR_NONE)
            lOk = true;
        else
            lOk = false;

        return lOk;
    }

    private HTError lPCLErrorToHTError( ushort pclerror )
    {
        HTError lHTError = HTError.HTERR_UNKNOWN;

        if ( pclerror >= 400 )
        {
            pclerror -= 400;

            if ( pclerror < lPCLDiagnostErrors.Length )
            {
                lHTError = lPCLDiagnostErrors[ pclerror ];
            }
        }

        return lHTError;
    }
    #endregion

    #region Abort methods
    public override void Abort()
    {
        lAbortFlag = true;

        if (lCommPort != null)
            lCommPort.Abort();
    }

    public override void AbortReset()
    {
        lLastError = HTError.HTERR_NONE;
        lAbortFlag = false;

        if (lCommPort != null)
            lCommPort.AbortReset();
    }

    private void lClearAbort()
    {
        if (lAbortFlag == true)
        {
            lAbortFlag = false;
            lLastError = HTError.HTERR_ABORT;

            if (lCommPort != null)
                lCommPort.AbortReset();
        }
    }
    #endregion
}
}
