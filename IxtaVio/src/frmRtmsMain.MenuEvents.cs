/*
 * Handles the main window's menu, toolbar, timer and property-grid events. Most handlers forward a
 * click to a shared routine, so a menu item and a toolbar button with the same purpose run the
 * same code. Several handlers work on the shared mRtcManager data manager and on the
 * mDataSetChanged flag. When a curve-set edit leaves unsaved changes, they mark the window title
 * with an asterisk. Preference changes are written to the application settings and saved
 * immediately, then the graph is refreshed. Exceptions in the dialog, property and video handlers
 * go to HandleException, or fall back to a default, tagged with the handler's name.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using ReactDataManager;
using ReactSharedObjects;

namespace IxtaVio
{
    public partial class frmRtmsMain : Form
    {
        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The advanced-mode flag is captured before the dialog opens so that, after OK, the
            // grid and graph are rebuilt only when that flag actually flipped.
            bool originalAdvancedSetting =
                global::IxtaVio.Properties.Settings.Default.AdvancedModeIsOn;
            try
            {
                frmPreferences f = new frmPreferences();
                if(f.ShowDialog(this)==DialogResult.OK)
                {
                    // The recent-file menu is rebuilt on every OK, whichever preference was
                    // changed.
                    BuildRecentFileMenuList();
                    if(!(global::IxtaVio.Properties.Settings.Default.AdvancedModeIsOn==originalAdvancedSetting))
                    {
                        // Reached only when advanced mode changed: the grid receives the manager
                        // again and the mode-gain overlay is redrawn.
                        pgcCurveSetInfo.SetRtcDataManager(ref mRtcManager);
                        ShowHideModeGainsOnGraph();
                    }
                }
            }
            catch(Exception ex)
            {
                HandleException(ex, "preferencesToolStripMenuItem_Click", "");
            }
        }

        private void recentFilesToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The comparison is lower-cased so ".RDS" also matches. The path is taken as the text
            // after the first space, so "1 tune.rds" becomes "tune.rds". If there is no space,
            // IndexOf gives -1 and Substring(0) keeps the whole text.
            if (e.ClickedItem.Text.ToLower().EndsWith(".rds"))
            {
                string filename = e.ClickedItem.Text.Substring(e.ClickedItem.Text.IndexOf(' ') + 1);
                OpenTuneSetFromRecentFiles(filename);
            }
            else if (e.ClickedItem.Text.ToLower().EndsWith(".rtc"))
            {
            }
        }

        private void openCruveSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenTuneSetFromFile();
        }

        private void saveCurveSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveTuneSetToFile();
        }


        private void saveCurveSetAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save As differs from Save only by clearing mFileSavePath before calling the same
            // save routine.
            mFileSavePath = "";
            SaveTuneSetToFile();
        }

        private void createNewCurveSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewTuneSet();
        }

        private void importSingleCurveFromFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportCurveFromFile();
        }

        private void exportSelectedCurveToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportCurveToFile();
        }

        private void readConnectedModuleInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmModuleInfo f = new frmModuleInfo(ref mRtcManager);
            try
            {
                // On OK the dialog's RtcDataMangerOut output replaces the shared manager, so later
                // reads and writes use the data the dialog returned.
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    mRtcManager = f.RtcDataMangerOut;
                }
            }
            catch(Exception ex)
            {
                HandleException(ex, "readConnectedModuleInformationToolStripMenuItem_Click", "");
            }
            finally
            {
                f.Dispose();
            }
        }

        private void readCurveSetFromModuleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenTuneSetFromDevice();

        }

        private void writeCurveSetToModuleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveTuneSetToModule();
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        private void dataLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataLog();
        }

        private void checkForFirmwareUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateModule();
        }



        /// <summary>
        /// Each tick flips the alert label's visibility, so it blinks at the timer's interval for
        /// as long as the timer runs.
        /// </summary>
        private void tmrFlash_Tick(object sender, EventArgs e)
        {
            if (lblAlert.Visible)
            {
                lblAlert.Visible = false;
            }
            else
            {
                lblAlert.Visible = true;
            }
        }

        private void pgcCurveSetInfo_CurveSetPropertyValueChanged(object sender, ucReactCurveSetPropertyGrid.CurveSetPropertyValueChangedEventArgs ea)
        {

            try
            {
                // The change is routed by property name. Display preferences go to settings and
                // are saved at once. Curve-set values only mark the data set dirty, and only once
                // one has been created.
                switch (ea.PropertyName)
                {
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.ShowDataPointLabels:

                        // NewValue is unboxed to the type each property expects. A mismatched
                        // value throws InvalidCastException, which the catch below passes to
                        // HandleException.
                        global::IxtaVio.Properties.Settings.Default.ShowDataPointLabels = (bool)ea.NewValue;
                        global::IxtaVio.Properties.Settings.Default.Save();

                        if (!(bool)ea.NewValue)
                        {
                            // Turning labels off clears all three label holders; they are passed
                            // by ref so the helper can reset the fields themselves.
                            ClearDataPointLabel(ref mDataPointLabelForDataGridSelect);
                            ClearDataPointLabel(ref mDataPointLabelForLineMouseOver);
                            ClearDataPointLabel(ref mSelectedDataPoint);
                        }
                        else
                        {
                            if (mDataPointLabelForDataGridSelect != null)
                            {
                            }
                        }

                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.ShowModeGainsOnGraph:
                        global::IxtaVio.Properties.Settings.Default.ShowModeGainsOnGraph = (bool)ea.NewValue;
                        global::IxtaVio.Properties.Settings.Default.Save();
                        ShowHideModeGainsOnGraph();
                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.ModeGainValue:
                        global::IxtaVio.Properties.Settings.Default.ModeGainSelectionValue = (int)ea.NewValue;
                        global::IxtaVio.Properties.Settings.Default.Save();
                        ShowHideModeGainsOnGraph();
                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.UsePlusMinusEntryMode:
                        global::IxtaVio.Properties.Settings.Default.UsePlusMinusForDataEdit = (bool)ea.NewValue;
                        global::IxtaVio.Properties.Settings.Default.Save();
                        break; 

                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.GainPotScalar:
                        // Edits made before any data set exists are not flagged as unsaved
                        // changes.
                        if (mRtcManager.DataSetCreated)
                        {
                            mDataSetChanged = true;
                            // The EndsWith check keeps the title from growing to "**" on repeated
                            // edits.
                            if (!this.Text.EndsWith("*"))
                                this.Text = this.Text + "*";

                            // The gain pot scalar also affects the mode-gain overlay, so unlike
                            // the other curve-set values it redraws the graph.
                            ShowHideModeGainsOnGraph();
                        }
                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.DampingFactor:
                        if (mRtcManager.DataSetCreated)
                        {
                            mDataSetChanged = true;
                            if (!this.Text.EndsWith("*"))
                                this.Text = this.Text + "*";
                        }
                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.DampingPostWidth:
                        if (mRtcManager.DataSetCreated)
                        {
                            mDataSetChanged = true;
                            if (!this.Text.EndsWith("*"))
                                this.Text = this.Text + "*";

                        }
                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.CurveNotes:
                        if (mRtcManager.DataSetCreated)
                        {
                            mDataSetChanged = true;
                            if (!this.Text.EndsWith("*"))
                                this.Text = this.Text + "*";
                       }
                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.CurveChanged:

                        mRtcManager.SelectedCurveIndex = (int)ea.NewValue;
                        // The selection handler is detached while the list box is synced. Without
                        // this, setting SelectedValue would fire
                        // LbCurvesForEditing_SelectedIndexChanged and re-enter this selection
                        // logic. It is reattached before the graph is redrawn.
                        lbCurvesForEditing.SelectedIndexChanged -= LbCurvesForEditing_SelectedIndexChanged;
                        lbCurvesForEditing.SelectedValue = (int)ea.NewValue;
                        lbCurvesForEditing.SelectedIndexChanged += LbCurvesForEditing_SelectedIndexChanged;

                        ShowActiveCurveOnGraph();

                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.CurveSetNotes:
                        if (mRtcManager.DataSetCreated)
                        {
                            mDataSetChanged = true;
                            if (!this.Text.EndsWith("*"))
                                this.Text = this.Text + "*";
                        }
                        break;
                    case ucReactCurveSetPropertyGrid.CurvePropertyNames.ViewCurveChanged:
                        // For this property OldValue carries the curve index as an int, and
                        // NewValue carries a bool.
                        ShowViewOnlyGraph((int)ea.OldValue, (bool)ea.NewValue);
                        break;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "pgcCurveSetInfo_CurveSetPropertyValueChanged", "");
            }

        }

        private void tsbOpenDataSet_Click(object sender, EventArgs e)
        {
            OpenTuneSetFromFile();
        }

        private void tsbSaveDataSet_Click(object sender, EventArgs e)
        {
           SaveTuneSetToFile();
        }

        private void tsbSaveAsDataSet_Click(object sender, EventArgs e)
        {
            mFileSavePath = "";
            SaveTuneSetToFile();
        }

        private void tsbNewDataSet_Click(object sender, EventArgs e)
        {
            CreateNewTuneSet();
        }

        private void tsbReadCurveSetReact_Click(object sender, EventArgs e)
        {
            OpenTuneSetFromDevice();
        }

        private void tsbWriteCurveSetToReact_Click(object sender, EventArgs e)
        {
            SaveTuneSetToModule();
        }

        private void tsbDataCurveImport_Click(object sender, EventArgs e)
        {
            ImportCurveFromFile();
        }

        private void tsbDataCurveExport_Click(object sender, EventArgs e)
        {
            ExportCurveToFile();
        }

        private void performanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item's Tag supplies the numeric argument, paired with the category name.
            // Convert.ToInt32 turns a null Tag into 0 rather than throwing.
            GetPrirovikStockTunes(Convert.ToInt32(performanceToolStripMenuItem.Tag), "Performance");
        }

        private void towToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GetPrirovikStockTunes(Convert.ToInt32(towToolStripMenuItem.Tag), "Tow");
        }

        private void offRoadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GetPrirovikStockTunes(Convert.ToInt32(offRoadToolStripMenuItem.Tag), "OffRoad");
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The about dialog is given mProcessorId and shown modally.
            using (frmAbout f = new frmAbout(mProcessorId))
            {
                f.ShowDialog(this);
            }
        }

        private void openErrorLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The log path is a Logs folder beside the executable. If the file is absent the click
            // does nothing; otherwise the shell opens it with the default program for .txt files.
            string logFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "Logs", "error_log.txt");

            if (System.IO.File.Exists(logFile))
            {
                // Mono starts only executables here, so on Unix the desktop's opener is asked.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    System.Diagnostics.Process.Start("xdg-open", "\"" + logFile + "\"");
                else
                    System.Diagnostics.Process.Start(logFile);
            }
        }

        private void instructionalVideoToolStripMenuItem_Click(object sender, EventArgs e)
        {

            frmMedia f;

            try
            {
                // The default URL is used when EnableProxy returns false, and also when anything
                // in the service call throws, through the bare catch.
                if(!EnableProxy())
                {
                    mInstructionalVideoUrl = DEFAULT_INSTRUCTIONAL_VIDEO_URL;
                }
                else
                {
                    // The web service call is authenticated by a SOAP header, which must be set on
                    // mUs before GetReactVideoUrl is called.
                    TunerUpdate1.S_Header sHeader = new TunerUpdate1.S_Header();
                    sHeader.Username = "<SERVICE_USERNAME>";
                    sHeader.Password = "<SERVICE_PASSWORD>";
                    
                    mUs.S_HeaderValue = sHeader;

        
                    // Pending UI messages are processed before the blocking web service call, so
                    // the window repaints first.
                    Application.DoEvents();

                    mInstructionalVideoUrl = mUs.GetReactVideoUrl(1);
                }
            }
            catch
            {
                mInstructionalVideoUrl = DEFAULT_INSTRUCTIONAL_VIDEO_URL;
            }


            // The first-start flag is cleared and saved whichever URL was chosen, so reaching this
            // point always counts as having seen the video.
            global::IxtaVio.Properties.Settings.Default.FirstTimeStartUp = false;
            global::IxtaVio.Properties.Settings.Default.Save();

            f = new frmMedia(mInstructionalVideoUrl);
            // Show rather than ShowDialog keeps the video window non-modal, so the main window
            // stays usable while it plays.
            f.Show();

        }

        private void ucSlider2_Load(object sender, EventArgs e)
        {

        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void tmr3Sec_Tick(object sender, EventArgs e)
        {
            // The tick only sets mTimeExpired. It does not stop the timer or reset the flag.
            mTimeExpired = true;
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            mRtcManager.Disconnect();
        }

        private void tsmiExitMain_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on explicit disposal, not from a
            // finalizer; base.Dispose always runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
