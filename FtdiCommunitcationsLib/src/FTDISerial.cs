/*
 * Adapts the IxnoRix CommBase serial-port contract to one FTDI device through a SharpFTD2XX
 * wrapper that OpenPort creates and configures and that lClosePort closes and drops. Each
 * operation returns a bool and records its detail in lLastError. Driver failures pass through
 * lDriverError, which maps a lost device or an I/O error to HTERR_DRVR_DEV_DISCONNECT. Apart from
 * opening and closing, each method first checks that the wrapper exists and otherwise reports
 * HTERR_DRVR, so OpenPort must succeed before any transfer. Receiving and waiting poll the driver
 * with short sleeps, stop on the shared lAbortFlag and time themselves with Environment.TickCount.
 */
using System;
using FTD2XX_Net;
using IxnoRix;

namespace FtdiCommunitcationsLib
{
    /// <summary>
    /// IxnoRix serial port (CommBase) over an FTDI device, opened by its FTDI serial number
    /// through SharpFTD2XX; the FTDI sibling of IxnoRix.WinComPort.
    /// </summary>
    public class FTDISerial : CommBase
    {
        /// <summary>
        /// Non-null only between a successful OpenDevice in OpenPort and the next lClosePort. A
        /// null value is the "not open" signal that the public methods test before touching the
        /// driver.
        /// </summary>
        private SharpFTD2XX mFtdiPort;

        /// <summary>
        /// lInitVariables sets the 9600 default speed and the one-entry speed list, so a new
        /// instance reports sensible values before any port is opened.
        /// </summary>
        public FTDISerial()
        {
            lInitVariables();
        }

        public override bool ClearBuffers()
        {
            // With no open wrapper there is nothing to purge, so this reports a driver error
            // instead of throwing.
            if (this.mFtdiPort == null)
            {
                lLastError = HTError.HTERR_DRVR;
                return false;
            }
            else
            {
                bool success = true;

                //Clear the buffers
                try
                {
                    // A false return is passed to lDriverError, so an unplugged device is reported
                    // as a disconnect rather than as a plain driver error.
                    if (this.mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_ALL))
                    {
                        lLastError = HTError.HTERR_NONE;
                    }
                    else
                    {
                        lLastError = lDriverError(HTError.HTERR_DRVR);
                        success = false;
                    }
                }
                catch
                {
                    lLastError = HTError.HTERR_COMM;
                    success = false;
                }

                return success;
            }
        }

        public override bool ClosePort()
        {
            // lClosePort ignores close errors and also resets the base variables, so this reports
            // success even if the driver's close threw.
            this.lClosePort();

            lLastError = HTError.HTERR_NONE;

            return true;
        }

        public override bool GetDeviceStatus(ref uint rxcnt, ref uint txcnt)
        {
            bool success = true;

            // Checked first so that lDriverError, which reads the wrapper's last status, is never
            // reached with a null wrapper.
            if (this.mFtdiPort == null)
            {
                this.lLastError = HTError.HTERR_DRVR;
                success = false;
            }
            else if (base.lAbortFlag)
            {
                // A pending abort is reported before the driver is queried, so an aborted session
                // gets no fresh counts.
                this.lLastError = HTError.HTERR_ABORT;
                success = false;
            }
            else
            {
                try
                {
                    // GetQueueStatus writes the number of bytes waiting in the receive queue into
                    // rxcnt; its return value is cast to FtStatus and only FT_OK counts as
                    // success.
                    if ((SharpFTD2XX.FtStatus)this.mFtdiPort.GetQueueStatus(ref rxcnt) == SharpFTD2XX.FtStatus.FT_OK)
                    {
                        // the driver wrapper reports no transmit count, writes complete in the call
                        txcnt = 0;

                        this.lLastError = HTError.HTERR_NONE;
                    }
                    else
                    {
                        this.lLastError = lDriverError(HTError.HTERR_COMM);
                        success = false;
                    }
                }
                catch
                {
                    this.lLastError = HTError.HTERR_COMM;
                    success = false;
                }
            }

            return success;
        }

        public override bool OpenPort()
        {
            // The argument is evaluated before OpenPort(string) runs lClosePort, so any reset of
            // base state there cannot change the name that is reopened.
            return this.OpenPort(base.lDeviceName);
        }

        /// <summary>
        /// Opens the FTDI device with this FTDI serial number at 9600 8N1, no flow control.
        /// </summary>
        public override bool OpenPort(string devicename)
        {
            bool success = false;

            //Close a port left open and initialize
            this.lClosePort();

            // Make Sure We Have A Valid Serial Number
            if (devicename != null && devicename.Length > 0)
            {
                try
                {
                    // A fresh wrapper is built for each open, for the FT232R device type and with
                    // device-count polling turned off.
                    SharpFTD2XX ftdiPort = new SharpFTD2XX(false, SharpFTD2XX.FT_Device.FT_DEVICE_232R);
                    ftdiPort.PollForDeviceCount = false;

                    //Attempt To Open Port
                    if (ftdiPort.OpenDevice(devicename))
                    {
                        // The wrapper is stored only after OpenDevice succeeds, so a failed open
                        // leaves mFtdiPort null and later calls keep reporting HTERR_DRVR.
                        this.mFtdiPort = ftdiPort;

                        // Timeouts in milliseconds; mRxTimeout also serves as the overall deadline
                        // that RecvBuffer measures with Environment.TickCount.
                        this.mRxTimeout = 10000;
                        this.mTxTimeout = 500;

                        this.mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
                        this.mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0x00, 0x00);
                        this.mFtdiPort.SetTimeOuts(this.mRxTimeout, this.mTxTimeout);
                        // lPortSpeed was just reset to 9600 by lInitVariables inside lClosePort,
                        // so each open starts at 9600 whatever speed was set before.
                        this.mFtdiPort.SetBaudRate(lPortSpeed);
                        this.mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_ALL);

                        this.lDeviceName = devicename;
                        this.lConnected = true;

                        //FYI - All Of Our Ports Support 9600 Speed
                        base.AvailablePortSpeeds.Clear();
                        // The list was cleared just above, dropping the single 9600 entry from
                        // lInitVariables; nine rates from 9600 to 921600 are now offered.
                        base.AvailablePortSpeeds.Add(9600);
                        base.AvailablePortSpeeds.Add(14400);
                        base.AvailablePortSpeeds.Add(19200);
                        base.AvailablePortSpeeds.Add(38400);
                        base.AvailablePortSpeeds.Add(57600);
                        base.AvailablePortSpeeds.Add(115200);
                        base.AvailablePortSpeeds.Add(230400);
                        base.AvailablePortSpeeds.Add(460800);
                        base.AvailablePortSpeeds.Add(921600);

                        this.lLastError = HTError.HTERR_NONE;
                        success = true;
                    }
                    else
                    {
                        lLastError = HTError.HTERR_COMM_OPEN;
                    }
                }
                catch
                {
                    // Closes and resets state if the exception came after the wrapper was stored,
                    // so no half-configured port stays in mFtdiPort.
                    this.lClosePort();
                    lLastError = HTError.HTERR_COMM;
                }
            }
            else
            {
                //Unknow Or Empty Device Name
                this.lLastError = HTError.HTERR_DRVR_DEV_UNK;
                // Reached for a null or empty serial number; no driver call is made.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Receives exactly buffsize bytes into buffer at offset; fails when they do not all
        /// arrive within the receive timeout.
        /// </summary>
        public override bool RecvBuffer(ref byte[] buffer, uint offset, uint buffsize)
        {
            // Stays false unless every requested byte arrives, even when some were copied into
            // buffer before a timeout or abort.
            bool success = false;

            if (this.mFtdiPort == null)
            {
                this.lLastError = HTError.HTERR_DRVR;
            }
            else if ((buffer == null) || ((uint)buffer.Length < offset + buffsize))
            {
                // The slice must fit the buffer: with Length 10 and offset 4, a buffsize of 6
                // passes and a buffsize of 7 fails.
                this.lLastError = HTError.HTERR_PARAM;
            }
            else
            {
                try
                {
                    uint received = 0;
                    // Kept as uint so the elapsed-time subtraction wraps correctly when TickCount
                    // rolls over: start 0xFFFFFF00 and now 0x00000064 give 0x164, that is 356 ms.
                    uint starttime = (uint)(Environment.TickCount);

                    this.lLastError = HTError.HTERR_NONE;
                    // Loops until all bytes are in or lLastError leaves HTERR_NONE. The deadline
                    // counts from the first read and is not restarted by partial progress, so 3
                    // bytes and then 5 bytes of an 8-byte request must both arrive within
                    // mRxTimeout.
                    while ((received < buffsize) && (this.lLastError == HTError.HTERR_NONE))
                    {
                        // Each pass requests only the bytes still missing, so a read can never
                        // write past offset + buffsize.
                        byte[] rxBuffer = new byte[buffsize - received];
                        uint count = this.mFtdiPort.Read(ref rxBuffer, (uint)rxBuffer.Length);

                        if (count > 0)
                        {
                            Array.Copy(rxBuffer, 0, buffer, offset + received, count);
                            received += count;
                        }
                        else if (this.mFtdiPort.LastFtStatusMessage != SharpFTD2XX.FtStatus.FT_OK)
                        {
                            // A driver error is checked before abort and timeout, so a lost device
                            // is reported in preference to either.
                            this.lLastError = lDriverError(HTError.HTERR_COMM_RS232_RECV);
                        }
                        else if (lAbortFlag)
                        {
                            this.lLastError = HTError.HTERR_ABORT;
                        }
                        else if (((uint)(Environment.TickCount) - starttime) >= this.mRxTimeout)
                        {
                            // The timeout is tested only on passes that read nothing, so a steady
                            // trickle of data keeps the loop going.
                            this.lLastError = HTError.HTERR_COMM_RS232_RECV;
                        }
                        else
                        {
                            // Yields for 1 ms between empty reads instead of spinning on the
                            // driver.
                            System.Threading.Thread.Sleep(1);
                        }
                    }

                    // Exact count required; a timeout, abort or driver error leaves received short
                    // and the result false.
                    success = (received == buffsize);
                }
                catch
                {
                    this.lLastError = HTError.HTERR_COMM;
                    success = false;
                }
            }

            return success;
        }

        public override bool SendBuffer(ref byte[] buffer, uint offset, uint buffsize)
        {
            bool success = false;

            if (this.mFtdiPort == null)
            {
                this.lLastError = HTError.HTERR_DRVR;
            }
            else if ((buffer == null) || ((uint)buffer.Length < offset + buffsize))
            {
                this.lLastError = HTError.HTERR_PARAM;
            }
            else
            {
                try
                {
                    // The slice is copied to a new array because the wrapper's Write is given only
                    // an array, with no offset or count.
                    byte[] txBuffer = new byte[buffsize];
                    Array.Copy(buffer, offset, txBuffer, 0, buffsize);

                    // A short write is treated as failure; the remaining bytes are not resent.
                    if (this.mFtdiPort.Write(ref txBuffer) == buffsize)
                    {
                        this.lLastError = HTError.HTERR_NONE;
                        success = true;
                    }
                    else
                    {
                        this.lLastError = lDriverError(HTError.HTERR_COMM_RS232_SEND);
                        success = false;
                    }
                }
                catch
                {
                    this.lLastError = HTError.HTERR_COMM;
                    success = false;
                }
            }

            return success;
        }

        public override bool SetHardwareLines(RS232HardwareLines linemask)
        {
            bool success = false;

            if (this.mFtdiPort == null)
            {
                this.lLastError = HTError.HTERR_DRVR;
            }
            else
            {
                //Set Line Masks
                bool dtrenable = false;
                bool rtsenable = false;
                // Each bit of linemask is tested alone, so any combination of DTR and RTS may be
                // requested.
                if ((int)(linemask & RS232HardwareLines.DTR) == (int)RS232HardwareLines.DTR)
                    dtrenable = true;
                if ((int)(linemask & RS232HardwareLines.RTS) == (int)RS232HardwareLines.RTS)
                    rtsenable = true;

                try
                {
                    //Sets up the pin states
                    bool dtrOk = dtrenable ? this.mFtdiPort.SetDtr() : this.mFtdiPort.ClearDtr();
                    // Both lines are always driven, DTR first: a bit missing from linemask clears
                    // that line, so passing only RTS drops DTR. The RTS call runs even when the
                    // DTR call failed.
                    bool rtsOk = rtsenable ? this.mFtdiPort.SetRts() : this.mFtdiPort.ClearRts();

                    if (dtrOk && rtsOk)
                    {
                        this.lLastError = HTError.HTERR_NONE;
                        success = true;
                    }
                    else
                    {
                        this.lLastError = lDriverError(HTError.HTERR_COMM);
                        success = false;
                    }
                }
                catch
                {
                    this.lLastError = HTError.HTERR_COMM;
                    success = false;
                }
            }

            return success;
        }

        public override bool SetPortSpeed(uint portspeed)
        {
            bool success = false;

            if (this.mFtdiPort == null)
            {
                this.lLastError = HTError.HTERR_DRVR;
            }
            else
            {
                try
                {
                    // lPortSpeed changes only when the driver accepts the rate, so the stored
                    // speed keeps matching the device.
                    if (this.mFtdiPort.SetBaudRate(portspeed))
                    {
                        this.lLastError = HTError.HTERR_NONE;
                        this.lPortSpeed = portspeed;
                        success = true;
                    }
                    else if (this.mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_INVALID_BAUD_RATE)
                    {
                        // An unsupported rate gets its own error code instead of the generic
                        // communication error.
                        this.lLastError = HTError.HTERR_COMM_RS232_SPEED;
                        success = false;
                    }
                    else
                    {
                        this.lLastError = lDriverError(HTError.HTERR_COMM);
                        success = false;
                    }
                }
                catch
                {
                    this.lLastError = HTError.HTERR_COMM;
                    success = false;
                }
            }

            return success;
        }

        public override bool WaitForData(uint waittime)
        {
            bool success = false;

            if (this.mFtdiPort == null)
            {
                this.lLastError = HTError.HTERR_DRVR;
            }
            else
            {
                // Starting at HTERR_TIMEOUT lets the loop run until data, a driver error or an
                // abort changes it; with a waittime of 0 the loop never runs and the call returns
                // false with HTERR_TIMEOUT.
                this.lLastError = HTError.HTERR_TIMEOUT;
                try
                {
                    uint starttime;
                    uint rxcnt = 0;
                    while ((waittime > 0) && (this.lLastError == HTError.HTERR_TIMEOUT) && !lAbortFlag)
                    {
                        // Time is measured per pass, including the 10 ms sleep, and only empty
                        // passes subtract from waittime. With waittime 25 and passes of 15 ms, the
                        // first leaves 10 and the second leaves 0, ending with HTERR_TIMEOUT.
                        starttime = (uint)(Environment.TickCount);

                        //Check For Recv Data
                        if ((SharpFTD2XX.FtStatus)this.mFtdiPort.GetQueueStatus(ref rxcnt) != SharpFTD2XX.FtStatus.FT_OK)
                        {
                            this.lLastError = lDriverError(HTError.HTERR_COMM);
                        }
                        else if (rxcnt > 0)
                        {
                            this.lLastError = HTError.HTERR_NONE;
                            success = true;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(10);

                            //Calculate New WaitTime
                            starttime = (uint)(Environment.TickCount) - starttime;
                            if (waittime > starttime)
                                waittime = waittime - starttime;
                            else
                                waittime = 0;
                        }
                    }

                    // An abort seen after the loop replaces whatever error the loop left behind.
                    if (lAbortFlag)
                    {
                        lLastError = HTError.HTERR_ABORT;
                    }

                }
                catch
                {
                    this.lLastError = HTError.HTERR_COMM;
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Runs from the constructor and from each lClosePort, so every close brings speed and
        /// speed list back to the 9600 defaults until the next successful OpenPort. Nulling
        /// mFtdiPort here does not close the device; lClosePort closes it first.
        /// </summary>
        protected override void lInitVariables()
        {
            base.lInitVariables();

            this.lPortSpeed = 9600;
            this.lPortSpeedMask = 0x1FFFFF;

            //FYI - 9600 Supported By All Serial Ports
            base.AvailablePortSpeeds.Add(9600);

            this.mFtdiPort = null;
        }

        /// <summary>
        /// The reference is dropped even when CloseDevice throws, so a failed close still leaves
        /// the object in the not-open state.
        /// </summary>
        private void lClosePort()
        {
            if (this.mFtdiPort != null)
            {
                //Close The Port
                try
                {
                    this.mFtdiPort.CloseDevice();
                }
                catch
                {
                }
                this.mFtdiPort = null;
            }

            // Cleared before lInitVariables, so a connected flag is never left set after a close.
            this.lConnected = false;
            this.lInitVariables();
        }

        // An unplugged device shows as a lost device or an I/O error of the driver.
        private HTError lDriverError(HTError otherError)
        {
            // Reads the status of the last driver call. Every caller reaches this only after its
            // own null check and right after the failing call, so the status belongs to that
            // failure.
            if (this.mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_DEVICE_NOT_FOUND ||
                this.mFtdiPort.LastFtStatusMessage == SharpFTD2XX.FtStatus.FT_IO_ERROR)
            {
                return HTError.HTERR_DRVR_DEV_DISCONNECT;
            }
            return otherError;
        }
    }
}
