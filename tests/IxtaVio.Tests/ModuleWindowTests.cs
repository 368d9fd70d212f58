using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxtaVio;
using IxtaVio.Properties;
using ReactDataManager;
using ReactSharedObjects;
using Xunit;

namespace IxtaVio.Tests
{
    // The module jobs of the main window and the data log dialog on the stand-in REACT module (needs a display:
    // xvfb-run). The window's manager is made and hooked up as frmRtmsMain_Shown does, without its prompts.
    [Collection("REACT module")]
    public class ModuleWindowTests : IDisposable
    {
        private readonly List<object> mOwners = new List<object>();
        private readonly frmRtmsMain mForm = new frmRtmsMain();

        // as showing the window does
        public ModuleWindowTests()
        {
            typeof(frmRtmsMain).GetMethod("frmRtmsMain_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mForm, new object[] { mForm, EventArgs.Empty });
        }

        public void Dispose()
        {
            foreach (object owner in mOwners)
                ReactModuleTests.Release(owner);
            Settings.Default.ReadCurveDataOnConnect = false;
            Settings.Default.AutoCheckForUpdatesWhenModuleIsConnected = true;
            mForm.Dispose();
        }

        private T Get<T>(string name)
        {
            return (T)ReactModuleTests.Field(mForm, name);
        }

        internal static void Pump(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 15000)
                Application.DoEvents();
        }

        private RtcDataManager ConnectWindow()
        {
            return ConnectWindow(mForm, mOwners);
        }

        // the module attached while the window runs: the window's manager connects by itself
        internal static RtcDataManager ConnectWindow(frmRtmsMain form, List<object> owners)
        {
            string outcome;
            Settings.Default.AutoCheckForUpdatesWhenModuleIsConnected = false;
            // with a handle the manager's events reach this thread through Invoke, as in the program
            Assert.NotEqual(IntPtr.Zero, form.Handle);
            RtcDataManager m = ReactModuleTests.Attach(owners, "react", () => new RtcDataManager(), (r, c, s) =>
            {
                typeof(frmRtmsMain).GetField("mRtcManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, r);
                r.ConnectionChanged += c;
                r.DeviceConnectionStatus += s;
                r.ConnectionChanged += (ReactConnectionStatusChangedEventHandler)Delegate.CreateDelegate(typeof(ReactConnectionStatusChangedEventHandler), form, "mRtcManager_ConnectionChanged");
            }, out outcome);
            Assert.Equal("connected", outcome);
            Label serial = (Label)ReactModuleTests.Field(form, "lblSerialNumber");
            Pump(() => serial.Text.EndsWith(m.ConnectedDeviceInfo.SerialNumber));
            return m;
        }

        [Fact]
        public void ModuleConnectsFillsTheDevicePanelAndItsCurveSetIsRead()
        {
            Settings.Default.ReadCurveDataOnConnect = true;
            RtcDataManager m = ConnectWindow();

            Assert.EndsWith("Read From Module", mForm.Text);
            Assert.Equal("Serial Number: " + m.ConnectedDeviceInfo.SerialNumber, Get<Label>("lblSerialNumber").Text);
            Assert.Equal("Version: 2.007", Get<Label>("lblVersion").Text);
            Assert.Equal("Board ID: 1", Get<Label>("lblHardwareId").Text);
            Assert.Equal("Personality: REACT Performance", Get<Label>("lblPersonality").Text);
            Assert.Equal(LedAutoOffSettings.AlwaysOn, m.ConnectedDeviceInfo.LedSetting);
            Assert.Equal(OnOff.Off, m.ConnectedDeviceInfo.DataLogging);
            Assert.True(Get<GroupBox>("gbDeviceInfo").Enabled);
            Assert.Equal(4, Get<ListBox>("lbCurvesForEditing").Items.Count);
            // after the read the module commands stay enabled, the write too now that a set is loaded
            Assert.True(Get<ToolStripMenuItem>("reactToolStripMenuItem").Enabled);
            Assert.True(Get<ToolStripButton>("tsbReadCurveSetReact").Enabled);
            Assert.True(Get<ToolStripButton>("tsbWriteCurveSetToReact").Enabled);
        }

        [Fact]
        public void DisconnectButtonShowsNotConnectedAndDisablesModuleCommands()
        {
            ConnectWindow();
            Assert.True(Get<ToolStripButton>("tsbReadCurveSetReact").Enabled);

            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Get<Button>("btnDisconnect"), new object[] { EventArgs.Empty });

            Assert.Equal("Serial Number: Not Connected", Get<Label>("lblSerialNumber").Text);
            Assert.False(Get<GroupBox>("gbDeviceInfo").Enabled);
            Assert.False(Get<ToolStripMenuItem>("reactToolStripMenuItem").Enabled);
            Assert.False(Get<ToolStripButton>("tsbReadCurveSetReact").Enabled);
        }

        [Fact]
        public void DataLogListsTheCurvePointsAndClosesWhileTheModuleSends()
        {
            RtcDataManager m = ConnectWindow();
            m.CreateNewDataSet(1);
            Assert.True(m.WriteDataSetToReactModule());
            Stopwatch sw = Stopwatch.StartNew();
            // a listener as slow as the dialog's list is under Mono, so the module has its next frame ready before
            // the last is handed on; after 20 s it throws, which ends a poll that never returns (the dialog stops)
            m.DataLogDataReceived += ea => { if (sw.ElapsedMilliseconds > 20000) throw new TimeoutException(); Thread.Sleep(25); return true; };
            frmDataLog log = new frmDataLog(ref m);
            ListBox list = (ListBox)log.Controls["lbDataLog"];

            log.Show();
            Pump(() => list.Items.Count >= 52);
            string first = (string)list.Items[0], sixth = (string)list.Items[5], second = (string)list.Items[51];
            log.Close();

            Assert.InRange(sw.ElapsedMilliseconds, 0, 15000);
            Assert.True(log.IsDisposed);
            // the first sweep runs the input from 0 % up in steps of 2 % over the Track curve (mode 1), whose
            // inputs are 0, 3, 6, 9, 12 ...: 10 % falls on its fifth point
            Assert.EndsWith("Mode 1   Data Point 0   (0x00)", first);
            Assert.EndsWith("Mode 1   Data Point 4   (0x04)", sixth);
            // 51 steps later the second sweep starts over the next curve (mode 2, the top bits of the byte)
            Assert.EndsWith("Mode 2   Data Point 0   (0x40)", second);
        }
    }
}
