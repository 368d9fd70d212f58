using System;
using System.Threading.Tasks;
using FtdiCommunitcationsLib;
using IxnoRix;
using Xunit;

namespace IxtaVio.Tests
{
    // The IxnoRix links over FTDISerial on the FTDI stand-in (stubs/ftd2xx), which attaches the devices
    // FTD2XX_STUB_DEVICES names; tests that change that variable share this collection.
    [Collection("FTD2XX stand-in")]
    public class IxnoRixLinkTests
    {
        const string Devices = "pclink:IXPCL,pclink:IXPCL2,appv2:IXAPP,appv2-silent:IXAPS,appv2-badkey:IXAPK," +
                               "lpc2368:IXLPC,lpc54608:IXL54,testunit-2129:IXT1,testunit-2368:IXT2,testunit-me20:IXT3";

        class NoisySerial : FTDISerial
        {
            public bool CorruptNextChecksum, FailSends, GarbleDigitsAfterJ;
            bool mJSent;

            public override bool SendBuffer(ref byte[] buffer, uint offset, uint buffsize)
            {
                mJSent |= GarbleDigitsAfterJ && buffer[offset] == 'J';
                return !FailSends && base.SendBuffer(ref buffer, offset, buffsize);
            }

            public override bool RecvBuffer(ref byte[] buffer, uint offset, uint buffsize)
            {
                bool ok = base.RecvBuffer(ref buffer, offset, buffsize);
                if (ok && CorruptNextChecksum && buffsize == 2)
                {
                    buffer[offset] ^= 0x5A;
                    CorruptNextChecksum = false;
                }
                for (uint i = offset; ok && mJSent && i < offset + buffsize; i++)
                    if (buffer[i] >= '1' && buffer[i] <= '9')
                        buffer[i] = (byte)'#';
                return ok;
            }
        }

        static T Open<T>(T port, string serial) where T : FTDISerial
        {
            Environment.SetEnvironmentVariable("FTD2XX_STUB_DEVICES", Devices);
            Assert.True(port.OpenPort(serial), port.LastError.ToString());
            return port;
        }

        static PCLink OpenPCLink(FTDISerial port)
        {
            PCLink link = new PCLink(port);
            Assert.True(link.OpenLink(), link.LastError.ToString());
            return link;
        }

        [Fact]
        public void PCLinkOpensAndReadsIdAndSegments()
        {
            FTDISerial port = Open(new FTDISerial(), "IXPCL");
            PCLink link = OpenPCLink(port);

            Assert.Equal("PCL-2368", link.PartID);
            Assert.Equal("IXPCL", link.SerialNumber);
            Assert.Equal("P41", link.HardwareVersion);
            Assert.Equal(921600u, port.PortSpeed);              // the last speed the device offers
            Assert.Equal(256u, link.MaxTransmitSize);
            Assert.Equal(4, link.GetMemorySegments().Length);
            Assert.Equal(0x40000u, link.GetSegmentLength(link.FindSegmentNumberForMemoryType(PCLink.MemoryTypes.FlashExternal)));
            Assert.True(link.IsLPC2368Hardware());

            byte[] image = new byte[4096];
            byte[] first = link.EncryptMainExecutableBuffer(image);
            Assert.True(link.CloseLink());
            Assert.True(link.OpenLink());                       // a new session, with a new seed
            Assert.NotEqual(first, link.EncryptMainExecutableBuffer(image));
            Assert.True(link.CloseLink());
            port.ClosePort();
        }

        [Fact]
        public void PCLinkWritesReadsAndErasesMemory()
        {
            FTDISerial port = Open(new FTDISerial(), "IXPCL");
            PCLink link = OpenPCLink(port);
            byte flash = link.FindSegmentNumberForMemoryType(PCLink.MemoryTypes.FlashExternal);
            byte[] data = new byte[600];
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(i * 7);

            Assert.True(link.Write(ref data, data.Length, 0, flash, 0x20000));
            byte[] back = new byte[610];
            Assert.True(link.Read(ref back, 600, 10, flash, 0x20000));
            Assert.Equal(data, new ArraySegment<byte>(back, 10, 600));
            Assert.True(link.EraseMemory(flash, 0x20000, 300));
            Assert.True(link.Read(ref back, 600, 0, flash, 0x20000));
            Assert.Equal(0xFF, back[299]);
            Assert.Equal(data[300], back[300]);
            Assert.False(link.Read(ref back, 16, 10, flash, 0x3FFF8));         // past the segment's end
            Assert.Equal(HTError.HTERR_LINK_PCL_FAIL, link.LastError);
            Assert.Equal(3u, link.LastLinkError);                             // the device's error code
            link.CloseLink();
            port.ClosePort();
        }

        [Fact]
        public void PCLinkParametersStatusLayoutDiagnosticAndDeviceId()
        {
            FTDISerial port = Open(new FTDISerial(), "IXPCL2");
            PCLink link = OpenPCLink(port);
            byte flash = link.FindSegmentNumberForMemoryType(PCLink.MemoryTypes.FlashExternal);

            byte[] value = { 1, 2, 3 };
            Assert.True(link.SetParameter(0x0200, 3, ref value, 0));
            byte[] read = null;
            Assert.Equal(3, link.GetParameter(0x0200, ref MemoryHandler.NullByteArray, ref read, 0));
            Assert.Equal(value, read);

            byte[] cal = new byte[16];
            MemoryHandler.SetStringInBuffer(ref cal, 0, "CAL12345678901");
            Assert.True(link.Write(ref cal, cal.Length, 0, flash, 0));
            PCLink.ProgrammerStatus status = new PCLink.ProgrammerStatus();
            Assert.True(link.GetProgrammerStatus(ref status));
            Assert.Equal("1PCLSTUB000000001", status.VIN);
            Assert.Equal(1, status.CalCount);
            Assert.Equal("CAL12345678901", status.CalInfo[0].CalID);
            Assert.Equal(0, status.ErrorCount);

            PCLink.MemorySubSegment[] layout = link.GetMemoryLayout();
            Assert.Equal(2, layout.Length);
            Assert.Equal(0x10000u, layout[1].StartAddress);
            Assert.True(link.DiagnosticTest());

            Assert.True(link.SetDeviceID("PCL-9000", "SN777"));
            Assert.True(link.GetDeviceID());
            Assert.Equal("SN777", link.SerialNumber);
            Assert.True(link.CloseLink());
            port.ClosePort();
        }

        [Fact]
        public void APPV2LinkOpensAndServesConfigOutputsAndReset()
        {
            FTDISerial port = Open(new FTDISerial(), "IXAPP");
            APPV2Link link = new APPV2Link(port);

            Assert.True(link.OpenLink(), link.LastError.ToString());
            Assert.Equal(125000u, port.PortSpeed);
            Assert.Equal(1023u, link.ConfigParameters.InputValueMax);
            Assert.Equal(4.5f, link.ConfigParameters.APPSignalVoltageMax);
            Assert.True(link.Ping());

            byte[] map = new byte[0x900];
            for (int i = 0; i < map.Length; i++) map[i] = (byte)(i + 1);
            Assert.True(link.WriteConfig(0x700, map, 0x800, 256, true));   // the config offset, not the buffer's, bounds it
            Assert.Equal(new ArraySegment<byte>(map, 0x800, 256), link.ReadConfig(0x700, 256, true));

            Assert.Equal(new ushort[] { 600, 600, 300, 1023 }, link.OutputControl(600));
            Assert.Equal(new byte[] { 0x58, 2, 0x58, 2, 0x2C, 1 }, link.GetStatus());
            Assert.True(link.ResetDevice());
            Assert.True(link.OpenLink());
            port.ClosePort();
        }

        [Fact]
        public void LPCLinkUploadsLoaderAndWritesFlash()
        {
            FTDISerial port = Open(new FTDISerial(), "IXLPC");
            LPCLink link = new LPCLink(port);

            Assert.True(link.OpenLink(), link.LastError.ToString());
            Assert.Equal(LPCLink.LPCProcessorType.LPC2368, link.CPUType);
            Assert.Equal(3, link.BTLHardwareVersion);
            byte[] image = new byte[10000];
            for (int i = 0; i < image.Length; i++) image[i] = (byte)(i % 251);
            Assert.True(link.Write(ref image, image.Length, 0, 0x8000));
            port.ClosePort();
        }

        [Fact]
        public void LPC54608TestCoreGoesToFlashThroughISP()
        {
            FTDISerial port = Open(new FTDISerial(), "IXL54");
            LPCLink link = new LPCLink(port);
            byte[] core = new byte[5000];
            for (int i = 0; i < core.Length; i++) core[i] = (byte)(i * 3);

            Assert.True(link.ISPConnectTo54608());
            Assert.Equal(LPCLink.LPCProcessorType.LPC54608, link.CPUType);
            Assert.True(link.ISPErase());
            Assert.True(link.ISPSendTestCore(ref core));
            port.ClosePort();
        }

        [Fact]
        public void DeviceTestLinkConnectsReadsBoardVersionsAndRunsTests()
        {
            FTDISerial port = Open(new FTDISerial(), "IXT2");
            DeviceTestLink link = new DeviceTestLink(port);

            Assert.True(link.StartTestUnitLink());
            Assert.Equal(4, link.GetBoardHWVersion2368());
            Assert.True(link.PerformPostTest() && link.PerformSDCardTest() && link.PerformFullFlashMemTest() &&
                        link.PerformCANTest() && link.PerformCAN2DWTest() && link.PerformCAN2SWTest() &&
                        link.PerformCCDTest() && link.PerformKeypadTest() && link.PerformSCIEngineATest() &&
                        link.PerformSCITransATest() && link.PerformSCIEngineBTest() && link.PerformSCITransBTest() &&
                        link.PerformDCVoltageTest() && link.PerformFDVoltageTest() && link.PerformGMJ1850VPWTest(false) &&
                        link.PerformFordJ1850PWMTest(false) && link.PerformISO9141Test() && link.PerformLightSensorTest());
            port.ClosePort();

            port = Open(new FTDISerial(), "IXT1");
            link = new DeviceTestLink(port);
            Assert.True(link.StartTestUnitLink());
            Assert.Equal(3, link.GetBoardHWVersion2129());
            port.ClosePort();

            port = Open(new FTDISerial(), "IXT3");
            Assert.Equal(5, new DeviceTestLink(port).StartTestUnitLinkME20());
            port.ClosePort();
        }

        [Fact]
        public void LinksRecoverFromBadChecksumAndReportRejectedKeyAndTimeout()
        {
            NoisySerial noisy = Open(new NoisySerial(), "IXPCL");
            PCLink pcl = OpenPCLink(noisy);
            noisy.CorruptNextChecksum = true;
            Assert.True(pcl.GetDeviceID());                     // the bad reply is sent again
            Assert.False(noisy.CorruptNextChecksum);
            Assert.Equal("PCL-2368", pcl.PartID);
            noisy.FailSends = true;
            Assert.True(Task.Run(() => pcl.CloseLink()).Wait(5000)); // StopLink is tried again for its 0.5 s, no longer
            noisy.ClosePort();

            noisy = Open(new NoisySerial { GarbleDigitsAfterJ = true }, "IXLPC");
            Assert.False(new LPCLink(noisy).OpenLink());            // the ID line after J is not a number
            noisy.ClosePort();

            Assert.False(new APPV2Link().OpenLink());

            FTDISerial port = Open(new FTDISerial(), "IXAPK");
            APPV2Link app = new APPV2Link(port);
            Assert.False(app.OpenLink());
            Assert.Equal(HTError.HTERR_LINK_PCL_FAIL, app.LastError);
            Assert.Equal(2u, app.LastLinkError);                 // InvalidMessageParameter
            port.ClosePort();

            port = Open(new FTDISerial(), "IXAPS");
            app = new APPV2Link(port);
            Assert.True(app.OpenLink(false, false));
            Assert.False(app.Ping());
            Assert.Equal(HTError.HTERR_TIMEOUT, app.LastError);
            port.ClosePort();
        }
    }
}
