using System;
using System.IO;
using System.Text;
using IxnoRix;
using Xunit;

namespace IxtaVio.Tests
{
    public class IxnoRixTests
    {
        const string Vin = "1FTFW1ET5DFC10312";

        static void Put(byte[] b, int ofs, string s) { MemoryHandler.SetStringInBuffer(ref b, ofs, s); }

        static void Header(byte[] b, int entry, string name, uint blockofs, uint length)
        {
            int ofs = b.Length - 768 + entry * 48;
            Put(b, ofs, name);
            MemoryHandler.SetUInt32InBuffer(ref b, ofs + 36, blockofs);
            MemoryHandler.SetUInt32InBuffer(ref b, ofs + 40, length);
            Put(b, (int)blockofs, name);
        }

        static byte[] Me20Record()
        {
            byte[] b = new byte[1024];
            Header(b, 0, "SESSION VIN START!!!", 0, 54);
            Put(b, 36, Vin);
            Header(b, 1, "CAL_OBJECT START!!!", 64, 80);
            Put(b, 100, "CAL123");
            MemoryHandler.SetUInt32InBuffer(ref b, 136, (uint)ECUType.PowertrainEngineControlModule);
            MemoryHandler.SetUInt32InBuffer(ref b, 140, 0x10005);
            Header(b, 2, "DTC START!!!", 150, 72);
            Put(b, 186, "P0300");
            return b;
        }

        static byte[] Fordv07Record()
        {
            byte[] b = new byte[128];
            b[0] = 7;
            b[1] = 42;
            MemoryHandler.SetUInt16InBuffer(ref b, 2, 0x12);
            Put(b, 4, Vin);
            Put(b, 22, "CALFORD1");
            MemoryHandler.SetUInt16InBuffer(ref b, 54, 0x4123);
            MemoryHandler.SetUInt16InBuffer(ref b, 56, 0xFFFF);
            b[70] = 0x05; // selections 0 and 2
            b[78] = 3;
            b[79] = 9;
            return b;
        }

        [Fact]
        public void ME20SessionRecordIsRead()
        {
            byte[] b = Me20Record();
            SessionEntry s = SessionEntry.CreateFromME20SessionRecord(ref b);
            Assert.Equal(Vin, s.CurrentVIN);
            SessionCalEntry cal = Assert.Single(s.CurrentCalibrations);
            Assert.Equal("CAL123", cal.CalibrationName);
            Assert.Equal(5u, cal.SegmentNumberID);
            Assert.True(cal.CalibrationSupported);
            Assert.False(cal.Readable); // engine ECU of an ME20 session: write only
            Assert.True(cal.Writable);
            Assert.Equal("P0300", Assert.Single(s.DTCs).DTCValue);
        }

        [Fact]
        public void PP4SessionRecordVersion7IsRead()
        {
            byte[] b = Fordv07Record();
            SessionEntry s = SessionEntry.CreateFromPP4SessionRecord(ref b, 0);
            Assert.Equal(7u, s.Version);
            Assert.Equal(42u, s.SessionNumber);
            Assert.Equal("0012", Assert.Single(s.Errors).ErrorValue);
            Assert.Equal(Vin, s.CurrentVIN);
            Assert.Equal("CALFORD1", Assert.Single(s.CurrentCalibrations).CalibrationName);
            Assert.Equal("C0123", Assert.Single(s.DTCs).DTCValue);
            Assert.Equal(new uint[] { 3, 9 }, s.SelectionOptions);
        }

        [Fact]
        public void PP4GMSessionRecordVersion6KeepsTheSelectedOptionsOnly()
        {
            byte[] b = new byte[128];
            b[0] = 6;
            b[1] = 17;
            b[20] = 0x81; // selections 0 and 7
            b[28] = 3;
            b[29] = 9;
            MemoryHandler.SetUInt16InBuffer(ref b, 60, 0x4123);
            SessionEntry s = SessionEntry.CreateFromPP4SessionRecord(ref b, 0);
            Assert.Equal(17u, s.SessionNumber);
            Assert.Equal(new uint[] { 3, 9 }, s.SelectionOptions);
            Assert.Equal("C0123", Assert.Single(s.DTCs).DTCValue);
        }

        [Fact]
        public void UserQuestionSelectionIsLoadedFromQuestionFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllLines(Path.Combine(dir, "Q_007.txt"), new[] { "TITLE = \"Tire size\"", "OPTION = 0 1.0 Stock", "OPTION = 1 2.5 \"35 inch\"" });
                byte[] b = new byte[12];
                MemoryHandler.SetUInt32InBuffer(ref b, 0, 7);
                MemoryHandler.SetUInt32InBuffer(ref b, 4, 1);
                MemoryHandler.SetFloat32InBuffer(ref b, 8, 2.5f);
                ME2UserQuestionSelection q = new ME2UserQuestionSelection(dir, b, 0);
                Assert.Equal("Tire size", q.QuestionTitle);
                Assert.Equal("35 inch", q.SelectionString);
                Assert.Equal(2.5f, q.SelectionValue);

                MemoryHandler.SetUInt32InBuffer(ref b, 0, 8); // no Q_008.txt
                q = new ME2UserQuestionSelection(dir, b, 0);
                Assert.Equal(8u, q.QuestionID);
                Assert.Equal("", q.QuestionTitle);
                Assert.Equal("", q.SelectionString);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MemoryHandlerChecksumsAndBufferValues()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            byte[] text = Encoding.ASCII.GetBytes("x123456789");
            Assert.Equal(0xCBF43926u, MemoryHandler.CalculateArrayCRC(text, 1, 9, table));
            Assert.Equal(477u, MemoryHandler.CalculateArrayChecksum(ref text, 1, 9));

            byte[] b = new byte[16];
            MemoryHandler.SetUInt32InBuffer(ref b, 0, 0x12345678);
            MemoryHandler.SetUInt16InBufferBE(ref b, 4, 0xABCD);
            MemoryHandler.SetFloat32InBuffer(ref b, 6, -1.25f);
            MemoryHandler.SetStringInBuffer(ref b, 10, "OK");
            Assert.Equal(0x78, b[0]);
            Assert.Equal(0x12345678u, MemoryHandler.GetUInt32FromBuffer(ref b, 0));
            Assert.Equal(0x78563412u, MemoryHandler.GetUInt32FromBufferBE(ref b, 0));
            Assert.Equal(0xCDABu, MemoryHandler.GetUInt16FromBuffer(ref b, 4));
            Assert.Equal(-1.25f, MemoryHandler.GetFloat32FromBuffer(ref b, 6));
            Assert.Equal("OK", MemoryHandler.GetStringFromBuffer(ref b, 10));
        }

        [Fact]
        public void APPV2ParametersAndMapImage()
        {
            byte[] b = new byte[34];
            MemoryHandler.SetUInt16InBuffer(ref b, 2, 1023);
            MemoryHandler.SetFloat32InBuffer(ref b, 8, 5.0f);
            MemoryHandler.SetUInt16InBuffer(ref b, 14, 1023);
            MemoryHandler.SetFloat32InBuffer(ref b, 20, 5.0f);
            MemoryHandler.SetUInt16InBuffer(ref b, 24, 10);
            MemoryHandler.SetFloat32InBuffer(ref b, 26, 0.5f);
            MemoryHandler.SetFloat32InBuffer(ref b, 30, 4.5f);
            APPV2ConfigParameters p = new APPV2ConfigParameters();
            Assert.True(p.SetParametersFromBuffer(b, 0));
            Assert.Equal(1023u, p.InputValueMax);
            Assert.Equal(5.0f, p.OutputVoltageMax);
            Assert.Equal(10u, p.OutputDelta);
            Assert.Equal(4.5f, p.APPSignalVoltageMax);

            APPV2Map map = new APPV2Map();
            map.ID = 3;
            map.Items.Add(new APPV2MapItem(0.5f, 0.5f));
            map.Items.Add(new APPV2MapItem(4.5f, 4.0f));
            Assert.Equal(new byte[] { 0x46, 2, 3, 0, 2, 0xA5, 0x66, 0, 0x66, 0, 0x98, 3, 0x32, 3 }, map.ConvertToBinaryImage(p));
        }

        [Fact]
        public void DeviceIdentityFromBothRecordKinds()
        {
            byte[] u = new byte[76];
            Put(u, 12, "PN-100");
            Put(u, 28, "SN123");
            DeviceIdentity id = new DeviceIdentity();
            id.SetIdentityFromHTUpdateStructure(ref u, 0);
            Assert.Equal("PN-100", id.Part);
            Assert.Equal("SN123", id.Serial);
            Assert.Equal("N/A", id.ApplicationVersion);

            byte[] img = new byte[13696];
            Put(img, 1152, "PN-200");
            Put(img, 1184, "SN456");
            Put(img, 1280, "6.0.3.1.5");
            uint[] words = { 1248, 4, 1252, 5, 1262, 1, 1266, 2, 1312, 7, 1316, 8, 1326, 9, 1330, 1 };
            for (int i = 0; i < words.Length; i += 2)
                MemoryHandler.SetUInt32InBuffer(ref img, (int)words[i], words[i + 1]);
            id = new DeviceIdentity();
            id.SetIdentityFromPCLImage(ref img);
            Assert.Equal("PN-200", id.Part);
            Assert.Equal("SN456", id.Serial);
            Assert.Equal("3", id.BootloaderVersion);
            Assert.Equal("5", id.DatabaseVersion);
            Assert.Equal("1.2.3.4.5", id.ApplicationVersion);
            Assert.Equal("9.1.xxx.7.8", id.PriorApplicationVersion);
        }

        [Fact]
        public void LoaderStatusFlagsFollowTheImageWord()
        {
            LoaderStatusFlags f = new LoaderStatusFlags();
            f.SetFromPCLImageWord(0x0211);
            Assert.True(f.CalReader && f.ProgramPCM1 && f.ProgramTCM2);
            Assert.False(f.AllowBTS || f.ProgramTCM1);
            f.CalReader = false;
            f.ForceReInit = true;
            Assert.Equal(0x0214u, f.MaskValue);
        }

        [Fact]
        public void InvalidVinTextIsMarked()
        {
            byte[] b = Fordv07Record();
            b[10] = 0x01;
            Assert.Equal("[INVALID VIN]", SessionEntry.CreateFromPP4SessionRecord(ref b, 0).CurrentVIN);
        }

        [Fact]
        public void ShortBuffersAreRefused()
        {
            byte[] me20 = new byte[1000];
            byte[] pp4 = new byte[127];
            pp4[0] = 7;
            byte[] three = { 1, 2, 3 };
            Assert.Null(SessionEntry.CreateFromME20SessionRecord(ref me20));
            Assert.Null(SessionEntry.CreateFromPP4SessionRecord(ref pp4, 0));
            Assert.Equal(0xFFFFFFFFu, MemoryHandler.GetUInt32FromBuffer(ref three, 0));
            byte[] ones = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            Assert.Equal(new[] { 0, 1, 2, 3 }, MemoryHandler.FindValueInBuffer16(ones, 0, 5, 0xFFFF, 1));
            Assert.Equal(new[] { 0, 1 }, MemoryHandler.FindValueInBuffer32(ones, 0, 5, 0xFFFFFFFF, 1));
            Assert.Equal(0xFFFFFFFFu, MemoryHandler.CalculateArrayCRC(three, 1, 3, new uint[256]));
            Assert.Equal(5u, MemoryHandler.CalculateArrayChecksum(ref three, 1, 10));
            Assert.False(new APPV2ConfigParameters().SetParametersFromBuffer(new byte[33], 0));
            APPV2Map map = new APPV2Map();
            map.Items.Add(new APPV2MapItem(1, 1));
            Assert.Null(map.ConvertToBinaryImage(new APPV2ConfigParameters()));
            Assert.Equal(ME2UserQuestionSelection.InvalidQuestion, new ME2UserQuestionSelection(Path.GetTempPath(), new byte[11], 0).QuestionID);
            DeviceIdentity id = new DeviceIdentity();
            byte[] img = new byte[13695];
            Put(img, 1152, "PN");
            id.SetIdentityFromPCLImage(ref img);
            Assert.Equal("", id.Part);
        }
    }
}
