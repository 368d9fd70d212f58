using System;
using System.Collections.Generic;
using System.Threading;

namespace IxnoRix
{
    public class DeviceLink
    {
        public enum DeviceLinkType
        {
            PP3Standard = 0,
            PP3Dodge    = 1,
            PP3GMOld    = 2,
            PP3GMNew    = 3,
            PP4Universal = 4,
            ME2Link = 5,
            ME2IfaceLink = 6,
            HyperPAC = 7,
            LPCLink = 8,
            APPv2Link = 9,
            InlineSpeedoLink = 10,
            SpectrumLink = 11,
            Unknown
        }

        public enum LinkControlFunction : uint
        {
            ConnectionSpeed = 0,
            Unknown = 1
        }

        protected bool lAbortFlag = false;
        protected CommBase lCommPort = null;
        protected HTError lLastError = HTError.HTERR_NONE;
        protected uint lLastLinkError = 0;
        protected bool lLinkEstablished = false;
        protected bool lLinkSecure = false;
        protected uint lMaxTransmitSize = 0;
        protected String lSerialNumber = "";
        protected String lPartID = "";
        protected String lHardwareVersion = "";
        protected String lSoftwareVersion = "";
        protected bool lUnitInitialized = false;
        protected DeviceLinkType lLinkType = DeviceLinkType.Unknown;
        protected List<uint> lAvailableLinkSpeeds = new List<uint>();
        protected int lLastUpdateCount = 0;
        protected int lLastUpdateTotal = 0;
        public CommBase CommPort
        {
            get
            {
                return lCommPort;
            }
            set
            {
                lCommPort = value;
            }
        }
        public HTError LastError
        {
            get
            {
                return lLastError;
            }
        }
        public uint LastLinkError
        {
            get
            {
                return lLastLinkError;
            }
        }
        /// <summary>
        /// Has Abort been signalled
        /// </summary>
        public bool LinkAbortSignalled
        {
            get
            {
                return lAbortFlag;
            }
        }
        public bool LinkEstablished
        {
            get
            {
                return lLinkEstablished;
            }
        }
        public DeviceLinkType LinkType
        {
            get
            {
                return lLinkType;
            }
        }
        public uint MaxTransmitSize
        {
            get
            {
                return lMaxTransmitSize;
            }
        }
        public String SerialNumber
        {
            get
            {
                return lSerialNumber;
            }
        }
        public String PartID
        {
            get
            {
                return lPartID;
            }
        }
        public String HardwareVersion
        {
            get
            {
                return lHardwareVersion;
            }
        }
        public String SoftwareVersion
        {
            get
            {
                return lSoftwareVersion;
            }
        }
        public bool UnitInitialized
        {
            get
            {
                return lUnitInitialized;
            }
        }
        /// <summary>
        /// Last progress event update count
        /// </summary>
        public int LastUpdateCount
        {
            get
            {
                return lLastUpdateCount;
            }
        }
        /// <summary>
        /// Max value for progress bar
        /// </summary>
        public int LastUpdateTotal
        {
            get
            {
                return lLastUpdateTotal;
            }
        }
        /// <summary>
        /// Added so that dealers can abort current operations
        /// </summary>
        public Thread CurrentOperationThread = null;

        public event DeviceLinkProgressCallback DeviceLinkReadProgressEvent;
        public event DeviceLinkProgressCallback DeviceLinkWriteProgressEvent;
        public event DeviceOpeningLinkProgressCallback DeviceOpeningLinkProgressEvent;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceLink()
        {
            lInitVariables();
        }
        /// <summary>
        /// Abort Link Operation
        /// </summary>
        public virtual void Abort()
        {
            lAbortFlag = true;
        }
        /// <summary>
        /// Reset flag for aborting link operation
        /// </summary>
        public virtual void AbortReset()
        {
            lLastError = HTError.HTERR_NONE;
            lAbortFlag = false;
        }
        /// <summary>
        /// Close Software Link with ECU
        /// </summary>
        /// <returns></returns>
        public virtual bool CloseLink()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Complete Read Operation
        /// </summary>
        /// <returns></returns>
        public virtual bool CompleteRead()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Complete Write Operation
        /// </summary>
        /// <returns></returns>
        public virtual bool CompleteWrite()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Returns the device name of the communications port used
        /// </summary>
        /// <returns></returns>
        public String GetCommDeviceName()
        {
            String lDevName = "";
            if (lCommPort != null)
            {
                lDevName = lCommPort.DeviceName;
            }
            return lDevName;
        }
        /// <summary>
        /// Read ID Information from ECU
        /// </summary>
        /// <returns></returns>
        public virtual bool GetIDData()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Retrieves last error code from device
        /// </summary>
        /// <returns></returns>
        public virtual uint GetLastLinkError()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return 0xFFFFFFFF;
        }
        /// <summary>
        /// Sets the link control status or configuration
        /// </summary>
        /// <returns></returns>
        public virtual bool LinkControl(LinkControlFunction function, object parameter)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Create Software Link with ECU
        /// </summary>
        /// <returns></returns>
        public virtual bool OpenLink()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Read Data from ECU
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="buffersize"></param>
        /// <returns></returns>
        public virtual bool Read(ref byte[] buffer, int buffersize)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Read Data from ECU
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="buffersize"></param>
        /// <returns></returns>
        public virtual bool Read(ref byte[] buffer, int buffersize, int offset)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Reset ECU if required
        /// </summary>
        /// <returns></returns>
        public virtual bool ResetDevice()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Reset ECU if required
        /// Uses RTS as ECU reset instead of DTR
        /// </summary>
        /// <returns></returns>
        public virtual bool ResetDevice(bool UseRTSForReset)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Set Read Location
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public virtual bool SetReadLocation(String location)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Set Read Location
        /// </summary>
        /// <param name="location"></param>
        /// <param name="encrypted"></param>
        /// <returns></returns>
        public virtual bool SetReadLocation(String location, bool encrypted)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Set Read Location
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public virtual bool SetReadLocation(uint location)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Set Write Location
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public virtual bool SetWriteLocation(String location)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Set Write Location
        /// </summary>
        /// <param name="location"></param>
        /// <param name="encrypted"></param>
        /// <returns></returns>
        public virtual bool SetWriteLocation(String location, bool encrypted)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Set Write Location
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public virtual bool SetWriteLocation(uint location)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Write Data to ECU
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="buffersize"></param>
        /// <returns></returns>
        public virtual bool Write(ref byte[] buffer, int buffersize)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }
        /// <summary>
        /// Write Data to ECU
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="buffersize"></param>
        /// <returns></returns>
        public virtual bool Write(ref byte[] buffer, int buffersize, int offset)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        /// <summary>
        /// Initializes variables to starting point
        /// </summary>
        protected virtual void lInitVariables()
        {
            lAbortFlag = false;
            lCommPort = null;
            lLastError = HTError.HTERR_NONE;
            lLinkEstablished = false;
            lLinkSecure = false;
            lSerialNumber = "";
            lPartID = "";
            lHardwareVersion = "";
            lSoftwareVersion = "";
            lUnitInitialized = false;
        }
        /// <summary>
        /// Raises the DeviceLinkReadProgressEvent event
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="current"></param>
        /// <param name="total"></param>
        protected virtual void RaiseDeviceLinkReadProgressEvent(String filename, int current, int total)
        {
            lLastUpdateCount = current;
            lLastUpdateTotal = total;
            if (DeviceLinkReadProgressEvent != null)
            {
                DeviceLinkReadProgressEvent(this, new DeviceLinkProgressArgs(GetCommDeviceName(), filename, current, total));
            }
        }
        /// <summary>
        /// Raises the DeviceLinkWriteProgressEvent event
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="current"></param>
        /// <param name="total"></param>
        protected virtual void RaiseDeviceLinkWriteProgressEvent(String filename, int current, int total)
        {
            lLastUpdateCount = current;
            lLastUpdateTotal = total;
            if (DeviceLinkWriteProgressEvent != null)
            {
                DeviceLinkWriteProgressEvent(this, new DeviceLinkProgressArgs(GetCommDeviceName(), filename, current, total));
            }
        }
        /// <summary>
        /// Raises the DeviceOpeningLinkProgressEvent event
        /// </summary>
        protected virtual void RaiseDeviceOpeningLinkProgressEvent()
        {
            if (DeviceOpeningLinkProgressEvent != null)
            {
                DeviceOpeningLinkProgressEvent(this);
            }
        }
    }
}
