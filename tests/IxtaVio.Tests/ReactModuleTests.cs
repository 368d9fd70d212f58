/*
 * Tests RtcDataManager and ReactFtdiComm against a module attached through the FTD2XX_STUB_DEVICES
 * environment variable. Attach sets that variable to a model and a new serial, creates the owner,
 * hooks its connection events and waits for the first poll to connect or fail. Every owner goes
 * into mOwners, and Dispose releases each one so its poller stops before the next test. The class
 * shares the REACT module collection with the window tests, so xUnit runs them one after another
 * instead of letting them compete for the attached module. The tests cover curve set, EEPROM,
 * parameter database, settings and firmware transfers, and modules that fail to connect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using FTD2XX_Net;
using FtdiCommunitcationsLib;
using ReactDataManager;
using ReactSharedObjects;
using Xunit;

namespace IxtaVio.Tests
{
    /// <summary>
    /// The module jobs of RtcDataManager on the stand-in REACT module (stubs/ftd2xx, picked by FTD2XX_STUB_DEVICES).
    /// </summary>
    [Collection("REACT module")]
    public class ReactModuleTests : IDisposable
    {
        /// <summary>
        /// Source of each attached module's serial; Interlocked.Increment keeps the values distinct
        /// even when attaches overlap.
        /// </summary>
        private static int sSerial;
        private readonly List<object> mOwners = new List<object>();

        /// <summary>
        /// Raising the pool's minimum lets many connection attempts start together instead of
        /// waiting for the pool to grow.
        /// </summary>
        static ReactModuleTests()
        {
            // the pollers of all managers made so far may try to connect at once when the device count changes
            ThreadPool.SetMinThreads(64, 64);
        }

        public void Dispose()
        {
            // Runs even when a test fails, so a connected owner never stays on the module.
            foreach (object owner in mOwners)
                Release(owner);
        }

        // Disconnects a manager (or comm) and stops its device poll, so it takes no module of a later test; every
        // test class that makes an RtcDataManager calls it when done
        internal static void Release(object owner)
        {
            // A manager is reached through its private mReactComm field, and a ReactFtdiComm
            // passed in is used directly; any other type fails the cast.
            object comm = owner is RtcDataManager ? Field(owner, "mReactComm") : owner;
            ((ReactFtdiComm)comm).DisconnectFromDevice();
            ((SharpFTD2XX)Field(comm, "mFtdiPort")).PollForDeviceCount = false;
        }

        internal static object Field(object o, string name)
        {
            // Looks only at fields visible on the runtime type, so private fields declared on a
            // base class are not found and a missing name ends in a NullReferenceException.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // Plugs a fresh module of the model in place of the attached one (the device count stays 1, so the
        // pollers of earlier managers see no change) and waits until the new one's first poll has connected or
        // given up. A poller started in the same second may take the module first: then plug in another.
        internal static T Attach<T>(List<object> owners, string model, Func<T> create, Action<T, ReactConnectionStatusChangedEventHandler, ReactConnectionStatusEventHandler> hook, out string outcome)
        {
            // Makes at most three attempts. Getting none or an Unable message means another poller
            // took the module, so a new one is plugged in. Any other outcome, or the third
            // attempt, returns the latest owner and leaves the caller to check the outcome.
            for (int attempt = 0; ; attempt++)
            {
                // Each attempt names a new serial, for example react:RT7, so the module differs
                // from the one earlier pollers saw.
                Environment.SetEnvironmentVariable("FTD2XX_STUB_DEVICES", model + ":RT" + Interlocked.Increment(ref sSerial));
                string last = "none";
                ManualResetEvent done = new ManualResetEvent(false);
                T target = create();
                // Added before waiting, so Dispose releases it even when this attempt is given up.
                owners.Add(target);
                // A connect records connected, and a status text starting with Could not or Unable
                // records that text. Both wake the wait, and any other status is ignored.
                hook(target, ea => { if (ea.IsConnected) { last = "connected"; done.Set(); } },
                    ea => { if (ea.StatusText.StartsWith("Could not") || ea.StatusText.StartsWith("Unable")) { last = ea.StatusText; done.Set(); } });
                // Waits at most 8 seconds; if nothing arrives, last stays none.
                done.WaitOne(8000);
                outcome = last;
                if (!(last == "none" || last.StartsWith("Unable")) || attempt == 2) return target;
            }
        }

        private RtcDataManager Connect(out string outcome, string model = "react")
        {
            // Hooks only the two events Attach listens to; the default model react is one that
            // connects.
            return Attach(mOwners, model, () => new RtcDataManager(), (m, c, s) => { m.ConnectionChanged += c; m.DeviceConnectionStatus += s; }, out outcome);
        }

        private RtcDataManager Connect()
        {
            string outcome;
            RtcDataManager m = Connect(out outcome);
            Assert.Equal("connected", outcome);
            return m;
        }

        private static byte[] Eeprom(RtcDataManager m)
        {
            // Starts empty; the read replaces it by ref with the bytes from the module.
            byte[] ee = new byte[0];
            Assert.True(m.ReadEepromFromModule(ref ee));
            return ee;
        }

        [Fact]
        public void CurveSetWrittenIsReadBackWithProgress()
        {
            RtcDataManager m = Connect();
            List<uint> written = new List<uint>();
            List<int> read = new List<int>();
            // Write progress is cumulative: the 592-byte image goes out as four 128-byte packets
            // and a last one of 80, giving 128, 256, 384, 512 and 592.
            m.PackerWrittenToDevice += ea => written.Add(ea.ActualBytesWritten);
            m.PacketReadFromDevice += ea => read.Add(ea.TotalBytesRead);
            m.CreateNewDataSet(2);
            m.CurveDataSet.Name = "Hauling";
            m.CurveDataSet.CurveDataTables[1].Table.Rows[5]["Output_Delta"] = -7;
            Assert.True(m.WriteDataSetToReactModule());
            Assert.True(m.ReadDataSetFromDevice());
            Assert.Equal(new uint[] { 128, 256, 384, 512, 592 }, written);
            Assert.Equal(592, read[read.Count - 1]);
            Assert.Equal("Hauling", m.CurveDataSet.Name);
            Assert.Equal(1032, m.CurveDataSet.CurveSetType);
            Assert.Equal(-7, m.CurveDataSet.CurveDataTables[1].Table.Rows[5]["Output_Delta"]);

            // The second write sends the raw image of a new Off-Road set, which is not the
            // manager's current set, so the read after it must return type 1033 and the Crawl
            // curve.
            RtcDataSet offRoad = new RtcDataSet(3);
            byte[] file = ReactCommTools.ConvertRtcDataSetToByteArray(ref offRoad);
            Assert.True(m.WriteCurveDataSetFileToReactModule(ref file));
            Assert.True(m.ReadDataSetFromDevice());
            Assert.Equal(1033, m.CurveDataSet.CurveSetType);
            Assert.Equal("Crawl", m.CurveDataSet.CurveDataTables[3].Name);
        }

        [Fact]
        public void EepromAndParameterDatabaseAreReadRaw()
        {
            RtcDataManager m = Connect();
            byte[] ee = Eeprom(m);
            byte[] db = new byte[0];
            Assert.True(m.ReadRawParmAndCurveFromDevice(ref db));
            // The EEPROM image is 240 bytes and starts with the byte 'R'; the parameter database
            // is 720 bytes with the curve set type at offset 144.
            Assert.Equal(240, ee.Length);
            Assert.Equal((byte)'R', ee[0]);
            Assert.Equal(720, db.Length);
            Assert.Equal(1031, BitConverter.ToUInt16(db, 144));
        }

        [Fact]
        public void FirmwareIsWrittenFromBytesAndFromFile()
        {
            RtcDataManager m = Connect();
            List<ReactWriteEndedEventArgs> ends = new List<ReactWriteEndedEventArgs>();
            m.DeviceWriteEnded += ea => ends.Add(ea);
            byte[] image = new byte[300];
            // A fixed seed gives the same 300 bytes on every run. The byte overload and the file
            // overload must each raise DeviceWriteEnded once, with Result true and all 300 bytes
            // written.
            new Random(5).NextBytes(image);
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, image);
            Assert.True(m.WriteApplicationFileToReactModule(ref image));
            Assert.True(m.WriteApplicationFileToReactModule(path));
            File.Delete(path);
            Assert.All(ends, ea => Assert.True(ea.Result && ea.ActualBytesWritten == 300));
            Assert.Equal(2, ends.Count);
        }

        [Fact]
        public void SettingsAreWrittenAndFactoryResetKeepsIdentity()
        {
            RtcDataManager m = Connect();
            Assert.True(m.WriteSerialToReactModule("SN-42"));
            Assert.True(m.WritePartNumberToReactModule("PN-7"));
            Assert.True(m.WritePersonalityTypeToReactModule(1033));
            Assert.True(m.WriteLedAutoOffSettingToModule(LedAutoOffSettings.AutoOffIsOn));
            byte[] ee = Eeprom(m);
            // The serial starts at byte 0 and the part number at byte 15, and personality 1033
            // appears at byte 196, just past byte 195 = 13 * 15. Bit 0 of byte 195 is 1 after the
            // AutoOffIsOn write.
            Assert.Equal("SN-42", System.Text.Encoding.ASCII.GetString(ee, 0, 5));
            Assert.Equal("PN-7", System.Text.Encoding.ASCII.GetString(ee, 15, 4));
            Assert.Equal(1033, BitConverter.ToUInt16(ee, 13 * 15 + 1));
            Assert.Equal(1, ee[13 * 15] & 1);

            // factory settings: the EEPROM is erased, then the serial, part number and personality that the
            // connection found are written back
            string serial = m.ConnectedDeviceInfo.SerialNumber;
            Assert.True(m.ResetModuleToFactorySettings());
            ee = Eeprom(m);
            Assert.Equal(serial, System.Text.Encoding.ASCII.GetString(ee, 0, serial.Length));
            // After the reset, byte 15 reads 0, the personality reads 1031 and bit 0 is 0, so the
            // values written earlier in this test are gone.
            Assert.Equal(0, ee[15]);
            Assert.Equal(1031, BitConverter.ToUInt16(ee, 13 * 15 + 1));
            Assert.Equal(0, ee[13 * 15] & 1);
        }

        [Fact]
        public void DisconnectReportsNoDeviceAndWritesAreRefused()
        {
            RtcDataManager m = Connect();
            ReactConnectionStatusChangedEventArgs change = null;
            m.ConnectionChanged += ea => change = ea;
            m.CreateNewDataSet(1);
            // The handler has already stored change when Disconnect returns, which the asserts
            // rely on; writes then return false instead of throwing.
            m.Disconnect();
            Assert.False(change.IsConnected);
            Assert.Equal(ReactConnectedDeviceTypes.NotSetNotConnected, change.DeviceType);
            Assert.False(m.IsConnectedToDevice);
            Assert.False(m.WriteDataSetToReactModule());
            Assert.False(m.WriteSerialToReactModule("SN-1"));
        }

        [Theory]
        [InlineData("react-silent", "ping")]
        [InlineData("react-badkey", "UnlockDeviceFailure")]
        public void ModuleThatStaysSilentOrRefusesTheKeyIsNotConnected(string model, string failure)
        {
            string outcome;
            // The silent model never answers, so its status text mentions ping, while the other
            // refuses the unlock key. Attach retries on texts starting with Unable, so the outcome
            // checked is that of the last attempt.
            RtcDataManager m = Connect(out outcome, model);
            Assert.Contains(failure, outcome);
            Assert.False(m.IsConnectedToDevice);
            byte[] ee = new byte[0];
            Assert.False(m.ReadEepromFromModule(ref ee));
        }

        [Fact]
        public void UnwrappedCallsWriteTheWholeDatabaseAndClearMapGains()
        {
            string outcome;
            // ReactFtdiComm is attached without a manager, so its raw calls are tested directly.
            ReactFtdiComm comm = Attach(mOwners, "react", () => new ReactFtdiComm(), (c, h, s) => { c.ConnectionChanged += h; c.DeviceConnectionStatus += s; }, out outcome);
            Assert.Equal("connected", outcome);
            byte[] db = new byte[720];
            // The pattern i * 7 + 1 is cut to a byte (byte 40 gives 281 - 256 = 25), so a shifted
            // or dropped byte shows up in the comparison.
            for (int i = 0; i < db.Length; i++) db[i] = (byte)(i * 7 + 1);
            Assert.True(comm.WriteParametersDatabaseToModule(ref db));
            // The image version read back equals the first four bytes of the written database.
            Assert.Equal(BitConverter.ToUInt32(db, 0), comm.GetImageDatabaseVersion());
            Assert.True(comm.ClearDeviceMapGains());
            byte[] back = comm.ReadFullParameterDatabaseFromModule();
            // Clearing the map gains zeroes bytes 10 to 19, so the expected copy is zeroed there
            // too before the whole database is compared.
            Array.Clear(db, 10, 10);
            Assert.Equal(db, back);
            Assert.True(comm.EraseEEPROM());
            // After the erase, all 240 EEPROM bytes read back as zero.
            Assert.Equal(new byte[240], comm.ReadFullEEPROMFromModule());
        }
    }
}
