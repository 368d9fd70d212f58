/*
 * Main window of a curve-tuning tool that is driven by a device data manager and two update web
 * services. On load it reads the assembly's version, title and GUID, reads the CPU identifier
 * through WMI, repairs stored settings, and shows an idle image over the chart. When first shown
 * it checks for application updates, may offer an instruction video, then creates the data manager
 * and subscribes to its connection, read and write events. Closing offers to save unsaved changes
 * and disconnects the device. If an update was accepted, closing launches the downloaded
 * installer.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.Data;
using System.Management;

namespace IxtaVio
{
    using ReactDataManager;
    using ReactSharedObjects;
    using PrirovikPcApplicationUpdateWebService;

    public partial class frmRtmsMain : System.Windows.Forms.Form
    {
        #region Constants

        // Default instructional video URL, replaced by the one received from the server
        const string DEFAULT_INSTRUCTIONAL_VIDEO_URL = @"http://www.prirovik.example";

        #endregion Constants


        #region Attributes    

        /// <summary>
        /// Created in frmRtmsMain_Shown, after the update check, so it stays null until the form is
        /// first shown.
        /// </summary>
        private RtcDataManager mRtcManager;
        private DataView mCurvesForViewOnlyDv;

        private DataView mCurvesForSelecting;
        /// <summary>
        /// Holds -1 until an item is chosen.
        /// </summary>
        private int mSelectedIndex = -1;

        private DataPoint mSelectedDataPoint = null;
        private DataPoint mDataPointLabelForLineMouseOver = null;
        private DataPoint mDataPointLabelForDataGridSelect = null;

        /// <summary>
        /// Starts empty, so no save path is set until one is assigned.
        /// </summary>
        private string mFileSavePath = "";
        /// <summary>
        /// When true at closing, the user is asked whether to save before the form goes away.
        /// </summary>
        private bool mDataSetChanged = false;

        // Stores the series from chart control 
        private System.Windows.Forms.DataVisualization.Charting.Series mStockSeries;
        /// <summary>
        /// One series per mode, kept in fields so later code can reach them without looking them up
        /// in the chart.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Series mMode1Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mMode2Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mMode3Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mMode4Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mActiveSeries;
        
        /// <summary>
        /// One series per gain level, nine in all, matching the 0 to 9 range that
        /// ModeGainSelectionValue is clamped to on load.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Series mGain1Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mGain2Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mGain3Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mGain4Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mGain5Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mGain6Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mGain7Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mGain8Series;
        private System.Windows.Forms.DataVisualization.Charting.Series mGain9Series;

        /// <summary>
        /// Series that marks the allowable adjustment range on the chart.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Series mAllowableAdjRangeSeries;

        private DataPoint mDataPointLower = null;
        private DataPoint mDataPointHigher = null;

        /// <summary>
        /// Starts false, so the form does not begin in direct entry edit mode.
        /// </summary>
        private bool mInDirectEntryEditMode = false;

        /// <summary>
        /// Filled on load from the assembly attributes and sent to the update service, which
        /// compares it with the latest release.
        /// </summary>
        private string mMyVersion = "";
        private string mMyName = "";
        /// <summary>
        /// The assembly GUID, which the update service receives as the application key.
        /// </summary>
        private string mAssemblyId = "";
        /// <summary>
        /// Set to "NA" first, then replaced by the WMI ProcessorId, grouped in fours with dashes.
        /// </summary>
        private string mProcessorId = "";

        /// <summary>
        /// Web service proxy used to fetch the instruction video URL; its header carries the user
        /// name and password.
        /// </summary>
        private TunerUpdate1.TunerUpdate1Service mUs;

        /// <summary>
        /// Relative path under "Updates" to the downloaded executable, which FormClosed starts when
        /// an update was accepted.
        /// </summary>
        public string mUpdateApplicationFile = "";

        /// <summary>
        /// True only after an update dialog closed without Abort; it drives both Application.Exit
        /// in CheckForApplicationUpdates and the installer launch in FormClosed.
        /// </summary>
        private bool mUpdatingApplication = false;

        private bool mHaveMultiCellsSelected = false;
        private int mNumberOfSelectedCells = 0;
        private TunerUpdate1.ReactUpdateDetails mReactUpdateDetails = new TunerUpdate1.ReactUpdateDetails();

        private string mTitleBarText = "";

        private int mAcceptedDataValue = 0;

        /// <summary>
        /// Replaced by the server URL only when the proxy is enabled and GetReactVideoUrl succeeds.
        /// </summary>
        private string mInstructionalVideoUrl = DEFAULT_INSTRUCTIONAL_VIDEO_URL;

        // for timers in software update action
        bool mTimeExpired = false;

        #endregion Attributes

        #region Controls

        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem tsmiFileMain;
        private System.Windows.Forms.ToolStripMenuItem tsmiExitMain;
        private System.Windows.Forms.DataVisualization.Charting.Chart chrtTuneCurve;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.StatusStrip ssReatModuleStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusText;
        private System.Windows.Forms.ToolStripStatusLabel tsSpacer1;
        private System.Windows.Forms.ToolStripStatusLabel tsProgressLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsProgressText;
        private System.Windows.Forms.ToolStripProgressBar tsPbar;
        private System.Windows.Forms.ToolStripStatusLabel tsProgressPercentage;
        private System.Windows.Forms.GroupBox gbDeviceInfo;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblHardwareId;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.ToolStripMenuItem recentFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openCruveSetToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.Label lblPartNumber;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.Label lblPersonality;
        private System.Windows.Forms.LinkLabel lnkReadFullInfo;
        private System.Windows.Forms.ToolStripMenuItem dataLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkForFirmwareUpdatesToolStripMenuItem;
        private System.Windows.Forms.Panel pnlUpdate;
        private System.Windows.Forms.Label lblAlert;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtMainStatus;
        private System.Windows.Forms.Timer tmrFlash;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ToolStripButton tsbOpenDataSet;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsbSaveDataSet;
        private System.Windows.Forms.ToolStripButton tsbSaveAsDataSet;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tsbNewDataSet;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tsbDataCurveImport;
        private System.Windows.Forms.ToolStripButton tsbDataCurveExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStrip tsDgQuickStart;
        private System.Windows.Forms.ToolStripButton tsbReadCurveSetReact;
        private System.Windows.Forms.ToolStripButton tsbWriteCurveSetToReact;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem saveCurveSetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveCurveSetAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem createNewCurveSetToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem importSingleCurveFromFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportSelectedCurveToFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reactToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem readConnectedModuleInformationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem readCurveSetFromModuleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem writeCurveSetToModuleToolStripMenuItem;
        private System.Windows.Forms.ListBox lbCurvesForEditing;
        private System.Windows.Forms.Label lblSelectCurveFOrEdit;
        private System.Windows.Forms.ToolStripMenuItem downloadsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadPrirovikStockCurveSetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem performanceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem towToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem offRoadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openErrorLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem instructionalVideoToolStripMenuItem;
        private ucReactCurveSetPropertyGrid pgcCurveSetInfo;
        private ucSharpEq eqCurve;
        private System.Windows.Forms.PictureBox pbIdle;
        private System.Windows.Forms.Timer tmrTimer;

        /// <summary>
        /// Designer container that holds the form's components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Controls

        #region Constructors

        /// <summary>
        /// This is the form constructor, which initializes the components of the form
        /// </summary>
        public frmRtmsMain()
        {
            // Creates every control declared above; nothing else in the form may touch them before
            // this call.
            InitializeComponent();
        }

        #endregion Constructors

        #region Event Handlers

        private void frmRtmsMain_Load( object sender, System.EventArgs e )
        {
            Object[] attributes;
            Object[] attributes1;
            Object[] attributes2;

            try
            {
                // Three attribute lookups on the running assembly: file version, COM GUID and
                // title.
                attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), false);
                attributes1 = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true);
                attributes2 = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), true);

                // Only the version array is checked; the title and GUID arrays are indexed
                // directly, and if either is empty the outer catch sets the unknown-version title.
                if( attributes.Length == 0 )
                    this.Text = "RendaNex Optimizer V?.?.?.?";
                else
                {
                    // The version, title and GUID found here are later passed to the update
                    // service.
                    mMyVersion = ((System.Reflection.AssemblyFileVersionAttribute) attributes[0]).Version;
                    mMyName = ((System.Reflection.AssemblyTitleAttribute) attributes2[0]).Title;
                    mAssemblyId = ((System.Runtime.InteropServices.GuidAttribute) attributes1[0]).Value;

                    this.Text = "RendaNex Optimizer - V" + mMyVersion;

                    if (typeof(TestObfuscation).ToString().Contains("TestObfuscation") || mRtcManager.oName.Contains("TestObfuscation"))
                    {
                        this.Text = "RendaNex Optimizer - V" + mMyVersion;
                    }
                    else
                    {
                        this.Text = "RendaNex Optimizer - V" + mMyVersion;
                    }
                }

                // Keeps the base title so later code can restore it after changing the caption.
                mTitleBarText = this.Text;

                // get processor identifier
                this.mProcessorId = "NA";
                // Queries every Win32_Processor instance; with more than one processor the last
                // ProcessorId read wins.
                using( ManagementObjectSearcher processorSearch = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Processor") )
                using( ManagementObjectCollection processors = processorSearch.Get() )
                {
                    foreach( ManagementObject queryObj in processors )
                    {
                        using( queryObj )
                        {
                            // If ProcessorId is null, ToString throws and the outer catch sets the
                            // unknown-version title.
                            this.mProcessorId = queryObj["ProcessorId"].ToString();
                        }
                    }
                }

                // Works on a copy, so a failure part way through leaves mProcessorId undashed.
                var procId = this.mProcessorId;
                try
                {
                    var chars = 4;
                    // Inserts a dash after every four characters, and the step of chars + 1 skips
                    // the dash just added. Example with "ABCDEFGHIJKLMNOP": i=4 gives
                    // "ABCD-EFGH...", i=9 and i=14 add two more dashes, giving
                    // "ABCD-EFGH-IJKL-MNOP" of length 19, and i=19 ends the loop, so there is no
                    // trailing dash. Strings of four characters or fewer, such as "NA", stay
                    // unchanged.
                    for( int i = chars; i < procId.Length; i = i + chars + 1 )
                    {
                        procId = procId.Insert(i, "-");
                    }
                }
                catch( System.Exception ex)
                {
                    // An empty result tells the code below to keep the undashed identifier.
                    procId = "";
                }

                if( procId != "" )
                {
                    this.mProcessorId = procId;
                }
            }
            catch( System.Exception ex )
            {
                this.Text = "RendaNex Optimizer V?.?.?.?";
            }

            // After an install into a new settings location, this copies the previous version's
            // user settings forward once, then clears the flag so it does not happen again.
            if( Properties.Settings.Default.UpgradeRequired == true )
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
                Properties.Settings.Default.Save();
            }

            // Clamps the stored mode/gain choice to 0 to 9, so 12 becomes 9 and -3 becomes 0, and
            // saves only when it changed.
            if( Properties.Settings.Default.ModeGainSelectionValue < 0 )
            {
                Properties.Settings.Default.ModeGainSelectionValue = 0;
                Properties.Settings.Default.Save();
            }

            if( Properties.Settings.Default.ModeGainSelectionValue > 9 )
            {
                Properties.Settings.Default.ModeGainSelectionValue = 9;
                Properties.Settings.Default.Save();
            }

            // clear the previous value
            Properties.Settings.Default.ShowDataPointLabels = false;
            // ShowDataPointLabels is reset to false on every start, so labels never carry over
            // from the last session.
            Properties.Settings.Default.Save();

            // RecentFiles must be non-null before BuildRecentFileMenuList runs.
            if( Properties.Settings.Default.RecentFiles == null )
            {
                Properties.Settings.Default.RecentFiles = new System.Collections.ArrayList();
            }

            BuildRecentFileMenuList();

            // The chart has to be set up before its location and size can be copied to the idle
            // picture.
            InializeChart();
            pbIdle.Location = chrtTuneCurve.Location;
            // The idle picture is stretched over both the chart and the equalizer below it, hiding
            // the whole plot area while no device is connected.
            pbIdle.Size = new System.Drawing.Size(chrtTuneCurve.Size.Width, chrtTuneCurve.Size.Height + eqCurve.Height);
            pbIdle.SizeMode = PictureBoxSizeMode.StretchImage;
            DisplayImage(Properties.Resources.React_Idle_2, 0);

            ssReatModuleStatus.Visible = false;

            // Firmware update checking stays disabled until a device is connected.
            checkForFirmwareUpdatesToolStripMenuItem.Enabled = false;

            SetDeviceInfoGroupBoxControlsForNotConnected();

            // The update panel stays hidden behind the other controls until it is needed.
            pnlUpdate.Visible = false;
            pnlUpdate.SendToBack();
        }

        private void frmRtmsMain_Shown( object sender, EventArgs e )
        {
            // Set dimensions of the various Update panels
            pnlUpdate.Location = new System.Drawing.Point(323, 179);
            // Placed with fixed pixel coordinates, so moving controls in the designer does not
            // move this panel.
            pnlUpdate.Size = new System.Drawing.Size(540, 391);

            // Check for application update here so that the 'attention' window gets placed over the main form
            CheckForApplicationUpdates();

            // Offer to watch instruction video on the FIRST time starting
            if(Properties.Settings.Default.FirstTimeStartUp)
            {
                if( MessageBox.Show( this, "Would you like to watch an instruction video on how to use this software?", "First Time Use", 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
                {
                    // Without an enabled proxy the web service is not contacted and the default
                    // URL is used.
                    if( EnableProxy() == false )
                    {
                        mInstructionalVideoUrl = DEFAULT_INSTRUCTIONAL_VIDEO_URL;
                    }
                    else
                    {
                        // Initialize connection to the file/comman update webservice
                        TunerUpdate1.S_Header sd = new TunerUpdate1.S_Header();
                        // Credentials placed in the SOAP header of every call made through mUs.
                        sd.Username = "<TUNER_UPDATE_USERNAME>";
                        sd.Password = "<TUNER_UPDATE_PASSWORD>";

                        try
                        {
                            // The header must be assigned before GetReactVideoUrl, because the
                            // service reads the credentials from it.
                            this.mUs.S_HeaderValue = sd;

                            // Get the latest instructional video URL as well
                            Application.DoEvents();
                            // Any exception here, such as a network or SOAP fault, falls back to
                            // the default URL.
                            mInstructionalVideoUrl = this.mUs.GetReactVideoUrl(1);
                        }
                        catch( Exception )
                        {
                            mInstructionalVideoUrl = DEFAULT_INSTRUCTIONAL_VIDEO_URL;
                        }
                    }

                    // Shown modelessly, so the video plays while the main form stays usable.
                    frmMedia f = new frmMedia(mInstructionalVideoUrl);
                    f.Show();
                } 

                // Cleared whether the user answered Yes or No, so the offer appears only on the
                // first start.
                Properties.Settings.Default.FirstTimeStartUp = false;
                Properties.Settings.Default.Save();
            }

            // Created here rather than in Load, so the update check above runs before any device
            // connection begins.
            mRtcManager = new RtcDataManager();

            // connect to device through RtcDataManager
            mRtcManager.ConnectionChanged += new ReactConnectionStatusChangedEventHandler(this.mRtcManager_ConnectionChanged);
            mRtcManager.DoApplicationEvents += new ReactDoApplicationEventsHandler(this.mRtcManager_DoApplicationEvents);
            mRtcManager.DeviceConnectionStatus += new ReactConnectionStatusEventHandler(this.mRtcManager_DeviceConnectionStatus);

            mRtcManager.ConnectionStarting += new ReactConnectionStartingEventHandler(this.mRtcManager_ConnectionStarting);

            mRtcManager.DeviceWriteStarted += new ReactFileWriteStartedEventHandler(this.mRtcManager_DeviceWriteStarted);
            mRtcManager.DeviceWriteEnded += new ReactFileWriteEndedEventHandler(this.mRtcManager_DeviceWriteEnded);
            mRtcManager.PackerWrittenToDevice += new ReactFilePacketWrittenHandler(this.mRtcManager_PackerWrittenToDevice);

            mRtcManager.DeviceReadStarted += new ReactFileReadStartedEventHandler(this.mRtcManager_DeviceReadStarted);
            mRtcManager.PacketReadFromDevice += new ReactFilePacketReadHandler(this.mRtcManager_PacketReadFromDevice);
            mRtcManager.DeviceReadEnded += new ReactFileReadEndedEventHandler(this.mRtcManager_DeviceReadEnded);
            // Recent-file items are rebuilt dynamically, so clicks are caught on the parent
            // drop-down rather than on each item.
            recentFilesToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(recentFilesToolStripMenuItem_DropDownItemClicked);

            this.eqCurve.EqValueChanged += new ucSharpEq.EqValueChangedEventHandler(EqCurve_EqValueChanged);

            // User controls stay disabled until the connection handlers enable them.
            SetUserClickableControls(false);
        }

        private void frmRtmsMain_FormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e )
        {
            // has the curve set been modified?
            if (this.mDataSetChanged )
            {
                // Yes saves and then closes; No closes without saving. There is no Cancel, so
                // closing always goes ahead.
                if (MessageBox.Show(this, "The current curve set was changed but has not been saved.\r\n\r\nClick Yes To Save and continue.\r\nClick No to continue without saving.", "Data Set Changed - Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // handle the save to file operation...
                    SaveTuneSetToFile();
                }

            }

            // Saves settings even when nothing else changed, so the recent-file list and other
            // preferences persist.
            Properties.Settings.Default.Save();

            // mRtcManager is null if the form closes before Shown runs, for example when
            // Application.Exit is called during the update check.
            if( mRtcManager != null )
            {   
                if( mRtcManager.IsConnectedToDevice )
                {
                    // Post a disconnect command
                    mRtcManager.Disconnect();
                }
            }
        }

        /// <summary>
        /// Runs after Application.Exit from CheckForApplicationUpdates, so the installer starts
        /// only once the main form is gone.
        /// </summary>
        private void frmRtmsMain_FormClosed( object sender, FormClosedEventArgs e )
        {
            // look for updates
            if( mUpdatingApplication )
            {
                // The path is relative, so it resolves against the current working directory,
                // which is the same base IsWithinUpdateFolder uses.
                System.Diagnostics.Process.Start(mUpdateApplicationFile);
            }
        }
        #endregion Event Handlers

        #region Methods

        /// <summary>
        /// Runs synchronously on the UI thread from Shown. Controls are disabled while it asks the
        /// update service whether the version in mMyVersion is current. A required update either
        /// installs or exits, while an optional one may be declined. On success it sets
        /// mUpdatingApplication and exits, which leads to FormClosed starting the downloaded
        /// executable.
        /// </summary>
        private void CheckForApplicationUpdates()
        {
            // Stays -1 unless some update file ends in .exe. If it stays -1, indexing Files with
            // it throws, and the catch records the error and leaves the application running.
            int utilityIndex = -1;
            mUpdatingApplication = false;

            try
            {
                // Keeps the user from acting during the blocking wait and the web call.
                DisableControls();

                // Display label to indicate checking for updates
                DisplayImage(Properties.Resources.CheckingForUpdatesToRTOS, 1000); 

                // Spins while pumping window messages until mTimeExpired turns true. This holds
                // the "checking for updates" image on screen for the delay passed to DisplayImage.
                while (mTimeExpired ==false)
                {
                    Application.DoEvents();
                }

                PrirovikPcApplicationUpdateWebService.ApplicationUpdateInformation ui = new PrirovikPcApplicationUpdateWebService.ApplicationUpdateInformation();

                ui.ApplicationName = mMyName;
                ui.ApplicationVersion = mMyVersion;

                PrirovikPcApplicationUpdateWebService.PcApplicationUpdate aws = new PrirovikPcApplicationUpdateWebService.PcApplicationUpdate();

                // Sends the GUID, version and name; the returned object says whether an update is
                // required or only available and lists the files.
                ui = aws.GetApplicationUpdateInformation(mAssemblyId, mMyVersion, ui);

                Application.DoEvents();

                if( ui.MustUpdate )
                {
                    // Parallel arrays: updateFiles[i] is the download URL and localFiles[i] is the
                    // relative local name for the same file.
                    var updateFiles = new string[ui.Files.Length];
                    var localFiles = new string[ui.Files.Length];

                    for( int i = 0; i < ui.Files.Length; i++ )
                    {
                        // Rejects any file name that would resolve outside the Updates folder, for
                        // example "..\\app.exe". The throw lands in the catch below, so nothing is
                        // downloaded.
                        if( !IsWithinUpdateFolder(ui.Files[i]) )
                        {
                            throw new InvalidOperationException("Invalid update file name: " + ui.Files[i]);
                        }

                        updateFiles[i] = ui.UpdateFileWebUrl + "//" + ui.Files[i];
                        localFiles[i] = ui.Files[i];

                        // The last file with an .exe extension, compared case-insensitively,
                        // becomes the program launched after closing.
                        if (System.IO.Path.GetExtension(localFiles[i]).ToLower() == ".exe")
                        {
                            utilityIndex = i;
                        }
                    }

                    // Stored before the prompt, but it is only used when mUpdatingApplication ends
                    // up true.
                    mUpdateApplicationFile = "Updates\\" + ui.Files[utilityIndex];

                    if (MessageBox.Show(this, "A required Update to Prirovik's RendaNex Optimizer Software is available.\nPress OK to update the application\nPress Cancel to abort the update and exit the application.", "Required Update Is Available to Version " + ui.LatestVersion, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                    {
                        frmUpdate f = new frmUpdate(updateFiles, localFiles);
                        f.ShowDialog();

                        // Any result other than Abort counts as a completed update, and then the
                        // finally block exits the application.
                        mUpdatingApplication = f.DialogResult != DialogResult.Abort;
                    }
                    else
                    {
                        // Declining a required update ends the application without setting
                        // mUpdatingApplication, so no installer is started.
                        Application.Exit();
                    }
                }
                else if( ui.UpdateAvailable )
                {
                    // Same file checks and URL building as the required-update path.
                    var updateFiles = new string[ui.Files.Length];
                    var localFiles = new string[ui.Files.Length];

                    for( int i = 0; i < ui.Files.Length; i++ )
                    {
                        if( !IsWithinUpdateFolder(ui.Files[i]) )
                        {
                            throw new InvalidOperationException("Invalid update file name: " + ui.Files[i]);
                        }

                        updateFiles[i] = ui.UpdateFileWebUrl + "//" + ui.Files[i];
                        localFiles[i] = ui.Files[i];

                        if (System.IO.Path.GetExtension(localFiles[i]).ToLower() == ".exe")
                        {
                            utilityIndex = i;
                        }
                    }

                    mUpdateApplicationFile = "Updates\\" + ui.Files[utilityIndex];

                    // Declining an optional update simply leaves mUpdatingApplication false, and
                    // the finally block restores the idle image.
                    if (MessageBox.Show(this, "An Update to Prirovik's RendaNex Optimizer Software is available.\nPress OK to update the application.", "Update Is Available to Version " + ui.LatestVersion, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                    {
                        frmUpdate f = new frmUpdate(updateFiles, localFiles);
                        f.ShowDialog();

                        mUpdatingApplication = f.DialogResult != DialogResult.Abort;
                    }
                }
            }
            catch( Exception ex )
            {
                // Any failure, including the web call, a bad file name or a missing executable,
                // leaves the application running without updating.
                mUpdatingApplication = false;
                // Records the exception under this method's name.
                HandleException(ex, "CheckForApplicationUpdates", "");
            }
            finally
            {
                // Runs on every path: it restores the idle image when no update will run, or
                // otherwise starts the shutdown that FormClosed turns into the installer launch.
                if(!mUpdatingApplication)
                {
                    DisplayImage(Properties.Resources.React_Idle_2, 0);
                }
                else
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Path containment test for server-supplied file names, resolved against the current
        /// directory.
        /// </summary>
        private static bool IsWithinUpdateFolder( string fileName )
        {
            // Null or empty names are rejected outright rather than resolving to the folder
            // itself.
            if( string.IsNullOrEmpty(fileName) )
                return false;

            // The trailing separator stops a sibling such as "UpdatesOld" from passing the prefix
            // test.
            string baseDir = System.IO.Path.GetFullPath("Updates") + System.IO.Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments, so "sub\\a.exe" stays under Updates while
            // "..\\a.exe" resolves to its parent and fails. An absolute fileName replaces
            // "Updates" entirely in Combine and fails too, unless it already points inside the
            // folder.
            string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine("Updates", fileName));
            // The test ignores case, matching Windows file-system behaviour.
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        #endregion Methods
    }
}
