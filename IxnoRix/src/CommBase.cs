/*
 * Base for a byte-stream port used by the device links. It keeps shared state (abort and
 * connection flags, last error, speed, speed mask, device name, timeouts) and exposes it
 * read-only. Every I/O operation here only records HTERR_UNDEF_FUNCT and returns false, so a
 * derived port overrides the operations it supports. Callers read LastError after a false return.
 * Abort only raises a flag, and AbortReset lowers it again.
 */
using System.Collections.Generic;

namespace IxnoRix
{
    public class CommBase
    {
        public enum PurgeType : uint
        {
            /// <summary>
            /// Bit flags; All is Recieve | Transmit.
            /// </summary>
            Recieve = 0x01,
            Transmit = 0x02,
            All = 0x03
        }

        /// <summary>
        /// IsSpeedAvailable scans this list for an exact match. It starts empty, so every speed
        /// reads as unavailable until entries are added.
        /// </summary>
        public List<uint> AvailablePortSpeeds = new List<uint>();

        public enum RS232HardwareLines : uint
        {
            None = 0,
            DTR = 0x01,
            RTS = 0x02,
            /// <summary>
            /// Mask covers both lines, DTR | RTS.
            /// </summary>
            Mask = 0x03
        }

        protected bool lAbortFlag;
        protected bool lConnected;

        protected string lDeviceName;
        protected HTError lLastError;
        protected uint lPortSpeed;
        protected uint lPortSpeedMask;
        /// <summary>
        /// Not reset by lInitVariables; only these initializers set them in this class.
        /// </summary>
        protected uint mRxTimeout = 0;
        protected uint mTxTimeout = 0;

        public CommBase()
        {
            lInitVariables();
        }

        public uint RxTimeOut
        {
            get
            {
                return mRxTimeout;
            }
        }

        public uint TxTimeOut
        {
            get
            {
                return mTxTimeout;
            }
        }

        public string DeviceName
        {
            get
            {
                return lDeviceName;
            }
        }

        public HTError LastError
        {
            get
            {
                return lLastError;
            }
        }

        public uint PortSpeed
        {
            get
            {
                return lPortSpeed;
            }
        }

        public uint PortSpeedMask
        {
            get
            {
                return lPortSpeedMask;
            }
        }

        public bool Connected
        {
            get
            {
                return lConnected;
            }
        }

        public virtual void Abort()
        {
            lAbortFlag = true;
        }

        public virtual void AbortReset()
        {
            // A disconnect error survives the reset so callers can still see the device is gone;
            // any other error returns to HTERR_NONE.
            if (lLastError != HTError.HTERR_DRVR_DEV_DISCONNECT) lLastError = HTError.HTERR_NONE;
            lAbortFlag = false;
        }

        public virtual bool ClearBuffers()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool ClosePort()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool GetDeviceStatus(ref uint rxcnt, ref uint txcnt)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public bool IsSpeedAvailable(uint speedval)
        {
            bool result = false;

            foreach(uint speed in AvailablePortSpeeds)
            {
                if (speed == speedval)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        public virtual bool OpenPort()
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool OpenPort(string devicename)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual unsafe bool OpenPort(void* handle)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool RecvBuffer(ref byte[] buffer, uint offset, uint buffsize)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool SendBuffer(ref byte[] buffer, uint offset, uint buffsize)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool SetHardwareLines(RS232HardwareLines linemask)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool SetPortSpeed(uint portspeed)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool SetRxTimeOut(uint Timeout)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool SetTxTimeOut(uint Timeout)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool SetTimeOuts(uint rxTimeout, uint txTimeOut)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        public virtual bool WaitForData(uint waittime)
        {
            lLastError = HTError.HTERR_UNDEF_FUNCT;
            return false;
        }

        /// <summary>
        /// Called from the constructor, so a derived override runs before the derived constructor's
        /// own body. Sets 9600 as the default speed and marks the port not connected.
        /// </summary>
        protected virtual void lInitVariables()
        {
            lAbortFlag = false;
            lPortSpeed = 9600;
            lPortSpeedMask = 0;
            lLastError = HTError.HTERR_NONE;
            lDeviceName = "";
            lConnected = false;
        }
    }
}
