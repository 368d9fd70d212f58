using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Timers;
using FtdiCommunitcationsLib;
using ReactSharedObjects;


namespace ReactDataManager
{
    public class RtcDataManager
    {
        private int mSelectedCurveIndex = 0;
        private RtcDataSet mDataSet;
        private bool mHasDataSet = false;

        private ReactFtdiComm mReactComm;
        System.Timers.Timer tmrMilliSec = new System.Timers.Timer();
        private bool mTimerElapsed = false;
        private int mTimerTicks = 0;

        //Events
        public event ReactDoApplicationEventsHandler DoApplicationEvents;
        public event ReactConnectionStatusEventHandler DeviceConnectionStatus;
        public event ReactConnectionStatusChangedEventHandler ConnectionChanged;
        public event DeviceCountChangedEventHandler DeviceCountChanged;
        public event ReactConnectionStartingEventHandler ConnectionStarting;
        public event ReactFileReadStartedEventHandler DeviceReadStarted;
        public event ReactFilePacketReadHandler PacketReadFromDevice;
        public event ReactFileReadEndedEventHandler DeviceReadEnded;
        public event ReactFileWriteStartedEventHandler DeviceWriteStarted;
        public event ReactFilePacketWrittenHandler PackerWrittenToDevice;
        public event ReactFileWriteEndedEventHandler DeviceWriteEnded;
        public event ReactDataLogDataReceivedEventHandler DataLogDataReceived;

        
        //Providers
        public bool IsConnectedToDevice { get { return mReactComm.ConnectedToDevice; } }
        public ReactDeviceInfo ConnectedDeviceInfo { get { return mReactComm.ConnectedDeviceinfo; } }
        public RtcDataSet CurveDataSet { get { return mDataSet; } set { mDataSet = value; } }
        public string[] GetCurveNamesInDataSet
        {
            get
            {
                string[] outData = new string[0];
                if (DataSetCreated == true)
                {
                    int Index = 0;
                    outData = new string[CurveDataSet.CurveSetInfoDataTable.Rows.Count - 1]; //Skip the stock curves
                    for (int i = 0; i < CurveDataSet.CurveSetInfoDataTable.Rows.Count && Index < outData.Length; i++)
                    {
                        string name = CurveDataSet.CurveSetInfoDataTable.Rows[i]["Name"].ToString();
                        if (name.ToLower() != "stock")
                        {
                            outData[Index] = name;
                            Index++;
                        }
                    }
                }
                return outData;
            }
        }
        public bool DataSetCreated { get { return mHasDataSet; } }
        public int SelectedCurveIndex { get { return mSelectedCurveIndex; } set { mSelectedCurveIndex = value; } }
        public string SelectedCustomeCurveName
        {
            get
            {
                return mDataSet.CurveDataTables[mSelectedCurveIndex].Name;
            }
        }
        public string SelectedDefaultCurveName
        {
            get
            {
                return mDataSet.CurveSetInfoDataTable.Rows[mSelectedCurveIndex]["Name"].ToString();
            }
        }
        public RtcDataTable SelectedCurveDataTable { get { return mDataSet.CurveDataTables[mSelectedCurveIndex]; } set { mDataSet.CurveDataTables[mSelectedCurveIndex] = value; } }

        public string oName
        {
            get { return typeof(RtcDataManager.TestObfuscation).ToString(); }
        }


        public int GetRtcDataTableIndexForCurveName(string CurveName)
        {
            int retVal = -1;
            for (int i = 0; i < mDataSet.CurveSetInfoDataTable.Rows.Count; i++)
            {
                string curveName = CurveDataSet.CurveSetInfoDataTable.Rows[i]["Name"].ToString().ToLower();
                if (curveName.ToLower() == CurveName.ToLower())
                {
                    retVal = (int)CurveDataSet.CurveSetInfoDataTable.Rows[i]["RtcDataTableIndex"];
                    break;
                }
            }
            return retVal;
        }

        public RtcDataManager()
        {
            mHasDataSet = false;
            mReactComm = new ReactFtdiComm();
            tmrMilliSec.Elapsed += new ElapsedEventHandler(tmrMilliSec_Elapsed);
            mReactComm.ConnectionChanged += new ReactConnectionStatusChangedEventHandler(mReactComm_ConnectionChanged);
            mReactComm.DoApplicationEvents += new ReactDoApplicationEventsHandler(mReactComm_DoApplicationEvents);
            mReactComm.DeviceConnectionStatus += new ReactConnectionStatusEventHandler(mReactComm_DeviceConnectionStatus);
            mReactComm.ConnectionStarting += new ReactConnectionStartingEventHandler(mReactComm_ConnectionStarting);
            mReactComm.DeviceCountChanged += new DeviceCountChangedEventHandler(mReactComm_DeviceCountChanged);
            mReactComm.DeviceReadStarted += new ReactFileReadStartedEventHandler(mReactComm_DeviceReadStarted);
            mReactComm.PacketReadFromDevice += new ReactFilePacketReadHandler(mReactComm_PacketReadFromDevice);
            mReactComm.DeviceReadEnded += new ReactFileReadEndedEventHandler(mReactComm_DeviceReadEnded);
            mReactComm.DeviceWriteStarted += new ReactFileWriteStartedEventHandler(mReactComm_DeviceWriteStarted);
            mReactComm.PackerWrittenToDevice += new ReactFilePacketWrittenHandler(mReactComm_PackerWrittenToDevice);
            mReactComm.DeviceWriteEnded += new ReactFileWriteEndedEventHandler(mReactComm_DeviceWriteEnded);
            mReactComm.DataLogDataReceived += new ReactDataLogDataReceivedEventHandler(mReactComm_DataLogDataReceived);
        }

        private void tmrMilliSec_Elapsed(object sender, ElapsedEventArgs e)
        {
            mTimerElapsed = true;
            mTimerTicks++;
        }
        private void mReactComm_DeviceReadStarted(ReactReadStartedEventArgs ea)
        {
            if (DeviceReadStarted != null) DeviceReadStarted(ea);
        }
        private void mReactComm_PacketReadFromDevice(ReactFilePacketReadEventArgs ea)
        {
            if (PacketReadFromDevice != null) PacketReadFromDevice(ea);
        }
        private void mReactComm_DeviceReadEnded(ReactReadEndedEventArgs ea)
        {
            if (DeviceReadEnded != null) DeviceReadEnded(ea);
        }
        private void mReactComm_DeviceWriteStarted(ReactWriteStartedEventArgs ea)
        {
            if (DeviceWriteStarted != null) DeviceWriteStarted(ea);
        }
        private void mReactComm_DeviceWriteEnded(ReactWriteEndedEventArgs ea)
        {
            if (DeviceWriteEnded != null) DeviceWriteEnded(ea);
        }
        private void mReactComm_PackerWrittenToDevice(ReactFilePacketWrittenEventArgs ea)
        {
            if (PackerWrittenToDevice != null) PackerWrittenToDevice(ea);
        }
        
        private void mReactComm_DeviceCountChanged(uint PreviousCount, uint NewCount)
        {
            if (DeviceCountChanged != null) DeviceCountChanged(PreviousCount, NewCount);
            return;
        }
        private void mReactComm_DeviceConnectionStatus(ReactStatusEventArgs ea)
        {
            if (DeviceConnectionStatus != null) DeviceConnectionStatus(ea);
        }
        private void mReactComm_ConnectionStarting()
        {
            if (ConnectionStarting != null) ConnectionStarting();
        }
        private void mReactComm_DoApplicationEvents()
        {
            if (DoApplicationEvents != null) DoApplicationEvents();
        }
        private void mReactComm_ConnectionChanged(ReactConnectionStatusChangedEventArgs ea)
        {
            if (ConnectionChanged != null) ConnectionChanged(ea);
        }
        private bool mReactComm_DataLogDataReceived(ReactDatalogDataReceivedEventArgs ea)
        {
            if (DataLogDataReceived != null) return DataLogDataReceived(ea);
            return false;
        }
        public void Disconnect()
        {
            mReactComm.DisconnectFromDevice();
        }

        public bool CreateNewDataSet(ushort CurveSetType)
        {
            try
            {
                mSelectedCurveIndex = 0;
                mDataSet = new RtcDataSet(CurveSetType);
                mHasDataSet = true;
                return true;
            }
            catch (Exception ex)
            {
                mHasDataSet = false;
                mDataSet = null;
                throw ex;
            }
        }
        public bool SaveCurrentDataSetToFile(string SavePath)
        {
            try
            {
                return RtcTools.SaveRtcObjToFile(SavePath, mDataSet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public bool SaveCurrentDataCurveToFile(string SavePath)
        {
            try
            {
                return RtcTools.SaveRtcObjToFile(SavePath, SelectedCurveDataTable);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public bool OpenDataSetFromFile(string FilePath)
        {
            try
            {
                RtcDataSet lDataSet = (RtcDataSet)RtcTools.GetRtcObjectFromFile(FilePath);
                if (lDataSet != null)
                {
                    mSelectedCurveIndex = 0;
                    mDataSet = lDataSet;
                    mHasDataSet = true;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                mDataSet = null;
                mHasDataSet = false;
                throw ex;
            }
        }
        public bool OpenDataCurveFromFile(string FilePath)
        {
            try
            {
                RtcDataTable tempTable = new RtcDataTable();
                tempTable = (RtcDataTable)RtcTools.GetRtcObjectFromFile(FilePath);
                if (tempTable != null)
                {
                    SelectedCurveDataTable = tempTable;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public bool ReadEepromFromModule(ref byte[] DataOut)
        {
            byte[] RawEEPROM = new byte[0];
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true)
                {
                    RawEEPROM = mReactComm.ReadFullEEPROMFromModule();
                    if (RawEEPROM != null)
                    {
                        DataOut = new byte[RawEEPROM.Length];
                        RawEEPROM.CopyTo(DataOut, 0);
                        retVal = true;
                    }
                }
            }
            catch (Exception)
            {
                DataOut = new byte[0];
                retVal = false;
            }
            return retVal;
        }
        public bool ReadRawParmAndCurveFromDevice(ref byte[] DataOut)
        {
            byte[] RawParmCurve = new byte[0];
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true)
                {
                    RawParmCurve = mReactComm.ReadFullParameterDatabaseFromModule();
                    if (RawParmCurve != null)
                    {
                        DataOut = new byte[RawParmCurve.Length];
                        RawParmCurve.CopyTo(DataOut, 0);
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CurveDataSet = null;
                throw ex;
            }
            return retVal;
        }
        public bool ReadDataSetFromDevice()
        {
            byte[] RawDataSet = new byte[0];
            
            try
            {
                if (mReactComm.ConnectedToDevice == true)
                {
                    mHasDataSet = false;
                    //Create a new, empty dataset
                    RtcDataSet LocalDataSet;

                    RawDataSet = mReactComm.ReadCurveSetDatabaseFromModule();

                    if (RawDataSet != null)
                    {
                        LocalDataSet = new RtcDataSet(1);
                        //convert the byte[] into the Data Set
                        ReactCommTools.CreateRtcDataSetFromRawData(ref RawDataSet, 0, ref LocalDataSet);

                        if (LocalDataSet != null)
                        {
                            CurveDataSet = LocalDataSet;
                            mHasDataSet = true;
                        }
                        else
                        {
                            mHasDataSet = false;
                            CurveDataSet = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mHasDataSet = false;
                CurveDataSet = null;
                throw ex;
            }
            return mHasDataSet;
        }
        public bool WriteDataSetToReactModule()
        {
            bool retVal = false;

            try
            {
                if (mReactComm.ConnectedToDevice == true && mHasDataSet == true)
                {
                    byte[] CurveFile = new byte[0];
                    //Convert mDataset to byte array curve file
                    CurveFile = ReactCommTools.ConvertRtcDataSetToByteArray(ref mDataSet);

                    if (CurveFile != null)
                    {
                        if (mReactComm.WriteCurveDataSetToModule(ref CurveFile) == true)
                            retVal = true;
                        else retVal = false;
                    }
                    else retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;

        }
        public bool WriteApplicationFileToReactModule(string FilePath)
        {           
            bool retVal = false;
            byte[] FileBuffer = new byte[0];
            try
            {
                if (File.Exists(FilePath) == false) retVal = false;
                else
                {
                    FileBuffer = File.ReadAllBytes(FilePath);
                    if (mReactComm.WriteApplicationToProgramMemory(ref FileBuffer) == true)
                        retVal = true;
                    else retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;
        }
        public bool WriteApplicationFileToReactModule(ref byte[] FileBufferInh)
        {
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true && (FileBufferInh != null && FileBufferInh.Length != 0))
                {
                    if (mReactComm.WriteApplicationToProgramMemory(ref FileBufferInh) == true)
                        retVal = true;
                    else retVal = false;
                }
                else retVal = false;
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;
        }
        public bool WriteCurveDataSetFileToReactModule(ref byte[] FileBufferIn)
        {
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true && (FileBufferIn != null && FileBufferIn.Length != 0))
                {
                    if (mReactComm.WriteCurveDataSetToModule(ref FileBufferIn) == true)
                        retVal = true;
                    else retVal = false;
                }
                else retVal = false;
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;
        }
        public bool WriteSerialToReactModule(string SerialNumber)
        {
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true)
                {
                    if (mReactComm.WriteSerialNumberToEeprom(SerialNumber) == true)
                        retVal = true;
                    else retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;
        }
        public bool WritePersonalityTypeToReactModule(UInt16 Personality)
        {
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true)
                {
                    if (mReactComm.WritePersonalityTypeToEeprom(Personality) == true)
                        retVal = true;
                    else retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;
        }
        public bool WritePartNumberToReactModule(string PartNumber)
        {
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true)
                {
                    if (mReactComm.WritePartNumberToEeprom(PartNumber) == true)
                        retVal = true;
                    else retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;
        }

        public bool ResetModuleToFactorySettings()
        {
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true)
                {
                    if (mReactComm.ResetToFactorySettings() == true)
                        retVal = true;
                    else retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;
        }

        public bool PrepareModuleForDataLog()
        {
            bool retVal = false;
            try
            {
                if (this.mReactComm.WriteDataLogOnOffToEeprom(OnOff.On) == true) //Turn ON data log
                {
                    if (this.mReactComm.ResetModule() == true) //Reset the module, logger will be on at boot
                    {
                        //Change State to wait for the device to reboot                        
                        //Start a timer
                        mTimerTicks = 0;
                        tmrMilliSec.Interval = 100;
                        tmrMilliSec.Enabled = true;
                        tmrMilliSec.Start();
                        while (mTimerTicks < 25)
                        {
                            Thread.Sleep(50);
                            if (this.DoApplicationEvents != null) this.DoApplicationEvents();
                        }

                        tmrMilliSec.Enabled = false;
                        tmrMilliSec.Stop();
                        mTimerTicks = 0;

                        retVal = true;
                    }
                    else
                    {
                        retVal = false;
                    }
                }
                else
                {
                    retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            finally
            {
                tmrMilliSec.Enabled = false;
                tmrMilliSec.Stop();
                mTimerTicks = 0;
            }
            return retVal;
        }

        public void PoolForDataLogData()
        {
            mReactComm.PoolForDataLogData();
        }

        public bool WriteLedAutoOffSettingToModule(LedAutoOffSettings Setting)
        {
            bool retVal = false;
            try
            {
                if (mReactComm.ConnectedToDevice == true)
                {
                    if (mReactComm.WriteLedAutoOffSettingToEeprom(Setting) == true)
                        retVal = true;
                    else retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                throw ex;
            }
            return retVal;
        }

        private class TestObfuscation
        {
            public TestObfuscation()
            {
            }
        }
    }
}
