using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using IxtaVio.PrirovikPcApplicationUpdateWebService;
using IxtaVio.TunerUpdate1;
using ReactDataManager;
using Xunit;

namespace IxtaVio.Tests
{
    /// <summary>
    /// The program's update web-service calls, through its proxies, against the update stand-in
    /// (stubs/UpdateServer) started here on a copy of its data folder and a free port, the Settings URLs pointing at it
    /// </summary>
    public class UpdateServiceTests : IDisposable
    {
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "updsrv-" + Guid.NewGuid().ToString("N"));
        private readonly UpdateServer.Server mServer;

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
            Properties.Settings.Default["IxtaVio_TunerUpdate1_TunerUpdate1Service"] = "http://localhost:" + port + "/TunerUpdate1.asmx";
            Properties.Settings.Default["IxtaVio_PrirovikPcApplicationUpdateWebService_PcApplicationUpdate"] = "http://localhost:" + port + "/PcApplicationUpdate.asmx";
        }

        public void Dispose()
        {
            mServer.Stop();
            Directory.Delete(mFolder, true);
        }

        // as frmRtmsMain.EnableProxy and the callers set it up
        private static TunerUpdate1Service Proxy()
        {
            var us = new TunerUpdate1Service();
            us.S_HeaderValue = new S_Header { Username = "YOUR_SERVICE_USERNAME", Password = "YOUR_SERVICE_PASSWORD" };
            return us;
        }

        [Fact]
        public void ApplicationUpdateCheckOffersANewerVersionAndServesItsFiles()
        {
            var program = typeof(frmRtmsMain).Assembly;
            var version = program.GetCustomAttribute<AssemblyFileVersionAttribute>().Version;
            var guid = program.GetCustomAttribute<System.Runtime.InteropServices.GuidAttribute>().Value;
            var ui = new PcApplicationUpdate().GetApplicationUpdateInformation(guid, version, new ApplicationUpdateInformation());
            Assert.False(ui.UpdateAvailable || ui.MustUpdate);

            var manifest = Path.Combine(mFolder, "manifest.txt");
            File.WriteAllText(manifest, File.ReadAllText(manifest).Replace("ApplicationVersion=" + version, "ApplicationVersion=99.0.0.0"));
            ui = new PcApplicationUpdate().GetApplicationUpdateInformation(guid, version, new ApplicationUpdateInformation());
            Assert.True(ui.UpdateAvailable);
            Assert.Equal("99.0.0.0", ui.LatestVersion);
            Assert.Equal(File.ReadAllBytes(Path.Combine(mFolder, "app", ui.Files[0])),
                new WebClient().DownloadData(ui.UpdateFileWebUrl + "//" + ui.Files[0]));
        }

        [Fact]
        public void ModuleUpdateOffersFirmwareAndTuneUntilTheModuleHoldsThemAndTakesTheReports()
        {
            var us = Proxy();
            Assert.True(us.GetQuickReactUpdateStatus("1234", "2.007"));
            var device = new ReactDeviceInfoWeb { AppVersionString = "2.007", SerialNumber = "1234", RawPersonalityTypeValue = 1031, CurveDataBinary = new byte[720] };
            var details = us.GetReactUpdateDetails(device);
            Assert.True(details.SuccessFlag);
            Assert.Equal("1234", details.Device.SerialNumber);
            Assert.Equal(UpdateStatusMsgs.UpdateIsAvailable, details.UpdateService.ReactUpdateStatusMessage);
            Assert.Equal(new[] { 1030, 1031 }, details.UpdateServiceFileInfo.Select(f => f.FileType));

            // the module after the update: new firmware, the tune written as UpdateModule converts it
            var tune = details.UpdateServiceFileInfo[1].File;
            var set = (RtcDataSet)RtcTools.GetRtcObjectFromFile(ref tune);
            ReactCommTools.ConvertRtcDataSetToByteArray(ref set).CopyTo(device.CurveDataBinary, 128);
            device.AppVersionString = details.UpdateService.CurrentSwPlatformVersionFull;
            details = us.GetReactUpdateDetails(device);
            Assert.Equal(UpdateStatusMsgs.CantUpdateDeviceIsCurrent, details.UpdateService.ReactUpdateStatusMessage);
            Assert.Empty(details.UpdateServiceFileInfo);
            Assert.False(us.GetQuickReactUpdateStatus("1234", device.AppVersionString));

            us.InsertReactUpdateResults(true, 0);
            us.WriteUpdateSessionRecord("End of entry", 1234, new byte[0]);
            Assert.Contains("success=true", File.ReadAllText(Path.Combine(mFolder, "update_results.log")));
            Assert.Contains("End of entry", File.ReadAllText(Path.Combine(mFolder, "update_sessions.log")));
        }

        [Fact]
        public void StockTuneDownloadGivesTheCurveSetOfThatPersonality()
        {
            var us = Proxy();
            Assert.True(us.PingWebServer());
            var path = Path.Combine(mFolder, "Tow_Prirovik_Stock.rds");
            File.WriteAllBytes(path, us.GetReactStockTuneFile(1032));
            Assert.Equal(1032, ((RtcDataSet)RtcTools.GetRtcObjectFromFile(path)).CurveSetType);
            Assert.Null(us.GetReactStockTuneFile(1040));
        }

        [Fact]
        public void VideoUrlPointsAtThePageTheServerServes()
        {
            Assert.Contains("<html>", new WebClient().DownloadString(Proxy().GetReactVideoUrl(1)));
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
            var us = Proxy();
            var details = new ReactTunningOptPcSoftwareErrorDetails { MethodName = "UpdateModule", ExceptionText = "ExMsg: <none>", WebSvcUrl = us.Url };
            details.WebSvcVersion = us.GetHtDaoVersion();
            us.ReportRendaNexOptException(details);
            var log = File.ReadAllText(Path.Combine(mFolder, "exceptions.log"));
            Assert.Contains("MethodName: UpdateModule", log);
            Assert.Contains("ExceptionText: ExMsg: <none>", log);
            Assert.Contains("WebSvcVersion: " + details.WebSvcVersion, log);
        }
    }
}
