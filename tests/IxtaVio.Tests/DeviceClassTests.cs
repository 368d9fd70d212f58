using System;
using System.Linq;
using System.Threading;
using FTD2XX_Net;
using FtdiCommunitcationsLib;
using FtdiCommunitcationsLib.DataClasses;
using FtdiCommunitcationsLib.Enums;
using Xunit;

namespace IxtaVio.Tests
{
    // The device classes of 003 other than ReactFtdiComm on the FTDI stand-in (stubs/ftd2xx), which attaches
    // the devices FTD2XX_STUB_DEVICES names; tests that change that variable share this collection.
    [Collection("FTD2XX stand-in")]
    public class DeviceClassTests
    {
        private static int sSerial;

        // Attaches fresh devices of the models (new serials, so new memory); returns their FTDI serials.
        private static string[] Attach(params string[] models)
        {
            string[] serials = models.Select(m => "DC" + Interlocked.Increment(ref sSerial)).ToArray();
            Environment.SetEnvironmentVariable("FTD2XX_STUB_DEVICES", string.Join(",", models.Select((m, i) => m + ":" + serials[i])));
            return serials;
        }

        [Fact]
        public void InterceptorWritesProductionDataThatReadsBack()
        {
            Attach("interceptor");
            InterceptorFtdiComm comm = new InterceptorFtdiComm();
            Assert.Equal(ConnectToDeviceReturnCodes.Connected, comm.ConnectToDevice(true, true, true));
            Assert.Equal(ConnectedDeviceTypes.MapApplication, comm.ConnectedDeviceType);

            ProductionData data = comm.ReadProductionData(true);
            Assert.Equal(ReadProductionDataReturnCodes.Success, data.ReturnCode);
            Assert.Equal("100200", data.PartNumber);
            data.PartNumber = "100250";
            data.SerialNumber = "4711";
            Assert.Equal(WriteProductionDataReturnCodes.Success, comm.WriteProductionData(data));
            Assert.Equal("00004711", comm.ReadProductionData(true).SerialNumber);
            comm.DisconnectFromDevice();
        }

        [Fact]
        public void InterceptorTakesTuneFilesOfItsOwnSizeOnly()
        {
            InterceptorFtdiComm comm = new InterceptorFtdiComm();
            byte[] mapTune = new byte[656], appTune = new byte[98];

            comm.FtdiSerialNumber = Attach("interceptor-app")[0];
            Assert.Equal(ConnectToDeviceReturnCodes.Connected, comm.ConnectToDeviceBySerialNumber(true, true, true));
            Assert.Equal(ConnectedDeviceTypes.AppApplication, comm.ConnectedDeviceType);
            Assert.True(comm.WriteTuneFileToAppDevice(ref appTune));
            Assert.False(comm.WriteTuneFileToMapDevice(ref mapTune));     // the app device never acks a 34-byte packet
            comm.DisconnectFromDevice();

            comm.FtdiSerialNumber = Attach("interceptor")[0];
            Assert.Equal(ConnectToDeviceReturnCodes.Connected, comm.ConnectToDeviceBySerialNumber(true, true, true));
            Assert.True(comm.WriteTuneFileToMapDevice(ref mapTune));
            comm.DisconnectFromDevice();
        }

        [Fact]
        public void InterceptorReprogramsItsApplicationInTheBootloader()
        {
            Attach("interceptor");
            InterceptorFtdiComm comm = new InterceptorFtdiComm();
            byte[] application = Enumerable.Range(0, 96 * 70).Select(i => (byte)i).ToArray();

            Assert.Equal(ConnectToDeviceReturnCodes.Connected, comm.ConnectToDevice(true, true, true));
            Assert.True(comm.SetReprogramFlag());
            Assert.Equal(ConnectedDeviceTypes.MapBootLoader, comm.ConnectedDeviceType);
            Assert.True(comm.WriteApplicationFileToMapDevice(ref application));
            comm.DisconnectFromDevice();

            Assert.Equal(ConnectToDeviceReturnCodes.Connected, comm.ConnectToDevice(true, true, true));
            Assert.Equal(ConnectedDeviceTypes.MapApplication, comm.ConnectedDeviceType);
            comm.DisconnectFromDevice();
        }

        [Fact]
        public void InlineV1ReadsInfoAndWritesMasterParametersThatReadBack()
        {
            string serial = Attach("inline")[0];
            InlineSpeedoFtdiComm comm = new InlineSpeedoFtdiComm();
            VersionInfo version = null;
            SerializationInfo part = null;
            MasterParm mp = null;

            Assert.Equal(ConnectToDeviceReturnCodes.Connected, comm.SearchAndConnectToDevice(true, true, true, true));
            Assert.Equal(InlineSpeedoConnectedDeviceTypes.InlineSpeedoV1, comm.ConnectedDeviceType);
            Assert.Equal(TestModeReturnCodes.Success, comm.RunInternalTest(true, false));
            Assert.Equal(ReadVersionInfoReturnCodes.Success, comm.GetVersionInfoFromDevice(ref version, true, false));
            Assert.Equal("1.04", new string(version.SoftwareVersion).TrimEnd('\0'));
            Assert.Equal(ReadPartInfoReturnCodes.Success, comm.GetPartInfoFromDevice(ref part, true, false));
            Assert.Equal(serial, new string(part.SerialNumber).TrimEnd('\0'));

            Assert.Equal(ReadMasterParmReturnCodes.Success, comm.GetMasterParmFromDevice(ref mp, true, false));
            mp.Flags = 0x21;
            mp.AltTab[3].Id = 0x7E8;
            Assert.Equal(WriteMasterParmReturnCodes.Success, comm.WriteMasterParmToModule(ref mp));
            Assert.Equal(ReadMasterParmReturnCodes.Success, comm.GetMasterParmFromDevice(ref mp, true, true));
            Assert.Equal(0x21u, mp.Flags);
            Assert.Equal(0x7E8u, mp.AltTab[3].Id);
            Assert.False(comm.ConnectedToDevice);
        }

        [Fact]
        public void InlineV2WritesMasterParametersSerializationAndApplication()
        {
            Attach("inline-v2");
            InlineSpeedoFtdiComm comm = new InlineSpeedoFtdiComm();
            MasterParm mp = null;
            SerializationInfo part = new SerializationInfo();

            Assert.Equal(ConnectToDeviceReturnCodes.Connected, comm.SearchAndConnectToDevice(true, true, true, true));
            Assert.Equal(InlineSpeedoConnectedDeviceTypes.InlineSpeedoV2, comm.ConnectedDeviceType);
            Assert.True(comm.ApplicationIsValid);

            Assert.Equal(ReadMasterParmReturnCodes.Success, comm.GetMasterParmFromDevice(ref mp, true, false));
            mp.CANSpeed.Speed = 250000;
            Assert.Equal(WriteMasterParmReturnCodes.Success, comm.WriteMasterParmToModule_Version2(ref mp));
            Assert.Equal(ReadMasterParmReturnCodes.Success, comm.GetMasterParmFromDevice(ref mp, true, false));
            Assert.Equal(250000u, mp.CANSpeed.Speed);

            part.MagicNumber = 0x12345678;
            Assert.True(part.SetData("ISP-2000", "SN0042"));
            Assert.Equal(DataWriteReturnCodes.Success, comm.WriteDataToModule(part.ToRawByteArray, InlineSpeedoDataWriteTypes.Serialization));
            Assert.Equal(ReadPartInfoReturnCodes.Success, comm.GetPartInfoFromDevice(ref part, true, false));
            Assert.Equal("ISP-2000", new string(part.PartNumber).TrimEnd('\0'));

            Assert.Equal(DataWriteReturnCodes.Success, comm.WriteDataToModule(new byte[1500], InlineSpeedoDataWriteTypes.Firmware));
            comm.DisconnectFromDevice();
        }

        // Error paths: a master-parameter block with a wrong checksum; a device that does not answer.
        [Fact]
        public void InlineRejectsAWrongChecksumAndNoReply()
        {
            string[] serials = Attach("inline-v2", "interceptor");
            InlineSpeedoFtdiComm comm = new InlineSpeedoFtdiComm();
            MasterParm mp = null;
            byte[] raw = new byte[MasterParm.SizeOf];
            SerializationInfo part = new SerializationInfo();
            ProductionData data = new ProductionData();

            Assert.Equal(ConnectToDeviceReturnCodes.Connected, comm.SearchAndConnectToDevice(true, true, true, true));
            BitConverter.GetBytes(0x12345678u).CopyTo(raw, 0);
            Assert.Equal(DataWriteReturnCodes.Success, comm.WriteDataToModule(raw, InlineSpeedoDataWriteTypes.MasterParm));
            Assert.Equal(ReadMasterParmReturnCodes.ErrorChecksum, comm.GetMasterParmFromDevice(ref mp, true, false));
            Assert.Null(mp);
            Assert.Equal(TestModeReturnCodes.Fail1, comm.RunInternalTest(true, true));

            Assert.False(comm.TestForConnectedInline(serials[1], ref part));
            Assert.Equal(ConnectedDeviceTypes.Unknown, new InterceptorFtdiComm().TestForConnectedInterceptorDevice(serials[0], ref data));
        }

        [Fact]
        public void Pp4IdentifiesAndReadsStatusParametersMapAndSessionRecords()
        {
            string serial = Attach("pp4")[0];
            Pp4FtdiComm pp4 = new Pp4FtdiComm();
            DeviceIdentificationInfoData id = default(DeviceIdentificationInfoData);
            DeviceStatusInfoData status = default(DeviceStatusInfoData);
            DeviceSegmentMemoryMap[] map = null;
            uint firmware = 0;
            byte[] records = null;

            // a handshake that ends in an exception gives the device back
            Pp4FtdiComm failed = new Pp4FtdiComm();
            int events = 0;
            failed.DoEventsWithReturn += message => { if (++events == 3) throw new TimeoutException(); return false; };
            Assert.False(failed.TestForConnectedPP4Device(serial, ref id));

            Assert.True(pp4.TestForConnectedPP4Device(serial, ref id));
            Assert.Equal("PP4-1000", id.PartNumber);
            Assert.Equal(serial, id.SerialNumber);
            Assert.True(pp4.DeviceIsOpen);

            Assert.True(pp4.SendStartLink() && pp4.SendAck() && pp4.UnlockDevice());
            Assert.True(pp4.GetDeviceStatus(ref status));
            Assert.Equal("1PP4STUB000000001", status.CurrentVin);
            Assert.True(pp4.GetDeviceStatus(ref status));
            Assert.Equal("1PP4STUB000000001", status.CurrentVin);
            Assert.Equal("12587341AB", status.CalibrationInfo.Single().CalibrationName.Trim());
            Assert.Equal(0, status.ErrorCount);
            Assert.True(pp4.GetDeviceFirmwareVersion(ref firmware));
            Assert.Equal(0x00020105u, firmware);
            Assert.True(pp4.GetDeviceSegmentMemoryMap(ref map));
            Assert.Equal(new uint[] { 0x100, 0x200, 0x300 }, map.Select(m => m.FileType).ToArray());

            DeviceMemoryMap log = id.MemoryMap.Single(m => m.memoryType == 3);
            log.memorySize = 200;
            Assert.True(pp4.ReadSessionRecordsFromDevice(ref log, ref records));
            Assert.Equal("1PP4STUB000000001", System.Text.Encoding.ASCII.GetString(records, 1, 17));
            Assert.Equal(0xFF, records[199]);
            pp4.CloseDevice(0);
            Assert.False(pp4.DeviceIsOpen);
        }

        [Fact]
        public void TesterBoxIsFoundAmongFtXDevicesAndRunsItsTests()
        {
            string[] serials = Attach("nitrous", "testerbox");
            React_TesterBox_FtdiComm box = new React_TesterBox_FtdiComm();

            Assert.Equal(ConnectToDeviceReturnCodes.Connected, box.SearchAndConnectToDevice(true, true));
            Assert.Equal(serials[1], box.ConnectedFTDISerialNumber);
            React_TesterBox_FtdiComm.TestBoxWaitResults results = box.ExecuteTestProcedure();
            Assert.Equal(React_TesterBox_FtdiComm.TestResultReturnCodes.TestSuccess, results.TestResultReturnCode);
            Assert.Equal(React_TesterBox_FtdiComm.TestBoxWaitResults.TestResults.AllTestsPassed, results.TestResult);
            Assert.True(box.ResetModule());
            box.DisconnectFromDevice();
            Assert.False(box.FtdiPortIsOpen);
        }

        [Fact]
        public void NitrousTerminalIsListedAndStreamsItsScreens()
        {
            string serial = Attach("nitrous")[0];
            NitrousExpress_TerminalFtdiComm terminal = new NitrousExpress_TerminalFtdiComm();
            NxDataReadEventArgs screen = null;
            ManualResetEvent read = new ManualResetEvent(false);

            Devices device = terminal.GetDeviceLists().Single();
            Assert.Equal(serial, device.SerialNumber);
            Assert.Equal("Com" + device.ComNumber, device.Commport);
            Assert.True(device.ComNumber > 0);

            terminal.DataRead += ea => { if (ea.ClearScreen && ea.Data.Length > 0) { screen = ea; read.Set(); } };
            Assert.True(terminal.OpenForStreaming(serial));
            Assert.True(read.WaitOne(3000));
            terminal.StopStreaming();
            Assert.False(terminal.IsStreaming);
            Assert.StartsWith("NITROUS EXPRESS\r\nBOTTLE 950 PSI", screen.Data);
            Assert.Equal((uint)screen.Data.Length, screen.BytesRead);
        }

        [Fact]
        public void DeviceDetectClassifiesEveryAttachedDevice()
        {
            string[] serials = Attach("inline", "spectrum", "interceptor-app", "pp4", "a1");

            ConnectedDeviceInfo[] devices = new DeviceDetectFtdiComm().GetConnectedDevices();

            Assert.Equal(new[] { PrirovikDeviceTypes.InlineSpeedoCalV1, PrirovikDeviceTypes.InterceptorApp, PrirovikDeviceTypes.PP4,
                                 PrirovikDeviceTypes.Spectrum, PrirovikDeviceTypes.A1 }, devices.Select(d => d.PrirovikDeviceType).ToArray());
            Assert.Equal(new[] { serials[0], serials[2], serials[3], serials[1], serials[4] }, devices.Select(d => d.FtdiSerialNumber).ToArray());
            Assert.Equal("100300", devices[1].DevicePartNumber);
            Assert.Equal("SPX-3000", devices[3].DevicePartNumber);

            // a serial number lookup or a new driver list keeps the count of the loaded list
            SharpFTD2XX port = new SharpFTD2XX(false, SharpFTD2XX.FT_Device.FT_ALL);
            Assert.True(port.LoadDeviceList());
            string serial;
            Assert.True(port.LoadDeviceList(0, out serial));
            Assert.True(port.GetSerialNumber(1, out serial));
            Assert.Equal(5u, port.DeviceCount);
            Assert.Equal(5u, port.CreateDeviceInfoList());
            Assert.Equal(5u, port.DeviceCount);
        }

        [Fact]
        public void SoftwareVersionSplitsIntoApplicationAndCore()
        {
            SoftwareInfo v2 = new SoftwareInfo("3.200.1.7");
            Assert.Equal("3.200", v2.ApplicationVersionString);
            Assert.Equal(0x03C8u, v2.ApplicationVersionUint);
            Assert.True(v2.HasCore);
            Assert.Equal("1.7", v2.CoreVersionString);
            Assert.False(new SoftwareInfo("3.2.0.0").HasCore);
            Assert.Equal("1.200", new SoftwareInfo("1.200").ApplicationVersionString);
        }
    }
}
