/*
 * Shared public declarations for the library. They cover delegate signatures for connection,
 * status, data-write and file-transfer events. They also include small enums for connection state,
 * on/off mode, memory type and device-info steps, and structs that hold device identification,
 * status, memory map and error entries. Nothing here runs; these types only fix the shapes that
 * the raisers and handlers of these events share.
 */
using System;



using System.IO;


//ReactCommonObjects

using FtdiCommunitcationsLib.Enums;
using FtdiCommunitcationsLib.DataClasses;




namespace FtdiCommunitcationsLib
{
    #region SPECTRUM Events and Delegates


    public delegate void DoApplicationEventsHandler();
    public delegate void DoApplicationEventsWithMessageHandler(string Message);
    /// <summary>
    /// Unlike the two handlers above, this one returns a bool to the raiser; with several
    /// subscribers, a plain invoke yields only the last handler's result.
    /// </summary>
    public delegate bool DoApplicationEventsWithMessageAndReturnHandler(string Message);

    //NitrousExpress Events
    public delegate void NitrousExpressDataReadEventHandler(NxDataReadEventArgs ea);
    public delegate void NitrousExpressRxDataInQueEvenHandler(NxReadDataInQueEvenArgs ea);
    public delegate void NitrousExpressDeviceConnectionChangedEventHandler(NxConnectionChangedEventArgs ea);
    #endregion


    #region INTERCEPTOR Events and Delegates

    /// <summary>
    /// The values are fixed explicitly, so Unknown is also default(ConnectionStates).
    /// </summary>
    public enum ConnectionStates
    {
        Unknown = 0,
        Connected = 1,
        NotConnected = 2
    }

    public delegate void ConnectionStatusChangedEventHandler(ConnectionStates state);

    /// <summary>
    /// Receives the old and new device counts as two UInt32 values, old count first.
    /// </summary>
    public delegate void DeviceCountChangedEventHandler(UInt32 PreviousCount, UInt32 NewCount);

    public delegate void InlineSpeedoStatusEventHandler(InlineSpeedoStatusEventArgs ea);
    public delegate void InlineSpeedoMasterParmWriteEventHandler(InlineSpeedometerMasterParmWriteEventArgs ea);
    public delegate void InlineConnectionStatusChangedEventHandler(InlineConnectionStatusChangedEventAts EventArgs);
    public delegate void InlineSpeedometerFilePacketWrittenHandler(InlineSpeedometerFilePacketWrittenEventArgs ea);

    public delegate void InterceptorStatusEventHandler(InterceptorStatusEventArgs ea);

    public delegate void InterceptorReadProductionDataEventHandler(InterceptorStatusEventArgs ea);
    public delegate void InterceptorWriteProductionDataEventHandler(InterceptorStatusEventArgs ea);

    #endregion


    #region INLINE SPEEDOMETER Events and Delegates

    /// <summary>
    /// Off is 0, so an unset ModeStatus reads as Off.
    /// </summary>
    public enum ModeStatus
    {
        Off = 0,
        On = 1
    }

    /// <summary>
    /// Backed by byte, so each value casts to a single byte without loss.
    /// </summary>
    public enum MemoryType : byte
    {
        PacketBufferSize = 0x00,
        EEPROM = 0x01,
        ExternalFlash = 0x02,
        InternalFlash = 0x03,
        RAM = 0x04,
        PcmFlashMemory = 0x05,
        WormCodeMemory = 0x06
    }


    public delegate void InlineSpeedoDataWriteEventHandler(InlineSpeedometerDataWriteStatusEventArgs ea);


    /// <summary>
    /// Internal and backed by byte; Undefined is 0 and is the default state.
    /// </summary>
    internal enum GetDeviceInfoStates : byte 
    {
        Undefined,
        Start,
        InitDeviceInfoStruct,
        GetDeviceInformation,
        ParseDeviceInfoStruct,
        GetDeviceStatus,
        ParseDeviceStatusStruct,
        DetermineHardware,
        Get2129FirmwareVersion,
        GetProductTypeValue,
        GetPlatformValue,
        GetApplicationVersion,
        GetCoreVersion,
        GetDataFileVersion,
        GetKamFileVersion,
        GetDeviceType,
        GetInstalledTunes,
        GetAllowBackToStock,
        BuildVersionStrings,
        GetSessionRecords,
        GetSegmentMemoryMap,
        GetEcmSeedKeyInfo,
        GetTcmSeedKeyInfo,
        GetUseCount,
        SetBaud,
        Error,
        Success,
        Exit,
    }

    /// <summary>
    /// As a struct it is copied on assignment, so edits to a copy do not reach the original.
    /// </summary>
    public struct DeviceCalibrationInfo
    {
        public string CalibrationName;
        public bool Required;
        public bool Supported;
        public int MemorySegmentNum;
        public UInt32 MemoryAddress;
        public UInt32 Size;
    }

    /// <summary>
    /// Two bytes and two UInt32 values; memoryType is a raw byte, not the MemoryType enum.
    /// </summary>
    public struct DeviceMemoryMap
    {
        public byte memorySegmentNum;
        public byte memoryType;
        public UInt32 startAddress;
        public UInt32 memorySize;
    }

    /// <summary>
    /// One error entry: a 16-bit error number and a 32-bit address.
    /// </summary>
    public struct ErrorList
    {
        public UInt16 ErrorNumber;
        public UInt32 ErrorAddress;
    }

    /// <summary>
    /// Copies of this struct share its arrays because arrays are references, so a change to an
    /// array element shows through every copy.
    /// </summary>
    public struct DeviceIdentificationInfoData
    {
        public byte InfoStructerVersion;
        public byte InitializationFlag;
        public string PartNumber;
        public string SerialNumber;
        public string DeviceHardwareVersion;
        public string DeviceSoftwareVersion;
        public UInt32 CommSpeedMask;
        public UInt32[] SupportedDeviceCommSpeeds;
        public UInt16 MaxPacketSize;
        public byte WormCodeSegment;
        public byte MemorySegmentCount;
        public DeviceMemoryMap[] MemoryMap;
        public DeviceSegmentMemoryMap[] SegmentMemoryMap;
    }

    /// <summary>
    /// The CalibrationInfo and ErrorListFields arrays are likewise shared between copies of this
    /// struct.
    /// </summary>
    public struct DeviceStatusInfoData
    {
        public byte StatusStructerVersion;
        public byte UsageType;
        public byte UsesRemaining;
        public UInt16 StatusMask;
        public string CurrentVin;
        public byte CalibrationCount;
        public DeviceCalibrationInfo[] CalibrationInfo;
        public byte ErrorCount;
        public ErrorList[] ErrorListFields;
    }


    #region File Read/Write Events
    public delegate void FileWriteStartedEventHandler(FileWriteStartedEventArgs ea);

    /// <summary>
    /// Returns a bool to the raiser, unlike the start and complete handlers; with several
    /// subscribers, a plain invoke gives only the last handler's result.
    /// </summary>
    public delegate bool FilePacketWrittenEvenHandler(FilePacketWrittenEventArgs ea);

    public delegate void FileWriteCompleteEvenHandler(FileWriteCompleteEventArgs ea);
    #endregion
    #endregion

}
