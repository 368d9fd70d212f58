/*
 * Connects to an FTDI X-series USB serial device through the SharpFTD2XX wrapper and passes its
 * incoming bytes to subscribers. An open method configures the port and sets mConnected, and
 * SetStreamingMode turns that flag into a running or stopped 50 ms timer. Each timer tick drains
 * the receive queue and raises DataRead. ConnectionChanged fires after each open attempt and after
 * StopStreaming, carrying the new flag. GetDeviceLists and both open methods assign a fresh
 * wrapper to mFtdiPort, and the timer polls whichever instance that field holds at each tick.
 */
using System;
using FTD2XX_Net;

namespace FtdiCommunitcationsLib
{
    public class NitrousExpress_TerminalFtdiComm
    {
        /// <summary>
        /// The timer starts stopped because the constructor runs SetStreamingMode while mConnected
        /// is false. No SynchronizingObject is set, so Elapsed, and with it DataRead, runs on a
        /// thread-pool thread.
        /// </summary>
        System.Timers.Timer mRxDataTmr = new System.Timers.Timer(50);
        SharpFTD2XX mFtdiPort = new SharpFTD2XX();
        /// <summary>
        /// Read by IsStreaming, reported in ConnectionChanged, and used by SetStreamingMode to
        /// decide whether polling runs.
        /// </summary>
        bool mConnected = false;

        public event NitrousExpressDataReadEventHandler DataRead;
        public event NitrousExpressDeviceConnectionChangedEventHandler ConnectionChanged;

        public bool IsStreaming {
            get 
            {
                return mConnected;
            }
        }

        public NitrousExpress_TerminalFtdiComm()
        {
            mRxDataTmr.Elapsed += new System.Timers.ElapsedEventHandler(MRxDataTmr_Elapsed);
            SetStreamingMode();
        }

        /// <summary>
        /// Returns one slot per enumerated X-series device. Each device is opened briefly at 19200
        /// baud to query its COM port number and is then closed. A device that fails to open leaves
        /// its slot null, so callers must skip nulls.
        /// </summary>
        public Devices[] GetDeviceLists()
        {
            try
            {
                mFtdiPort = new SharpFTD2XX();

                mConnected = false;

                mFtdiPort.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_X_SERIES);

                // Sized from the enumeration, so each slot index matches its ConnectedDevices
                // index.
                Devices[] mDeviceList = new Devices[mFtdiPort.ConnectedDevices.Length];

                for (int i = 0; i < mFtdiPort.ConnectedDevices.Length; i++)
                {
                    if (mFtdiPort.OpenDevice(mFtdiPort.ConnectedDevices[i].DeviceSerialNumber))
                    {
                        mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
                        mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0x00, 0x00);
                        mFtdiPort.SetTimeOuts(100, 500);
                        mFtdiPort.SetBaudRate(19200);
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_TX | SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        mFtdiPort.ClearRts();
                        mFtdiPort.ClearDtr();
                        int mComPortNumber = 0;
                        mFtdiPort.GetComPortNumber(ref mComPortNumber);
                        Devices mWorkingDevice = new Devices();
                        // Builds names such as Com7 from the number; if the query leaves it
                        // unchanged, the entry reads Com0.
                        mWorkingDevice.Commport = "Com" + mComPortNumber.ToString();
                        mWorkingDevice.SerialNumber = mFtdiPort.ConnectedDevices[i].DeviceSerialNumber;
                        mWorkingDevice.ComNumber = mComPortNumber;
                        mDeviceList[i] = mWorkingDevice;

                        mFtdiPort.CloseDevice();
                    }
                }

                return mDeviceList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Opens the first enumerated device that accepts OpenDevice, with 8N1 framing, no flow
        /// control, 57600 baud and 500 ms timeouts, then stops searching. Polling starts only on
        /// success, but ConnectionChanged is raised either way, so a failed attempt reaches
        /// listeners as false.
        /// </summary>
        public bool OpenForStreaming()
        {
            try
            {
                mFtdiPort = new SharpFTD2XX();

                mConnected = false;

                mFtdiPort.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_X_SERIES);

                for (int i = 0; i < mFtdiPort.ConnectedDevices.Length; i++)
                {
                    if (mFtdiPort.OpenDevice(mFtdiPort.ConnectedDevices[i].DeviceSerialNumber))
                    {
                        mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
                        mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0x00, 0x00);
                        mFtdiPort.SetTimeOuts(500, 500);
                        mFtdiPort.SetBaudRate(57600);
                        // Discards bytes queued before configuration, so the first tick does not
                        // deliver stale data.
                        mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_TX | SharpFTD2XX.FtPurge.FT_PURGE_RX);
                        mFtdiPort.ClearRts();
                        mFtdiPort.ClearDtr();
                        mConnected = true;
                        break;
                    }
                }

                if (mConnected)
                {
                    SetStreamingMode();
                }

                if (ConnectionChanged != null)
                {
                    ConnectionChanged(new NxConnectionChangedEventArgs(mConnected));
                }

                return mConnected;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Opens one device by a serial number such as those from GetDeviceLists, using a 100 ms
        /// read timeout. Unlike the other overload, it calls SetStreamingMode whether or not the
        /// open succeeded, which stops the timer on failure.
        /// </summary>
        public bool OpenForStreaming(string FtdiSerialNumber)
        {
            try
            {
                mFtdiPort = new SharpFTD2XX();

                mConnected = false;

                if (mFtdiPort.OpenDevice(FtdiSerialNumber))
                {
                    mFtdiPort.SetDataCharacteristics(SharpFTD2XX.FtWordLengths.FT_BITS_8, SharpFTD2XX.FtStopBits.FT_STOP_BITS_1, SharpFTD2XX.FtParity.FT_PARITY_NONE);
                    mFtdiPort.SetFlowControl(SharpFTD2XX.FtFlowControl.FT_FLOW_NONE, 0x00, 0x00);
                    mFtdiPort.SetTimeOuts(100, 500);
                    mFtdiPort.SetBaudRate(57600);
                    mFtdiPort.PurgeBuffers(SharpFTD2XX.FtPurge.FT_PURGE_TX | SharpFTD2XX.FtPurge.FT_PURGE_RX);
                    mFtdiPort.ClearRts();
                    mFtdiPort.ClearDtr();
                    mConnected = true;
                }

                SetStreamingMode();

                if (ConnectionChanged != null)
                {
                    ConnectionChanged(new NxConnectionChangedEventArgs(mConnected));
                }

                return mConnected;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Clears the flag and stops the timer before closing the port, so polling ends before the
        /// device closes. The field is then nulled, which the tick handler's null check covers.
        /// After this, another open is needed before calling it again, since CloseDevice would be
        /// reached on a null field.
        /// </summary>
        public void StopStreaming()
        {
            try
            {
                mConnected = false;
                SetStreamingMode();
                mFtdiPort.CloseDevice();
                mFtdiPort = null;

                if (ConnectionChanged != null)
                {
                    ConnectionChanged(new NxConnectionChangedEventArgs(mConnected));
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Treats any exception from LoadDeviceList as missing drivers. It uses its own wrapper, so
        /// the streaming port is left as it is.
        /// </summary>
        public bool CheckForUsbDrivers()
        {
            bool mUsbDriversFound = false;
            SharpFTD2XX mFtdiDevice = new SharpFTD2XX();
            try
            {
                //try to list devices and if no exceptions trown then they are present
                mFtdiDevice.LoadDeviceList();
                mUsbDriversFound = true;
            }
            catch (Exception)
            {
                mUsbDriversFound = false;
            }

            return mUsbDriversFound;
        }

        /// <summary>
        /// Reads everything queued, maps each byte one-to-one to a char and records where the last
        /// 0x0C end-of-message byte sits. When one is found, only the text after it is delivered,
        /// and the flag is passed to DataRead.
        /// </summary>
        private void MRxDataTmr_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            UInt32 numRxBytes = 0;
            bool ReadingDeclined = false;
            int RcEOM_CommandPos = 0;
            try
            {
                if (mFtdiPort != null && mFtdiPort.DeviceIsOpen)
                {
                    if ((SharpFTD2XX.FtStatus)mFtdiPort.GetQueueStatus(ref numRxBytes) == SharpFTD2XX.FtStatus.FT_OK)
                    {
                        // Sized from the queue count so that one Read drains what was waiting. A
                        // zero count skips the read and raises no event.
                        byte[] RxData = new byte[numRxBytes];

                        if (numRxBytes > 0 && mFtdiPort.Read(ref RxData, (UInt32)RxData.Length) > 0)
                        {
                            string RecvData = "";
                            for (int i = 0; i < RxData.Length; i++)
                            {
                                if (RxData[i] == 0x0C)//EOM
                                {
                                    // Overwritten on every match, so it ends at the last 0x0C in
                                    // the chunk.
                                    RcEOM_CommandPos = i;
                                    ReadingDeclined = true;
                                }
                                RecvData += ((char)RxData[i]).ToString();
                            }

                            //if an EOM is detected only the data after the last EOM is passed on
                            if(ReadingDeclined) 
                            {
                                // Example: bytes A B 0x0C C D give position 2, fall to the last
                                // branch and deliver "CD". A lone 0x0C, or one that ends the
                                // chunk, delivers an empty string, yet DataRead still fires with
                                // the flag set.
                                if(numRxBytes == 1)
                                {
                                    RecvData = "";
                                }
                                else if( numRxBytes > 1 && RcEOM_CommandPos == numRxBytes-1)
                                {
                                    RecvData = "";
                                } 
                                else if (numRxBytes > 1 && RcEOM_CommandPos < numRxBytes -1)
                                {
                                    RecvData = RecvData.Substring(RcEOM_CommandPos + 1);
                                }
                            }
                            // The event carries the delivered length after trimming, not the
                            // number of bytes read: 2 in the example above, not 5.
                            numRxBytes = (UInt32)RecvData.Length;

                            if (DataRead != null)
                            {
                                DataRead(new NxDataReadEventArgs(numRxBytes,RecvData,ReadingDeclined));
                            }

                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps mConnected onto the timer: true starts polling and false stops it. Callers set the
        /// flag before calling this.
        /// </summary>
        private void SetStreamingMode()
        {
            try
            {
                if (mConnected)
                {
                    mRxDataTmr.Enabled = true;
                    mRxDataTmr.Start();
                }
                else
                {
                    mRxDataTmr.Enabled = false;
                    mRxDataTmr.Stop();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
