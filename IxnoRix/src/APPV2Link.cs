using System;

namespace IxnoRix
{
    public class APPV2Link : DeviceLink
    {
        public enum ControlParams : uint
        {
            LastError = 0,
            LinkSpeedsAvailable = 1,
            LinkSpeedSet = 2,
            PassthroughMode = 3
        }

        public enum LinkError : byte
        {
            None = 0,
            InvalidMessageType = 1,
            InvalidMessageParameter = 2,
            InternalFailure = 3,
            PacketFailure = 4,
            InvalidErrorValue = 255
        }

        public enum LinkTimeouts : uint
        {
            VeryVeryShort = 150,
            VeryShort = 500,
            Short = 1000,
            SemiShort = 2500,
            Standard = 10000,
            Medium = 25000,
            StartLink = 45000,
            Long = 60000,
            Initialization = 180000,
            VeryVeryLong = 600000
        }

        public enum MessageType : uint
        {
            Ping = 0,
            LinkStart = 1,
            SeedRequest = 2,
            KeyReply = 3,
            ResetAPP = 4,
            DebugBroadcast = 0x0F,
            SetConfigOffset = 0x10,
            ReadConfig = 0x11,
            WriteConfig = 0x12,
            ClearConfig = 0x13,
            WriteSerialNo = 0x14,
            SetAppExeOffset = 0x20,
            ReadAppExe = 0x21,
            WriteAppExe = 0x22,
            ClearAppExe = 0x23,
            GetAPPStatus = 0x24,
            DACOutputControl = 0x25,
            ConfigParameters = 0x26,
            CtrlrSetState = 0x30,
            CtrlrBroadcastSwitchState = 0x31,
            CtrlrBroadcastDialLevel = 0x32,
            CtrlrGetState = 0x33,
            MessageTypeMask = 0x7F,
            ErrorMask = 0x80
        }

        public enum SyncBytes : byte
        {
            SynL = 0xA0,
            SynH = 0xC9,
            SynLMask = 0xF0,
            SequenceMask = 0x0F
        }

        public event APPTestStatusCallback APPTestStatusEvent;

        public APPV2ConfigParameters ConfigParameters
        {
            get
            {
                return lConfigParameters;
            }
        }

        public uint ConfigMapOffset
        {
            get
            {
                return lConfigMapOffset;
            }
        }

        public bool TestStatusUpdates
        {
            get
            {
                return lTestStatusUpdates;
            }

            set
            {
                lTestStatusUpdates = value;
            }
        }

        private uint lSequenceCounter = 0;
        private byte[] lRxHeader = new byte[4];
        private byte[] lRxDataBuffer = new byte[192];
        private bool lTestStatusUpdates = false;
        private bool lConnected = false;
        private MessageType lTxMsgType;
        private uint lConfigMemSize = 0x800;
        private uint lConfigMapOffset = 0x80;
        private APPV2ConfigParameters lConfigParameters = null;

        public APPV2Link()
        {
            lInitVariables();
        }

        public APPV2Link(CommBase commport)
        {
            lInitVariables();
            lCommPort = commport;
        }

        ~APPV2Link()
        {
            if (CommPort != null)
            {
                CommPort.ClosePort();
                CommPort = null;
            }
        }

        public override bool CloseLink()
        {
            bool success = false;
            if ((CommPort != null) && CommPort.Connected && lLinkEstablished) success = true;
            lInitVariables();
            return success;
        }

        public void CloseLinkQuiet()
        {
            lInitVariables();
        }

        public byte[] GetStatus()
        {
            byte[] sample = null;
            bool success = false;

            if (lCommPort == null) lLastError = HTError.HTERR_COMM_NOTBOUND;
            else if (!lLinkEstablished) lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
            else
            {
                lTxMsgType = MessageType.GetAPPStatus;
                if (lTransmitAckdMessage((uint)LinkTimeouts.Short, null, 0, null, 0, 0))
                {
                    sample = new byte[lRxHeader[2]];
                    Array.Copy(lRxDataBuffer, 0, sample, 0, lRxHeader[2]);
                    success = true;
                }
            }

            if (!success) sample = null;
            return sample;
        }

        public override bool OpenLink()
        {
            return OpenLink(false);
        }

        public bool OpenLink(bool bootloader)
        {
            bool success = false;

            if (lCommPort == null) lLastError = HTError.HTERR_LINK_PCL_UNINIT;
            else if (!lCommPort.Connected && !lCommPort.OpenPort()) lLastError = HTError.HTERR_COMM_NOTBOUND;
            else if (!lCommPort.SetPortSpeed(125000)) lLastError = HTError.HTERR_INTERNAL;
            else
            {
                uint starttime = (uint)Environment.TickCount;
                uint currtime = starttime;
                uint timeout = (uint)LinkTimeouts.StartLink;

                do
                {
                    lTxMsgType = MessageType.LinkStart;
                    if (lTransmitAckdMessage((uint)LinkTimeouts.VeryShort, null, 0, null, 0, 0)) lConnected = true;
                }
                while (!lAbortFlag && !lConnected &&
                    (((uint)Environment.TickCount - starttime) < timeout) &&
                    (lCommPort.LastError != HTError.HTERR_DRVR_DEV_DISCONNECT));

                if (lConnected)
                {
                    lLinkEstablished = true;
                    lTxMsgType = MessageType.SeedRequest;
                    if (lTransmitAckdMessage((uint)LinkTimeouts.VeryShort, null, 0, null, 0, 0))
                    {
                        byte[] txbuf = new byte[3];
                        txbuf[0] = (byte)((lRxDataBuffer[0] * lRxDataBuffer[2]) + lRxDataBuffer[1]);
                        txbuf[1] = (byte)((lRxDataBuffer[0] >> 2) | (lRxDataBuffer[1] << 6));
                        txbuf[2] = (byte)(0xA5 ^ lRxDataBuffer[2]);
                        lTxMsgType = MessageType.KeyReply;
                        if (lTransmitAckdMessage((uint)LinkTimeouts.VeryShort, null, 0, txbuf, 0, 3))
                        {
                            success = true;
                            lConfigParameters = ReadConfigParameters();
                        }
                    }
                }
            }

            if (lAbortFlag) lClearAbort();
            if(!success) lConnected = false;

            if ((lCommPort != null) && (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT))
            {
                lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                success = false;

            }

            return success;
        }

        public bool OpenLink(bool connect, bool bootloader)
        {
            bool success = false;

            if (connect) success = OpenLink(bootloader);
            else if (lCommPort == null) lLastError = HTError.HTERR_LINK_PCL_UNINIT;
            else if (!lCommPort.Connected && !lCommPort.OpenPort()) lLastError = HTError.HTERR_COMM_NOTBOUND;
            else if (!lCommPort.SetPortSpeed(125000)) lLastError = HTError.HTERR_INTERNAL;
            else
            {
                lLinkEstablished = true;
                success = true;
            }

            return success;
        }

        public APPV2ConfigParameters ReadConfigParameters()
        {
            APPV2ConfigParameters result = null;

            if (lCommPort == null) lLastError = HTError.HTERR_COMM_NOTBOUND;
            else if (!lLinkEstablished) lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
            else
            {
                lTxMsgType = MessageType.ConfigParameters;
                if (lTransmitAckdMessage((uint)LinkTimeouts.Short, null, 0, null, 0, 0))
                {
                    if (lRxHeader[2] == APPV2ConfigParameters.ConfigParametersStructureSize)
                    {
                        result = new APPV2ConfigParameters();
                        result.SetParametersFromBuffer(lRxDataBuffer, 0);
                    }
                    else lLastError = HTError.HTERR_LINK_PCL_PKT;
                }
            }

            return result;
        }


        public ushort[] OutputControl(ushort dacvalue)
        {
            ushort[] result = null;
            if (lCommPort == null) lLastError = HTError.HTERR_COMM_NOTBOUND;
            else if (!lLinkEstablished) lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
            else
            {
                lTxMsgType = MessageType.DACOutputControl;
                byte[] valuebuffer = new byte[2];
                MemoryHandler.SetUInt16InBuffer(ref valuebuffer, 0, dacvalue);
                if (lTransmitAckdMessage((uint)LinkTimeouts.Short, null, 0, valuebuffer, 0, 2))
                {
                    if (lRxHeader[2] == 8)
                    {
                        result = new ushort[4];
                        result[0] = MemoryHandler.GetUInt16FromBuffer(ref lRxDataBuffer, 0);
                        result[1] = MemoryHandler.GetUInt16FromBuffer(ref lRxDataBuffer, 2);
                        result[2] = MemoryHandler.GetUInt16FromBuffer(ref lRxDataBuffer, 4);
                        result[3] = MemoryHandler.GetUInt16FromBuffer(ref lRxDataBuffer, 6);
                    }
                    else lLastError = HTError.HTERR_LINK_PCL_PKT;
                }
            }
            return result;

        }


        public bool Ping()
        {
            bool result = false;

            if (lCommPort == null) lLastError = HTError.HTERR_COMM_NOTBOUND;
            else if (!lLinkEstablished) lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
            else
            {
                lTxMsgType = MessageType.Ping;
                if (lTransmitAckdMessage((uint)LinkTimeouts.Short, null, 0, null, 0, 0)) result = true;
            }

            return result;
        }


        public byte[] ReadConfig(int offset, int size, bool suppressevents)
        {
            byte[] buffer = null;
            bool success = false;
            if (lCommPort == null) lLastError = HTError.HTERR_COMM_NOTBOUND;
            else if (!lLinkEstablished) lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
            else if ((offset < 0) || (size < 0) || ((offset + size) > lConfigMemSize)) lLastError = HTError.HTERR_PARAM;
            else
            {
                lTxMsgType = MessageType.SetConfigOffset;
                if (lTransmitAckdMessage((uint)LinkTimeouts.Short, null, 0, new byte[] { (byte)offset, (byte)(offset >> 8) }, 0, 2))
                {
                    int index = 0;
                    int payload = 0x80;

                    buffer = new byte[size];
                    success = true;
                    do
                    {
                        payload = size - index;
                        if (payload > 0x80) payload = 0x80;
                        lTxMsgType = MessageType.ReadConfig;
                        success = lTransmitAckdMessage((uint)LinkTimeouts.Short, buffer, (uint)index, new byte[] { (byte)payload }, 0, 1);
                        if(success)
                        {
                            index += lRxHeader[2];
                            if (!suppressevents) RaiseDeviceLinkReadProgressEvent("Config Data", index, size);

                        }

                    }
                    while (success && !lAbortFlag && (index < size));

                }
            }

            if (!success) buffer = null;

            return buffer;
        }

        public override bool ResetDevice()
        {
            lTxMsgType = MessageType.ResetAPP;
            bool success = lTransmitMessage(null, 0, 0);
            CloseLinkQuiet();
            return success;

        }
        public bool WriteConfig(int cfgofst, byte[] buffer, int buffofst, int size, bool suppressevents)
        {
            bool success = false;

            if (lCommPort == null) lLastError = HTError.HTERR_COMM_NOTBOUND;
            else if (!lLinkEstablished) lLastError = HTError.HTERR_LINK_PCL_NOTOPEN;
            else if ((buffer == null) || (buffofst < 0) || (size < 0) || ((cfgofst + size) > lConfigMemSize) || ((buffofst + size) > buffer.Length)) lLastError = HTError.HTERR_PARAM;
            else
            {
                lTxMsgType = MessageType.SetConfigOffset;
                if (lTransmitAckdMessage((uint)LinkTimeouts.Short, null, 0, new byte[] { (byte)cfgofst, (byte)(cfgofst >> 8) }, 0, 2))
                {
                    int index = 0;
                    int payload = 0x80;

                    success = true;
                    do
                    {
                        payload = size - index;
                        if (payload > 0x80) payload = 0x80;
                        lTxMsgType = MessageType.WriteConfig;
                        success = lTransmitAckdMessage((uint)LinkTimeouts.Short, null, 0, buffer, (uint)index + (uint)buffofst, (uint)payload);
                        if (success)
                        {
                            index += payload;
                            if(!suppressevents) RaiseDeviceLinkWriteProgressEvent("Config Data", index, size);
                        }

                    }
                    while (success && !lAbortFlag && (index < size));

                }

            }

            return success;
        }

        protected override void lInitVariables()
        {
            CommBase tempcomm = CommPort;
            base.lInitVariables();
            CommPort = tempcomm;
            lLinkType = DeviceLinkType.APPv2Link;
            lLastLinkError = 0;
        }

        private void lClearAbort()
        {
            if (lAbortFlag)
            {
                lAbortFlag = false;
                lLastError = HTError.HTERR_ABORT;
                lCommPort.AbortReset();
            }
        }

        private bool lReceiveMessage(uint timeout, ref byte[] rxbuffer, uint rxoffset)
        {
            bool result = false;

            if ((lCommPort != null) && lCommPort.Connected)
            {
                uint endtime = (uint)Environment.TickCount;
                uint currtime = timeout;

                do
                {
                    uint cntr = 0;
                    bool error_encountered = false;

                    lLastError = HTError.HTERR_NONE;
                    do
                    {

                        if (!lCommPort.WaitForData(currtime))
                        {
                            error_encountered = true;
                        }
                        else if (!lCommPort.RecvBuffer(ref lRxHeader, cntr, 1))
                        {
                            error_encountered = true;
                        }
                        else if ((cntr == 0 && (lRxHeader[0] & 0xF0) == (byte)SyncBytes.SynL) || (cntr == 1 && (lRxHeader[1] == (byte)SyncBytes.SynH)) || (cntr > 1))
                        {
                            cntr++;
                        }
                        else
                        {
                            if (lTestStatusUpdates) APPTestStatusEvent(this, "RX ERR", MemoryHandler.ConvertByteArrayToString(lRxHeader, 0, (int)cntr + 1));
                            cntr = 0;
                        }

                        currtime = timeout - ((uint)Environment.TickCount - endtime);

                    } while (!error_encountered &&
                          (cntr < 4) &&
                          (timeout > (uint)(Environment.TickCount - (int)endtime)));

                    if (error_encountered && (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT))
                    {
                        lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                    }
                    else if (cntr < 4)
                    {
                        lLastError = HTError.HTERR_TIMEOUT;
                        error_encountered = true;
                    }
                    else
                    {

                        uint checksum = lSumArray(lRxHeader, 0, 4);
                        byte[] bufferedges = null;
                        byte[] tempbuffer = new byte[1];
                        uint temporffset = 0;


                        if ((rxbuffer == null) || ((lRxHeader[3] & 0x80) != 0))
                        {
                            bufferedges = lRxDataBuffer;
                        }
                        else
                        {
                            bufferedges = rxbuffer;
                            temporffset = rxoffset;
                        }


                        if (lRxHeader[2] > 0)
                        {
                            if (!lCommPort.RecvBuffer(ref bufferedges, temporffset, lRxHeader[2]))
                            {
                                error_encountered = true;
                            }
                            else
                            {
                                checksum += lSumArray(bufferedges, (int)temporffset, lRxHeader[2]);
                            }
                        }
                        
                        if (!error_encountered)
                        {
                            if (!lCommPort.RecvBuffer(ref tempbuffer, 0, 1))
                            {
                                error_encountered = true;
                            }
                            else
                            {
                                checksum += tempbuffer[0];
                                if ((checksum & 0xFF) != 0)
                                {
                                    lLastError = HTError.HTERR_LINK_PCL_CHECKSUM;
                                }
                                else
                                {
                                    lLastError = HTError.HTERR_NONE;
                                    result = true;
                                }
                            }
                        }
                        if (lTestStatusUpdates)
                        {

                            string statusstr = MemoryHandler.ConvertByteArrayToString(lRxHeader, 0, 4);
                            if (bufferedges != null) statusstr += " " + MemoryHandler.ConvertByteArrayToString(bufferedges, (int)temporffset, lRxHeader[2]);
                            statusstr += " " + tempbuffer[0].ToString("X2");
                            APPTestStatusEvent(this, (error_encountered) ? "RX ERR" : "RX <--", statusstr);

                        }

                        if (result && ((uint)lLastError == (uint)LinkError.None) && (lRxHeader[3] == (byte)MessageType.DebugBroadcast)) result = false;

                    }
                    if (error_encountered)
                    {
                        if (lCommPort.LastError == HTError.HTERR_TIMEOUT) lLastError = HTError.HTERR_TIMEOUT;
                        else if (lAbortFlag) lLastError = HTError.HTERR_ABORT;
                        else if (lCommPort.LastError == HTError.HTERR_DRVR_DEV_DISCONNECT) lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                        else if (lLastError == HTError.HTERR_NONE) lLastError = HTError.HTERR_INTERNAL;
                    }
                }

                while (!result &&
                          (lLastError == HTError.HTERR_NONE));

            }

            result = ((uint)lLastError == (uint)LinkError.None);

            return result;
        }

        private uint lSumArray(byte[] buffer, int offset, int size)
        {
            uint result = 0;

            size += offset;
            if (buffer != null)
            {
                if (buffer.Length >= size)
                {
                    while (offset < size)
                    {
                        result += (uint)buffer[offset];
                        offset++;
                    }
                }
            }

            return result;
        }

        private bool lTransmitAckdMessage(uint timeout, byte[] rxbuffer, uint rxoffset, byte[] txbuffer, uint txoffset, uint txsize)
        {
            bool result = false;

            if ((lCommPort != null) && lCommPort.Connected)
            {
                uint endtime = (uint)Environment.TickCount;

                do
                {
                    if (lTransmitMessage(txbuffer, txoffset, txsize))
                    {
                        do
                        {
                            result = lReceiveMessage(endtime - ((uint)Environment.TickCount - timeout), ref rxbuffer, rxoffset);
                            if (result)
                            {
                                if ((lRxHeader[0] & (byte)SyncBytes.SequenceMask) != (lSequenceCounter & (byte)SyncBytes.SequenceMask))
                                {
                                    lLastError = HTError.HTERR_LINK_PCL;
                                }
                                else lLastError = HTError.HTERR_NONE;
                            }
                        }
                        while ((lLastError != HTError.HTERR_ABORT) &&
                            (lLastError != HTError.HTERR_LINK_PCL_CHECKSUM) &&
                            (lLastError != HTError.HTERR_TIMEOUT) &&
                            ((uint)lLastError != (uint)LinkError.None) &&
                            (lCommPort.LastError != HTError.HTERR_DRVR_DEV_DISCONNECT));


                        if (((uint)lLastError != (uint)LinkError.None) &&
                            (lCommPort.LastError != HTError.HTERR_DRVR_DEV_DISCONNECT) &&
                            (((uint)Environment.TickCount - endtime) > timeout))
                        {
                            lLastError = HTError.HTERR_TIMEOUT;
                        }
                    }

                }
                while ((lLastError != HTError.HTERR_ABORT) &&
                    (lLastError != HTError.HTERR_TIMEOUT) &&
                    ((uint)lLastError != (uint)LinkError.None) &&
                    (lCommPort.LastError != HTError.HTERR_DRVR_DEV_DISCONNECT) &&
                    lCommPort.Connected);

                if (((uint)lLastError == (uint)LinkError.None) && ((lRxHeader[3] & (byte)MessageType.ErrorMask) != 0))
                {
                    lLastLinkError = lRxDataBuffer[0];
                    lLastError = HTError.HTERR_LINK_PCL_FAIL;
                }
            }

            if (lLastError == HTError.HTERR_NONE) result = true;
            else result = false;

            return result;
        }

        private bool lTransmitMessage(byte[] txbuffer, uint txoffset, uint txsize)
        {
            bool result = false;
            uint checksum = 0;

            byte[] header = new byte[] { (byte)SyncBytes.SynL, (byte)SyncBytes.SynH, 0, 0, 0 };

            if (lCommPort != null && lCommPort.Connected)
            {
                lSequenceCounter++;
                header[0] |= (byte)(lSequenceCounter & (byte)SyncBytes.SequenceMask);

                header[2] = (byte)txsize;
                header[3] = (byte)lTxMsgType;

                checksum = lSumArray(header, 0, 4);

                if (txbuffer != null) checksum += lSumArray(txbuffer, (int)txoffset, (int)txsize);
                checksum = 0x100 - (checksum & 0xFF);
                if (lCommPort.SendBuffer(ref header, 0, 4))
                {
                    result = true;
                    if (txbuffer != null)
                    {
                        result = lCommPort.SendBuffer(ref txbuffer, txoffset, txsize);
                    }

                    if (result)
                    {
                        header[4] = (byte)(checksum & 0xFF);
                        result = lCommPort.SendBuffer(ref header, 4, 1);
                    }
                }
                if (lTestStatusUpdates)
                {
                    string statusstr = MemoryHandler.ConvertByteArrayToString(header, 0, 4);
                    if (txbuffer != null) statusstr += " " + MemoryHandler.ConvertByteArrayToString(txbuffer, (int)txoffset, (int)txsize);
                    statusstr += " " + header[4].ToString("X2");
                    APPTestStatusEvent(this, (result) ? "TX -->" : "TX ERR", statusstr);
                }
                if (!result)
                {
                    if (lAbortFlag) lLastError = HTError.HTERR_ABORT;
                    else lLastError = HTError.HTERR_COMM_SEND;
                }
            }
            return result;
        }
    }
}
