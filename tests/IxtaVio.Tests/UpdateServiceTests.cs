using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using FtdiCommunitcationsLib;
using IxtaVio.TunerUpdate1;
using ReactDataManager;
using Xunit;

namespace IxtaVio.Tests
{
    /// <summary>
    /// The main window's update jobs against the update stand-in (stubs/UpdateServer) started here on a copy of its
    /// data folder and a free port, the Settings URLs pointing at it (needs a display: xvfb-run)
    /// </summary>
    [Collection("REACT module")]
    public class UpdateServiceTests : IDisposable
    {
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "updsrv-" + Guid.NewGuid().ToString("N"));
        private readonly UpdateServer.Server mServer;
        private readonly List<object> mOwners = new List<object>();
        private readonly frmRtmsMain mForm = new frmRtmsMain();

        public UpdateServiceTests()
        {
            var data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            foreach (var file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
            {
                var copy = mFolder + file.Substring(data.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            mServer = new UpdateServer.Server(mFolder, port);
            mServer.Start();
            // as showing the window does; its settings upgrade on new user settings puts back the shipped URLs
            Call("frmRtmsMain_Load", mForm, EventArgs.Empty);
            Properties.Settings.Default["IxtaVio_TunerUpdate1_TunerUpdate1Service"] = "http://localhost:" + port + "/TunerUpdate1.asmx";
            Properties.Settings.Default["IxtaVio_PrirovikPcApplicationUpdateWebService_PcApplicationUpdate"] = "http://localhost:" + port + "/PcApplicationUpdate.asmx";
        }

        public void Dispose()
        {
            foreach (object owner in mOwners)
                ReactModuleTests.Release(owner);
            Properties.Settings.Default.AutoCheckForUpdatesWhenModuleIsConnected = true;
            Properties.Settings.Default.DefaultCurveSetFilePath = "";
            mForm.Dispose();
            mServer.Stop();
            Directory.Delete(mFolder, true);
        }

        private object Call(string name, params object[] args)
        {
            return typeof(frmRtmsMain).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mForm, args);
        }

        private object Answered(string name, params object[] args)
        {
            return Answered(mForm, name, args);
        }

        // Runs a job of the window, answering each dialog that it waits on with the dialog's default button, as a
        // user who presses Enter
        internal static object Answered(frmRtmsMain form, string name, params object[] args)
        {
            using (var timer = new Timer { Interval = 250 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.AcceptButton != null).ToArray())
                        dialog.AcceptButton.PerformClick();
                };
                timer.Start();
                return typeof(frmRtmsMain).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
            }
        }

        // as frmRtmsMain.EnableProxy and the callers set it up
        private static TunerUpdate1Service Proxy()
        {
            var us = new TunerUpdate1Service();
            us.S_HeaderValue = new S_Header { Username = "YOUR_SERVICE_USERNAME", Password = "YOUR_SERVICE_PASSWORD" };
            return us;
        }

        [Fact]
        public void ModuleUpdateWritesFirmwareAndTuneAndIsNotOfferedAgain()
        {
            RtcDataManager m = ModuleWindowTests.ConnectWindow(mForm, mOwners);
            Assert.Equal("2.007", m.ConnectedDeviceInfo.AppVersionString);
            Assert.True((bool)Call("GetQuicklReactUpdateStatus"));

            Answered("UpdateModule");
            Assert.Contains("Successfully updated REACT!", ((TextBox)ReactModuleTests.Field(mForm, "txtMainStatus")).Text);
            Assert.Contains("success=true", File.ReadAllText(Path.Combine(mFolder, "update_results.log")));
            Assert.True(m.ReadDataSetFromDevice());
            Assert.Equal(((RtcDataSet)RtcTools.GetRtcObjectFromFile(Path.Combine(mFolder, "react", "stock_1031.rds"))).Name, m.CurveDataSet.Name);

            // disconnected, then found again as the device poll finds it: it reports the firmware written to it
            typeof(frmRtmsMain).GetMethod("btnDisconnect_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mForm, new object[] { null, EventArgs.Empty });
            var version = (Label)ReactModuleTests.Field(mForm, "lblVersion");
            Assert.Equal("Version:", version.Text);
            ((ReactFtdiComm)ReactModuleTests.Field(m, "mReactComm")).CheckForConnectedReactModule(0, 1);
            Assert.Equal("Version: 2.010", version.Text);
            Assert.False((bool)Call("GetQuicklReactUpdateStatus"));
        }

        [Fact]
        public void StockCurveSetDownloadIsSavedAndOpened()
        {
            var m = new RtcDataManager();
            mOwners.Add(m);
            typeof(frmRtmsMain).GetField("mRtcManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mForm, m);
            Properties.Settings.Default.DefaultCurveSetFilePath = mFolder;

            Answered("towToolStripMenuItem_Click", null, EventArgs.Empty);

            Assert.True(File.Exists(Path.Combine(mFolder, "Tow_Prirovik_Stock.rds")));
            Assert.Equal(1032, m.CurveDataSet.CurveSetType);
        }

        [Fact]
        public void ApplicationUpdateCheckDownloadsANewerVersionIntoTheUpdatesFolder()
        {
            var updates = Path.GetDirectoryName(Application.ExecutablePath) + "\\Updates";
            var file = Path.Combine(updates, "RendaNexOptimizerUpdate.exe");
            if (Directory.Exists(updates))
                Directory.Delete(updates, true);
            Answered("CheckForApplicationUpdates");
            Assert.False((bool)ReactModuleTests.Field(mForm, "mUpdatingApplication"));

            var manifest = Path.Combine(mFolder, "manifest.txt");
            File.WriteAllText(manifest, File.ReadAllText(manifest).Replace("ApplicationVersion=" + ReactModuleTests.Field(mForm, "mMyVersion"), "ApplicationVersion=99.0.0.0"));
            Answered("CheckForApplicationUpdates");

            Assert.True((bool)ReactModuleTests.Field(mForm, "mUpdatingApplication"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(mFolder, "app", "RendaNexOptimizerUpdate.exe")), File.ReadAllBytes(file));
            Directory.Delete(updates, true);
        }

        [Fact]
        public void HelpMenuVideoShowsTheUrlFromTheServer()
        {
            using (var main = new frmRtmsMain())
            {
                typeof(frmRtmsMain).GetMethod("instructionalVideoToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { null, EventArgs.Empty });
                using (var media = System.Windows.Forms.Application.OpenForms.OfType<frmMedia>().Single())
                    Assert.Equal(Proxy().GetReactVideoUrl(1), media.Controls["lnkVideo"].Text);
            }
        }

        [Fact]
        public void ErrorReportReachesTheServerLog()
        {
            Answered("HandleException", new InvalidOperationException("No module"), "UpdateModule", "");

            var log = File.ReadAllText(Path.Combine(mFolder, "exceptions.log"));
            Assert.Contains("MethodName: UpdateModule", log);
            Assert.Contains("ExceptionText: ExMsg: No module", log);
            Assert.Contains("WebSvcVersion: " + Proxy().GetHtDaoVersion(), log);
        }
    }
}
