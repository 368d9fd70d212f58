/*
 * Stand-in for the maker's update web services that RendaNex Optimizer calls: the SOAP 1.1 services
 * TunerUpdate1 (module firmware and tune updates, stock curve sets, video URL, reports) and
 * PcApplicationUpdate (updates of the program itself). A small HttpListener server on 127.0.0.1 that
 * answers the calls of the proxies in IxtaVio/src/TunerUpdate1 and .../PrirovikPcApplicationUpdateWebService
 * from a data folder (manifest.txt, app/, react/; see README.md) and serves that folder's files over HTTP GET.
 * Reports and results are appended to log files in the folder.
 *
 *   mono UpdateServer.exe <data folder> [port]      (port default 8731)
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace UpdateServer
{
    public class Server
    {
        public const string TunerUpdateNamespace = "http://device-update.com/tunerupdate1";
        public const string PcApplicationUpdateNamespace = "http://webservice.example/htpcua";
        public const int FileTypeApplication = 1030;

        private readonly string mFolder;
        private readonly HttpListener mListener = new HttpListener();
        private Thread mThread;

        public Server(string folder, int port)
        {
            mFolder = Path.GetFullPath(folder);
            mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            mListener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: UpdateServer.exe <data folder> [port]");
                Environment.Exit(2);
            }
            var server = new Server(args[0], args.Length > 1 ? int.Parse(args[1]) : 8731);
            server.Start();
            Console.WriteLine("Update stand-in serving " + server.mFolder + " on " + string.Join(" ", server.mListener.Prefixes));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            mListener.Start();
            mThread = new Thread(Serve) { IsBackground = true };
            mThread.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        private void Serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    if (context.Request.HttpMethod == "POST")
                        AnswerSoap(context);
                    else
                        SendFile(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        #region HTTP GET of the folder's files

        private void SendFile(HttpListenerContext context)
        {
            var relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/').Replace("//", "/");
            var path = Path.GetFullPath(Path.Combine(mFolder, relative));
            if (!path.StartsWith(mFolder + Path.DirectorySeparatorChar) || !File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            var data = File.ReadAllBytes(path);
            context.Response.ContentType = path.EndsWith(".html") ? "text/html" : "application/octet-stream";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        #endregion

        #region SOAP

        private void AnswerSoap(HttpListenerContext context)
        {
            var request = new XmlDocument();
            request.Load(context.Request.InputStream);
            var ns = new XmlNamespaceManager(request.NameTable);
            ns.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            var call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns);
            string result;
            var status = 200;
            try
            {
                result = "<" + call.LocalName + "Response xmlns=\"" + call.NamespaceURI + "\">" +
                         Answer(call, "http://" + context.Request.Url.Authority + "/") +
                         "</" + call.LocalName + "Response>";
            }
            catch (Exception ex)
            {
                status = 500;
                result = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) +
                         "</faultstring></soap:Fault>";
            }
            var body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                "<soap:Body>" + result + "</soap:Body></soap:Envelope>");
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// Does the work of one call; returns the inner XML of its response element
        /// </summary>
        private string Answer(XmlElement call, string baseUrl)
        {
            var manifest = ReadManifest();
            var method = call.NamespaceURI + "/" + call.LocalName;

            switch (method)
            {
                case PcApplicationUpdateNamespace + "/GetApplicationUpdateInformation":
                    var version = Arg(call, "version");
                    var latest = manifest["ApplicationVersion"];
                    var available = new Version(latest) > new Version(version);
                    var files = new StringBuilder();
                    foreach (var file in manifest["ApplicationFiles"].Split(new[] {' ', ','}, StringSplitOptions.RemoveEmptyEntries))
                        files.Append(Element("string", file));
                    var info = (XmlElement)call.SelectSingleNode("*[local-name()='updateInformation']");
                    return "<GetApplicationUpdateInformationResult>" +
                           Element("ApplicationVersion", version) +
                           Element("ApplicationName", info == null ? "" : Arg(info, "ApplicationName")) +
                           Element("LatestVersion", latest) +
                           Element("MustUpdate", Bool(available && manifest["ApplicationMustUpdate"] == "true")) +
                           Element("UpdateFilePhysicalPath", Path.Combine(mFolder, "app")) +
                           Element("UpdateFileWebUrl", baseUrl + "app") +
                           "<Files>" + files + "</Files>" +
                           Element("UpdateAvailable", Bool(available)) +
                           "</GetApplicationUpdateInformationResult>";

                case TunerUpdateNamespace + "/GetQuickReactUpdateStatus":
                    return Element("GetQuickReactUpdateStatusResult",
                        Bool(!IsDisabled(manifest, Arg(call, "serialNumber")) && IsOlderFirmware(manifest, Arg(call, "appVersionString"))));

                case TunerUpdateNamespace + "/GetReactUpdateDetails":
                    return "<GetReactUpdateDetailsResult>" + ReactUpdateDetails(manifest, (XmlElement)call.SelectSingleNode("*[local-name()='device']")) +
                           "</GetReactUpdateDetailsResult>";

                case TunerUpdateNamespace + "/GetReactStockTuneFile":
                    var tune = StockTunePath(Arg(call, "tuneId"));
                    return File.Exists(tune) ? Element("GetReactStockTuneFileResult", Convert.ToBase64String(File.ReadAllBytes(tune))) : "";

                case TunerUpdateNamespace + "/GetReactVideoUrl":
                    var url = manifest["Video" + Arg(call, "videoId")];
                    return Element("GetReactVideoUrlResult", url.Contains("://") ? url : baseUrl + url);

                case TunerUpdateNamespace + "/PingWebServer":
                    return Element("PingWebServerResult", "true");

                case TunerUpdateNamespace + "/GetHtDaoVersion":
                    return Element("GetHtDaoVersionResult", ServerVersion);

                case TunerUpdateNamespace + "/InsertReactUpdateResults":
                    AppendLog("update_results.log", "success=" + Arg(call, "success") + " errorCode=" + Arg(call, "errorCode"));
                    return "";

                case TunerUpdateNamespace + "/WriteUpdateSessionRecord":
                    AppendLog("update_sessions.log", "serial=" + Arg(call, "serialNumber") + " attachment bytes=" +
                        Convert.FromBase64String(Arg(call, "attachment")).Length + Environment.NewLine + Arg(call, "sessionLog"));
                    return "";

                case TunerUpdateNamespace + "/ReportRendaNexOptException":
                    var report = new StringBuilder();
                    foreach (XmlElement field in call.SelectSingleNode("*[local-name()='errorDetails']").ChildNodes)
                        report.Append(Environment.NewLine + field.LocalName + ": " + field.InnerText);
                    AppendLog("exceptions.log", report.ToString());
                    return "";
            }
            throw new InvalidOperationException("Unknown call " + method);
        }

        /// <summary>
        /// Compares the module's firmware and tune with the folder's firmware image and stock curve sets
        /// </summary>
        private string ReactUpdateDetails(Dictionary<string, string> manifest, XmlElement device)
        {
            var files = new StringBuilder();
            var hasApplication = IsOlderFirmware(manifest, Arg(device, "AppVersionString"));
            if (hasApplication)
                files.Append(FileInfo(FileTypeApplication, Path.Combine(mFolder, "react", manifest["FirmwareFile"])));

            // The module needs its personality's stock curve set with new firmware, or when the curve set
            // it holds (type at byte 144 of its parameter database) is not of its personality.
            var personality = ushort.Parse(Arg(device, "RawPersonalityTypeValue"));
            var curveData = Convert.FromBase64String(Arg(device, "CurveDataBinary"));
            var tune = StockTunePath(personality.ToString());
            var hasTune = File.Exists(tune) &&
                          (hasApplication || curveData.Length < 146 || BitConverter.ToUInt16(curveData, 144) != personality);
            if (hasTune)
                files.Append(FileInfo(personality, tune));

            var disabled = IsDisabled(manifest, Arg(device, "SerialNumber"));
            return "<Device>" + device.InnerXml + "</Device>" +
                   "<UpdateService>" +
                   Element("ForcedUpdateValue", disabled ? "128" : "0") +
                   Element("ReactUpdateStatusMessage", hasApplication || hasTune ? "UpdateIsAvailable" : "CantUpdateDeviceIsCurrent") +
                   Element("HasApplicationUpdate", Bool(hasApplication)) +
                   Element("HasTuneFileUpdate", Bool(hasTune)) +
                   Element("CurrentSwPlatformVersionFull", manifest["FirmwareVersion"]) +
                   Element("PartNumber", Arg(device, "PartNumber")) +
                   Element("WebSvcVersion", ServerVersion) +
                   Element("DaoLibVersion", ServerVersion) +
                   "</UpdateService>" +
                   "<UpdateServiceFileInfo>" + files + "</UpdateServiceFileInfo>" +
                   Element("SuccessFlag", "true");
        }

        private static string FileInfo(int fileType, string path)
        {
            var data = File.ReadAllBytes(path);
            return "<ReactUpdateFileInfo>" + Element("FileType", fileType.ToString()) + Element("FileName", Path.GetFileName(path)) +
                   Element("FileSize", data.Length.ToString()) + Element("File", Convert.ToBase64String(data)) + "</ReactUpdateFileInfo>";
        }

        /// <summary>
        /// Module versions are "major.minor" with a three digit minor (2.007); newer when the folder's is greater
        /// </summary>
        private static bool IsOlderFirmware(Dictionary<string, string> manifest, string moduleVersion)
        {
            return VersionNumber(manifest["FirmwareVersion"]) > VersionNumber(moduleVersion);
        }

        private static double VersionNumber(string version)
        {
            double value;
            return double.TryParse(version, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static bool IsDisabled(Dictionary<string, string> manifest, string serial)
        {
            return Array.IndexOf(manifest["DisabledSerials"].Split(new[] {' ', ','}, StringSplitOptions.RemoveEmptyEntries), serial) >= 0;
        }

        #endregion

        #region Folder

        private static string ServerVersion
        {
            get { return "UpdateServer stand-in " + typeof(Server).Assembly.GetName().Version; }
        }

        private string StockTunePath(string personality)
        {
            return Path.Combine(mFolder, "react", "stock_" + int.Parse(personality) + ".rds");
        }

        /// <summary>
        /// manifest.txt: key=value lines, # comments; read on every call so edits take effect at once
        /// </summary>
        private Dictionary<string, string> ReadManifest()
        {
            var manifest = new Dictionary<string, string> {{"DisabledSerials", ""}, {"ApplicationFiles", ""}};
            foreach (var line in File.ReadAllLines(Path.Combine(mFolder, "manifest.txt")))
            {
                var eq = line.IndexOf('=');
                if (!line.StartsWith("#") && eq > 0)
                    manifest[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return manifest;
        }

        private void AppendLog(string name, string entry)
        {
            lock (mListener)
                File.AppendAllText(Path.Combine(mFolder, name), DateTime.Now.ToString("s") + " " + entry + Environment.NewLine);
        }

        private static string Arg(XmlElement parent, string name)
        {
            var node = parent.SelectSingleNode("*[local-name()='" + name + "']");
            return node == null ? "" : node.InnerText;
        }

        private static string Element(string name, string value)
        {
            return "<" + name + ">" + SecurityElement.Escape(value) + "</" + name + ">";
        }

        private static string Bool(bool value)
        {
            return value ? "true" : "false";
        }

        #endregion
    }
}
