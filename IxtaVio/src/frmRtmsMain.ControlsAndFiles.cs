/*
 * Drives the main window's side of the module workflow: it shows and resets status-strip progress
 * for module reads and writes, fills or clears the device details panel, and switches which
 * controls are usable while an operation runs. Device events from mRtcManager may arrive on
 * another thread, so each handler re-enters itself on the UI thread before touching controls.
 * Curve sets pass through mRtcManager for create, open, save, import and export, and every
 * successful load ends in LoadDataSet, which rebinds the curve list and redraws the graph.
 * mFileSavePath, mDataSetChanged and the RecentFiles setting are shared by these routines: a blank
 * path forces a Save As prompt, the changed flag triggers save prompts, and each open or save
 * moves its file to the top of the recent list.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace IxtaVio
{
    public partial class frmRtmsMain : Form
    {
        #region Private Routines

        /// <summary>
        /// Shows the whole status strip and resets the progress bar to a 0–100 scale at zero, so
        /// later progress events can write percentages straight into it; used when both reads and
        /// writes start.
        /// </summary>
        private void SetStausStripForDeviceRead(string StatusText, string ProgessText)
        {
            ssReatModuleStatus.Visible = true;
            tsPbar.Minimum = 0;
            tsPbar.Maximum = 100;
            tsPbar.Value = 0;
            tsPbar.Visible = true;
            tsProgressLabel.Visible = true;
            tsProgressPercentage.Visible = true;
            tsProgressPercentage.Text = "0%";
            tsProgressText.Visible = true;
            tsProgressText.Text = ProgessText;
            tsStatusLabel.Visible = true;
            tsStatusText.Visible = true;
            tsStatusText.Text = StatusText;
        }

        /// <summary>
        /// Hides the status strip and resets the bar to 0 of 100 and its texts to empty, undoing
        /// SetStausStripForDeviceRead after a read or write ends.
        /// </summary>
        private void DisableStausStripForDeviceRead()
        {
            ssReatModuleStatus.Visible = false;
            tsPbar.Minimum = 0;
            tsPbar.Maximum = 100;
            tsPbar.Value = 0;
            tsPbar.Visible = false;
            tsProgressLabel.Visible = false;
            tsProgressPercentage.Visible = false;
            tsProgressPercentage.Text = "0%";
            tsProgressText.Visible = true;
            tsProgressText.Text = "";
            tsStatusLabel.Visible = false;
            tsStatusText.Visible = false;
            tsStatusText.Text = "";
        }

        /// <summary>
        /// Runs only when mRtcManager reports device info; with no info nothing changes, and the
        /// panel keeps whatever state it had.
        /// </summary>
        private void SetDeviceInfoGroupBoxControlsForConnected()
        {
            if (this.mRtcManager.ConnectedDeviceInfo != null)
            {
                try
                {
                    // The update check runs only when the user preference allows it, and the
                    // prompt appears only when GetQuicklReactUpdateStatus returns true.
                    if (Properties.Settings.Default.AutoCheckForUpdatesWhenModuleIsConnected)
                    {
                        if (GetQuicklReactUpdateStatus())
                        {
                            if (MessageBox.Show(this, "An update is available for this module.\r\n\r\nSelect Yes to update the module now.\r\nSelect No to skip the update.\r\nYou can update the module later by selecting Tools -> Check for Firmware Updates from the main menu.\r\nAuto check for module updates can be turned off in Preferences under the Tools menu. ", "An Update Is Available For Your Module", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                UpdateModule();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed update check or update is reported here, but it does not stop the
                    // panel from being filled below.
                    HandleException(ex, "SetDeviceInfoGroupBoxControlsForConnected", "");
                }
                finally
                {
                    // The finally block fills the panel whether or not the update check threw, so
                    // a connected module always shows its Board ID, serial, version, part number
                    // and personality.
                    gbDeviceInfo.Enabled = true;
                    lblHardwareId.Text = "Board ID: " + this.mRtcManager.ConnectedDeviceInfo.HardwareId.ToString();
                    lblSerialNumber.Text = "Serial Number: " + this.mRtcManager.ConnectedDeviceInfo.SerialNumber;
                    lblVersion.Text = "Version: " + this.mRtcManager.ConnectedDeviceInfo.AppVersionString;
                    lblPartNumber.Text = "Part Number: " + this.mRtcManager.ConnectedDeviceInfo.PartNumber;
                    lblPersonality.Text = "Personality: " + this.mRtcManager.ConnectedDeviceInfo.PersonalityDescription;
                    lnkReadFullInfo.Visible = true;
                }
            }
        }

        /// <summary>
        /// Returns the device panel to its disconnected look: disabled, labels with no values, and
        /// the full-info link hidden.
        /// </summary>
        private void SetDeviceInfoGroupBoxControlsForNotConnected()
        {
            gbDeviceInfo.Enabled = false;
            lblHardwareId.Text = "Board ID:";
            lblSerialNumber.Text = "Serial Number: Not Connected";
            lblVersion.Text = "Version:";
            lblPartNumber.Text = "Part Number:";
            lblPersonality.Text = "Personality:";
            lnkReadFullInfo.Visible = false;
        }

        /// <summary>
        /// Shows the curve picker and its label and raises them above overlapping controls when
        /// Enable is true, or hides them and drops them to the back when false.
        /// </summary>
        private void EnableDisableControlsForDatapointDrag(bool Enable)
        {
            this.lblSelectCurveFOrEdit.Visible = Enable;
            this.lbCurvesForEditing.Visible = Enable;
            if (Enable)
            {
                lbCurvesForEditing.BringToFront();
                lblSelectCurveFOrEdit.BringToFront();
            }
            else
            {
                lbCurvesForEditing.SendToBack();
                lblSelectCurveFOrEdit.SendToBack();
            }
        }

        /// <summary>
        /// Hides the status strip and the curve picker with its label, with no matching re-enable
        /// here.
        /// </summary>
        private void DisableControls()
        {
            this.ssReatModuleStatus.Visible = false;
            this.lbCurvesForEditing.Visible = false;
            this.lblSelectCurveFOrEdit.Visible = false;
        }

        /// <summary>
        /// Enable false brings the update panel to the front over the chart and curve list and
        /// disables the menu, exit, disconnect, device panel, curve set grid, quick start strip and
        /// curve list while a module update runs; true reverses the stacking and re-enables them.
        /// </summary>
        private void EnableDisableControlsForModuleUpdate(bool Enable)
        {
            if (Enable)
            {
                this.chrtTuneCurve.BringToFront();
                this.lbCurvesForEditing.BringToFront();
                this.lblSelectCurveFOrEdit.BringToFront();
                this.pnlUpdate.SendToBack();
            }
            else
            {
                this.pnlUpdate.BringToFront();
                this.chrtTuneCurve.SendToBack();
                this.lbCurvesForEditing.SendToBack();
                this.lblSelectCurveFOrEdit.SendToBack();
            }
            this.gbDeviceInfo.Enabled = Enable;
            this.chrtTuneCurve.Enabled = Enable;
            this.btnExit.Enabled = Enable;
            this.btnDisconnect.Enabled = Enable;
            this.mnuMain.Enabled = Enable;
            this.pgcCurveSetInfo.Enabled = Enable;
            this.tsDgQuickStart.Enabled = Enable;
            this.lbCurvesForEditing.Enabled = Enable;

        }

        /// <summary>
        /// Like the module-update variant, but instead of raising an update panel it hides the
        /// chart and curve list during a curve read, and leaves the chart's Enabled state
        /// unchanged.
        /// </summary>
        private void EnableDisableControlsForCurveReadFromModule(bool Enable)
        {
            if (Enable)
            {
                this.chrtTuneCurve.BringToFront();
                this.lbCurvesForEditing.BringToFront();
                this.lblSelectCurveFOrEdit.BringToFront();
            }
            else
            {
                this.chrtTuneCurve.SendToBack();
                this.lbCurvesForEditing.SendToBack();
                this.lblSelectCurveFOrEdit.SendToBack();
            }

            this.gbDeviceInfo.Enabled = Enable;
            this.btnExit.Enabled = Enable;
            this.btnDisconnect.Enabled = Enable;
            this.mnuMain.Enabled = Enable;
            this.pgcCurveSetInfo.Enabled = Enable;
            this.tsDgQuickStart.Enabled = Enable;
            this.lbCurvesForEditing.Visible = Enable;
            this.lblSelectCurveFOrEdit.Visible = Enable;
            this.chrtTuneCurve.Visible = Enable;
        }

        /// <summary>
        /// DisableAll true turns every button and menu item off; false sets each one from the
        /// current state. For example, connected with no curve set: open and read are on, while
        /// save, import, export and write are off until a set exists.
        /// </summary>
        private void SetUserClickableControls(bool DisableAll)
        {
            // A flag that is true only when controls may be enabled; every rule below is combined
            // with it by AND.
            bool lDtManagerObjectExists = !DisableAll;
            try
            {

                tsbOpenDataSet.Enabled = lDtManagerObjectExists;
                // Each menu item copies its toolbar button, so the two stay in step.
                openCruveSetToolStripMenuItem.Enabled = tsbOpenDataSet.Enabled;

                tsbSaveDataSet.Enabled = mRtcManager.DataSetCreated && lDtManagerObjectExists;
                saveCurveSetToolStripMenuItem.Enabled = tsbSaveDataSet.Enabled;

                tsbSaveAsDataSet.Enabled = tsbSaveDataSet.Enabled;
                saveCurveSetAsToolStripMenuItem.Enabled = tsbSaveAsDataSet.Enabled;

                tsbDataCurveImport.Enabled = mRtcManager.DataSetCreated && lDtManagerObjectExists;
                importSingleCurveFromFileToolStripMenuItem.Enabled = tsbDataCurveImport.Enabled;

                tsbDataCurveExport.Enabled = mRtcManager.DataSetCreated && lDtManagerObjectExists;
                exportSelectedCurveToFileToolStripMenuItem.Enabled = tsbDataCurveExport.Enabled;

                tsbReadCurveSetReact.Enabled = mRtcManager.IsConnectedToDevice && lDtManagerObjectExists;
                reactToolStripMenuItem.Enabled = tsbReadCurveSetReact.Enabled;

                // Writing needs both a live module connection and a curve set to send.
                tsbWriteCurveSetToReact.Enabled = mRtcManager.IsConnectedToDevice && mRtcManager.DataSetCreated && lDtManagerObjectExists;
                writeCurveSetToModuleToolStripMenuItem.Enabled = tsbWriteCurveSetToReact.Enabled;

                checkForFirmwareUpdatesToolStripMenuItem.Enabled = mRtcManager.IsConnectedToDevice && lDtManagerObjectExists;

            }
            catch (Exception ex)
            {
                // An exception here can leave some controls updated and others not, since the
                // catch only reports it.
                HandleException(ex, "SetUserClickableControls", "");
            }
        }

        /// <summary>
        /// Puts a percentage and caption on the status strip; values above the bar's maximum are
        /// cut to it, so 130 shows as 100%.
        /// </summary>
        private void UpdateReadWriteProgress(int ProgressValue, string ProgressText)
        {
            try
            {
                if (ProgressValue > tsPbar.Maximum)
                {
                    ProgressValue = tsPbar.Maximum;
                }
                // Values below the bar's Minimum are not clamped; the setter throws, and the catch
                // sends that to HandleException without changing the captions.
                this.tsPbar.Value = ProgressValue;
                this.tsProgressText.Text = ProgressText;
                this.tsProgressPercentage.Text = ProgressValue.ToString() + "%";
            }
            catch (Exception ex)
            {
                HandleException(ex, "UpdateReadProgress", "");
            }

        }
        /// <summary>
        /// Opens the data log dialog modally and passes mRtcManager by reference; afterwards the
        /// form always adopts the dialog's RtcDataMangerOut, whatever result the dialog returned.
        /// </summary>
        private void DataLog()
        {
            frmDataLog lDL = new frmDataLog(ref this.mRtcManager);
            lDL.ShowDialog(this);
            this.mRtcManager = lDL.RtcDataMangerOut;
        }
        #endregion

        #region  Event handlers

        /// <summary>
        /// Every device handler below follows one pattern: when called from another thread, it
        /// re-invokes itself through Invoke, which blocks the caller until the UI thread finishes,
        /// and then touches controls only on the UI thread.
        /// </summary>
        private void mRtcManager_DeviceReadEnded(ReactSharedObjects.ReactReadEndedEventArgs ea)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_DeviceReadEnded(ea);
                    }));
                }
                else
                {
                    DisableStausStripForDeviceRead();
                    // DoEvents makes the status strip repaint at once, even while the read loop
                    // keeps the UI thread busy.
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_DeviceReadEnded", "");
            }
        }

        /// <summary>
        /// Turns each read packet event into an "X of Y bytes" caption plus a percentage; for
        /// example, 512 of 2048 bytes reads "Reading 512 of 2048 bytes" next to the reported
        /// percentage.
        /// </summary>
        private void mRtcManager_PacketReadFromDevice(ReactSharedObjects.ReactFilePacketReadEventArgs ea)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_PacketReadFromDevice(ea);
                    }));
                }
                else
                {
                    string lProgText = "Reading " + ea.TotalBytesRead.ToString() + " of " + ea.TotalBytesToRead.ToString() + " bytes";
                    // The event's PercentageWritten value drives the bar for reads as well as
                    // writes.
                    UpdateReadWriteProgress(ea.PercentageWritten, lProgText);
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_PacketReadFromDevice", "");
            }
        }

        /// <summary>
        /// Opens the status strip at 0% when a read starts, showing the manager's status text and
        /// the total byte count.
        /// </summary>
        private void mRtcManager_DeviceReadStarted(ReactSharedObjects.ReactReadStartedEventArgs ea)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_DeviceReadStarted(ea);
                    }));
                }
                else
                {
                    SetStausStripForDeviceRead(ea.StatusText, "Begin reading " + ea.TotalBytesToRead.ToString() + " bytes");
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_DeviceReadStarted", "");
            }
        }

        /// <summary>
        /// Write counterpart of the packet-read handler: the caption uses the bytes actually
        /// written against the total to write.
        /// </summary>
        private void mRtcManager_PackerWrittenToDevice(ReactSharedObjects.ReactFilePacketWrittenEventArgs ea)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_PackerWrittenToDevice(ea);
                    }));
                }
                else
                {
                    string lProgText = "Writing " + ea.ActualBytesWritten.ToString() + " of " + ea.TotalBytesToBeWritten.ToString() + " bytes";
                    UpdateReadWriteProgress(ea.PercentageWritten, lProgText);
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_PackerWrittenToDevice", "");
            }
        }

        /// <summary>
        /// Hides and resets the status strip when a write ends, through the same routine used after
        /// reads.
        /// </summary>
        private void mRtcManager_DeviceWriteEnded(ReactSharedObjects.ReactWriteEndedEventArgs ea)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_DeviceWriteEnded(ea);
                    }));
                }
                else
                {
                    DisableStausStripForDeviceRead();
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_DeviceWriteEnded", "");
            }
        }

        /// <summary>
        /// Opens the status strip at 0% with the manager's status text and the number of bytes to
        /// write.
        /// </summary>
        private void mRtcManager_DeviceWriteStarted(ReactSharedObjects.ReactWriteStartedEventArgs ea)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_DeviceWriteStarted(ea);
                    }));
                }
                else
                {
                    SetStausStripForDeviceRead(ea.StatusText, "Begin write " + ea.TotalBytesToWrite.ToString() + " bytes");
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_DeviceWriteStarted", "");
            }
        }

        /// <summary>
        /// Sets up the strip for connecting, then makes sure the strip itself is visible.
        /// </summary>
        private void mRtcManager_ConnectionStarting()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_ConnectionStarting();
                    }));
                }
                else
                {
                    SetStausStripForDeviceConnecting();
                    this.ssReatModuleStatus.Visible = true;

                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_ConnectionStarting", "");
            }
        }

        /// <summary>
        /// Copies each connection status message from the manager into the status text label.
        /// </summary>
        private void mRtcManager_DeviceConnectionStatus(ReactSharedObjects.ReactStatusEventArgs ea)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_DeviceConnectionStatus(ea);
                    }));
                }
                else
                {
                    tsStatusText.Text = ea.StatusText;
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_DeviceConnectionStatus", "");
            }
        }

        /// <summary>
        /// Lets the manager ask the UI thread to process pending messages, so the window keeps
        /// responding during long device work.
        /// </summary>
        private void mRtcManager_DoApplicationEvents()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_DoApplicationEvents();
                    }));
                }
                else
                {
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_DoApplicationEvents", "");
            }
        }

        /// <summary>
        /// Runs on every connect or disconnect: it refreshes command availability from the new
        /// state, hides the status strip, and then sets up the device panel.
        /// </summary>
        private void mRtcManager_ConnectionChanged(ReactSharedObjects.ReactConnectionStatusChangedEventArgs ea)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        mRtcManager_ConnectionChanged(ea);
                    }));
                }
                else
                {
                    SetUserClickableControls(false);
                    this.ssReatModuleStatus.Visible = false;
                    if (ea.IsConnected)
                    {
                        // Only the module's full connect (reported as the Bootloader mode) fills the
                        // device panel and may auto-read curves; other modes connect without changing the panel.
                        if (ea.ConnectionMode == ReactSharedObjects.ConnectionModes.Bootloader)
                        {
                            SetDeviceInfoGroupBoxControlsForConnected();
                            if (Properties.Settings.Default.ReadCurveDataOnConnect)
                            {
                                // When the ReadCurveDataOnConnect preference is on, the module's
                                // curve set is read at once after connecting.
                                OpenTuneSetFromDevice();
                            }
                        }
                    }
                    else
                    {
                        SetDeviceInfoGroupBoxControlsForNotConnected();
                    }
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "mRtcManager_ConnectionChanged", "");
            }
        }

        /// <summary>
        /// Moves item to the front of the recent list, drops any entry equal to it ignoring case,
        /// and keeps at most MaxRecentFileCount entries. For example, with [a.rds, B.rds] and item
        /// b.RDS, the joined string becomes "b.RDS;a.rds" and the list becomes [b.RDS, a.rds].
        /// </summary>
        private void AddToRecentFileList(string item)
        {
            // The string starts with the new item, so after the split it is always first.
            string lstrLoop = item;
            try
            {
                for (int x = 0; x < Properties.Settings.Default.RecentFiles.Count; x++)
                {
                    if ((((string)Properties.Settings.Default.RecentFiles[x]).ToLower() != item.ToLower()))
                    {
                        lstrLoop = lstrLoop + ";" + (string)(Properties.Settings.Default.RecentFiles[x]);
                    }
                }

                // The entries are joined with ';' and then split on it again to rebuild the list
                // in order.
                string[] larrTemp = lstrLoop.Split(';');
                Properties.Settings.Default.RecentFiles.Clear();

                // Stops at the smaller of the entry count and MaxRecentFileCount, so older entries
                // past the limit drop off the end.
                for (int x = 0; x < larrTemp.Length && x < Properties.Settings.Default.MaxRecentFileCount; x++)
                {
                    Properties.Settings.Default.RecentFiles.Insert(x, larrTemp[x]);
                }
                // Saving the settings keeps the list for the next run; the menu is then rebuilt
                // from it.
                Properties.Settings.Default.Save();
                BuildRecentFileMenuList();

            }
            catch (Exception ex)
            {
                HandleException(ex, "AddToRecentFileList", "");
            }

        }

        /// <summary>
        /// Removes entries matching item, ignoring case, then saves the settings and rebuilds the
        /// menu.
        /// </summary>
        private void RemoveFromRecentFileList(string item)
        {
            try
            {
                for (int X = 0; X < Properties.Settings.Default.RecentFiles.Count; X++)
                {
                    if ((((string)Properties.Settings.Default.RecentFiles[X]).ToLower() == item.ToLower()))
                    {
                        Properties.Settings.Default.RecentFiles.RemoveAt(X);
                    }
                }
                Properties.Settings.Default.Save();
                BuildRecentFileMenuList();

            }
            catch (Exception ex)
            {
                HandleException(ex, "RemoveFromRecentFileList", "");
            }
        }

        /// <summary>
        /// Rebuilds the Recent Files submenu from settings, with items like "1 C:\sets\a.rds",
        /// showing at most ShowRecentFileCount even when more are stored.
        /// </summary>
        private void BuildRecentFileMenuList()
        {
            try
            {
                // The menu is cleared and refilled only when the stored list exists and has
                // entries.
                if ((Properties.Settings.Default.RecentFiles != null) && (Properties.Settings.Default.RecentFiles.Count > 0))
                {
                    this.recentFilesToolStripMenuItem.DropDown.Items.Clear();
                    for (int lX = 0; lX < Properties.Settings.Default.RecentFiles.Count && lX < Properties.Settings.Default.ShowRecentFileCount; lX++)
                    {
                        this.recentFilesToolStripMenuItem.DropDown.Items.Add((lX + 1).ToString() + " " + (string)Properties.Settings.Default.RecentFiles[lX]);
                    }
                }

            }
            catch (Exception ex)
            {
                HandleException(ex, "BuildRecentFileList", "");
            }
        }

        /// <summary>
        /// Offers to save unsaved changes, then opens the new curve set dialog; the current set is
        /// replaced only when the dialog returns OK and reports a created set.
        /// </summary>
        private void CreateNewTuneSet()
        {
            try
            {
                if (mDataSetChanged)
                {
                    if (MessageBox.Show(this, "The current curve set was changed but has not been saved.\r\n\r\nClick Yes To Save and continue.\r\nClick No to continue without saving.", "Data Set Changed - Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // If the user cancels the save dialog that may open here, creation still
                        // goes ahead without saving.
                        SaveTuneSetToFile();
                    }
                }
                frmCreateNewCurveSet_Simple lFrm = new frmCreateNewCurveSet_Simple(ref mRtcManager);
                var lResult = lFrm.ShowDialog(this);
                if (lResult == DialogResult.OK)
                {
                    if (lFrm.RtcDataMangerOut.DataSetCreated)
                    {
                        // Clearing the path makes the next save ask for a file name instead of
                        // overwriting the previously opened file.
                        mFileSavePath = "";
                        this.mRtcManager = lFrm.RtcDataMangerOut;
                        LoadDataSet();
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "CreateNewTuneSet", "");
            }
        }

        /// <summary>
        /// Shows a loading image, resets the selection to the first curve, binds the curve picker
        /// to the loaded set, draws the active curve, and marks the set unchanged.
        /// </summary>
        private void LoadDataSet()
        {
            try
            {
                DisplayImage(Properties.Resources.LoadingCurveSet, 1000);

                mRtcManager.SelectedCurveIndex = 0;
                // The four series names are set again only when they differ, so each load starts
                // with the standard legend names.
                if (mMode1Series.Name != "Mode1 Output Curve")
                {
                    mMode1Series.Name = "Mode1 Output Curve";
                }
                if (mMode2Series.Name != "Mode2 Output Curve")
                {
                    mMode2Series.Name = "Mode2 Output Curve";
                }
                if (mMode3Series.Name != "Mode3 Output Curve")
                {
                    mMode3Series.Name = "Mode3 Output Curve";
                }
                if (mMode4Series.Name != "Mode4 Output Curve")
                {
                    mMode4Series.Name = "Mode4 Output Curve";
                }
                // The picker lists every current row except the one named Stock, ordered by
                // RtcDataTableIndex; the Name column is shown and RtcDataTableIndex is the value.
                mCurvesForSelecting = new DataView(mRtcManager.CurveDataSet.CurveSetInfoDataTable, "Name <> 'Stock'", "RtcDataTableIndex", DataViewRowState.CurrentRows);
                // The handler is detached while rebinding because changing DataSource and members
                // raises SelectedIndexChanged, which would move SelectedCurveIndex and redraw
                // halfway through the binding.
                lbCurvesForEditing.SelectedIndexChanged -= LbCurvesForEditing_SelectedIndexChanged;
                lbCurvesForEditing.DataSource = mCurvesForSelecting;
                lbCurvesForEditing.ValueMember = "RtcDataTableIndex";
                lbCurvesForEditing.DisplayMember = "Name";
                lbCurvesForEditing.SelectedIndexChanged += LbCurvesForEditing_SelectedIndexChanged;
                ShowActiveCurveOnGraph();
                // A freshly loaded set counts as unchanged, so no save prompt follows until it is
                // edited.
                mDataSetChanged = false;
            }
            catch (Exception ex)
            {
                HandleException(ex, "LoadDataSet", "");
            }

            finally
            {
                // Spins, processing messages, until mTimeExpired becomes true; nothing in the loop
                // sets the flag, so it depends on other code in the form.
                while (!mTimeExpired)
                {
                    Application.DoEvents();
                }
                HideImage();
                // Refreshes command availability, so save, export and write can light up once a
                // set exists.
                SetUserClickableControls(false);
            }
        }

        /// <summary>
        /// Uses the list position as the curve index; this is the position in the filtered, sorted
        /// view, not its RtcDataTableIndex value.
        /// </summary>
        private void LbCurvesForEditing_SelectedIndexChanged(object sender, EventArgs e)
        {
            mRtcManager.SelectedCurveIndex = lbCurvesForEditing.SelectedIndex;
            ShowActiveCurveOnGraph();
        }

        /// <summary>
        /// Replaces characters Windows does not allow in file names. For example, "Race 50% /
        /// Street" becomes "Race 50pct - Street": "/" turns into "-", and then "%" turns into
        /// "pct".
        /// </summary>
        private string CheckAndRepairFileName(string FileNameIn)
        {
            string lstrFileName = "";
            lstrFileName = FileNameIn.Replace("/", "-").Replace("\\", "-").Replace("?", "-").Replace("%", "pct").Replace(">", "gt").Replace("<", "lt").Replace("*", "-").Replace(",", "-").Replace("|", "-").Replace(":", "-");
            return lstrFileName;
        }

        /// <summary>
        /// Suggests a file name from the selected curve's default and custom names, then writes
        /// that single curve as .rdt only if the user confirms the dialog.
        /// </summary>
        private void ExportCurveToFile()
        {
            try
            {
                SaveFileDialog lSfd = new SaveFileDialog();
                lSfd.Title = "Export Selected Curve To File";
                lSfd.Filter = "React Curve File (*.rdt)|*.rdt";
                lSfd.DefaultExt = ".rdt";
                // When the two names match ignoring case, only one is used; otherwise both are
                // joined, as in Mode1 and Tow giving "Mode1-Tow.rdt".
                if (mRtcManager.SelectedDefaultCurveName.ToLower() == mRtcManager.SelectedCustomeCurveName.ToLower())
                {
                    lSfd.FileName = CheckAndRepairFileName(mRtcManager.SelectedDefaultCurveName) + ".rdt";
                }
                else
                {
                    lSfd.FileName = CheckAndRepairFileName(mRtcManager.SelectedDefaultCurveName) + "-" + CheckAndRepairFileName(mRtcManager.SelectedCustomeCurveName) + ".rdt";
                }


                var lDlgResult = lSfd.ShowDialog(this);
                if (lDlgResult == DialogResult.OK)
                {
                    mRtcManager.SaveCurrentDataCurveToFile(lSfd.FileName);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "ExportCurveToFile", "");
            }
        }

        /// <summary>
        /// Saves to mFileSavePath, and asks for a name first only when the path is blank, so a
        /// plain Save overwrites the file the set came from.
        /// </summary>
        private void SaveTuneSetToFile()
        {
            try
            {
                if (mFileSavePath == "")
                {
                    SaveFileDialog lSfd = new SaveFileDialog();
                    lSfd.Filter = "React Curve Set File (*.rds)|*.rds";
                    lSfd.DefaultExt = ".rds";
                    lSfd.Title = "Save React Curve Set To File";
                    // The suggested name is built from the curve set's own name, with characters
                    // that are not allowed replaced.
                    lSfd.FileName = CheckAndRepairFileName(mRtcManager.CurveDataSet.Name) + ".rds";

                    var lDlgResult = lSfd.ShowDialog(this);
                    if (lDlgResult == DialogResult.OK)
                    {
                        mFileSavePath = lSfd.FileName;
                    }
                }
                // Runs only when a path is known; if the user cancelled the dialog, the path is
                // still blank and nothing is saved.
                if (mFileSavePath != "")
                {
                    mRtcManager.SaveCurrentDataSetToFile(mFileSavePath);
                    AddToRecentFileList(mFileSavePath);
                    mDataSetChanged = false;
                    // The title bar shows the base title plus the saved file's name without its
                    // folder.
                    this.Text = mTitleBarText + " - Curve Set File Name: " + System.IO.Path.GetFileName(mFileSavePath);
                }
            }
            catch (Exception ex)
            {
                // Clearing the path after a failure makes the next save ask for a location again.
                mFileSavePath = "";
                HandleException(ex, "SaveTuneSetToFile", "");
            }
        }

        /// <summary>
        /// Prompts to save unsaved changes, lets the user pick a .rds file, and loads it through
        /// mRtcManager; only a successful open updates the recent list, graph and title.
        /// </summary>
        private void OpenTuneSetFromFile()
        {
            try
            {
                if (mDataSetChanged && MessageBox.Show(this, "The current curve set was changed but has not been saved.\r\n\r\nClick Yes To Save and continue.\r\nClick No to continue without saving.", "Data Set Changed - Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SaveTuneSetToFile();
                }

                OpenFileDialog lOfd = new OpenFileDialog();
                lOfd.Title = "Open React Curve Set From File";
                lOfd.Filter = "React Tune Set Files (*.rds)|*.rds";
                lOfd.Multiselect = false;
                lOfd.DefaultExt = ".rds";
                // The default folder is used only when the setting is non-empty and the folder
                // exists; otherwise the dialog picks its own starting folder.
                if (Properties.Settings.Default.DefaultCurveSetFilePath != "")
                {
                    if (System.IO.Directory.Exists(Properties.Settings.Default.DefaultCurveSetFilePath))
                    {
                        lOfd.InitialDirectory = Properties.Settings.Default.DefaultCurveSetFilePath;
                    }
                }
                var lDlgResult = lOfd.ShowDialog(this);
                if (lDlgResult == DialogResult.OK)
                {
                    if (!this.mRtcManager.OpenDataSetFromFile(lOfd.FileName))
                    {
                        MessageBox.Show(this, "An error occurred opening curve set from file.", "Error Opening curve set From File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        this.mFileSavePath = lOfd.FileName;
                        AddToRecentFileList(lOfd.FileName);
                        this.LoadDataSet();
                        this.Text = mTitleBarText + " - Curve Set File Name: " + System.IO.Path.GetFileName(lOfd.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "OpenTuneSetFromFile", "");
            }
        }

        /// <summary>
        /// Same as the dialog version, but opens a path given by the caller, with no file picker
        /// and no existence check.
        /// </summary>
        private void OpenTuneSetFromFile(string FilePath)
        {
            try
            {
                if (mDataSetChanged && MessageBox.Show(this, "The current curve set was changed but has not been saved.\r\n\r\nClick Yes To Save and continue.\r\nClick No to continue without saving.", "Data Set Changed - Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SaveTuneSetToFile();
                }
                if (!this.mRtcManager.OpenDataSetFromFile(FilePath))
                {
                    MessageBox.Show(this, "An error occurred opening curve set from file.", "Error Opening curve set From File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    mFileSavePath = FilePath;
                    AddToRecentFileList(FilePath);
                    this.LoadDataSet();
                    this.Text = mTitleBarText + " - Curve Set File Name: " + System.IO.Path.GetFileName(FilePath);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "OpenTuneSetFromFile(string)", "");
            }
        }

        /// <summary>
        /// Asks the user to confirm, because an imported .rdt replaces the currently selected curve
        /// inside the loaded set.
        /// </summary>
        private void ImportCurveFromFile()
        {
            try
            {
                string lstrMsg = "Importing a curve will overwrite the currently selected curve within the loaded curve set.\r\n\r\nSelect OK to continue with the import\r\nSelect Cancel to abort the import process";
                if (MessageBox.Show(this, lstrMsg, "Confirm Curve Import", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    OpenFileDialog lOfd = new OpenFileDialog();
                    lOfd.Filter = "React Curve File (*.rdt)|*.rdt";
                    lOfd.Multiselect = false;
                    lOfd.DefaultExt = ".rdt";
                    lOfd.Title = "Import React Curve From File";
                    // Starts in the default curve folder when that setting names an existing
                    // folder.
                    if (Properties.Settings.Default.DefaultCurveFilePath != "")
                    {
                        if (System.IO.Directory.Exists(Properties.Settings.Default.DefaultCurveFilePath))
                        {
                            lOfd.InitialDirectory = Properties.Settings.Default.DefaultCurveFilePath;
                        }
                    }
                    var lDlgResult = lOfd.ShowDialog(this);
                    if (lDlgResult == DialogResult.OK)
                    {
                        // A false return from OpenDataCurveFromFile means the import failed; on
                        // success the graph is redrawn and the set is marked as changed.
                        if (!this.mRtcManager.OpenDataCurveFromFile(lOfd.FileName))
                        {
                            MessageBox.Show(this, "An error occurred importing the curve file into the curve set.", "Error Importing Curve From File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            ShowActiveCurveOnGraph();
                            mDataSetChanged = true;
                            if (!this.Text.EndsWith("*"))
                                this.Text = this.Text + "*";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "ImportCurveFromFile", "");
            }
        }

        /// <summary>
        /// Opens a curve set chosen from the recent files menu; a path that no longer exists is
        /// reported and removed from the list.
        /// </summary>
        private void OpenTuneSetFromRecentFiles(string FileName)
        {
            try
            {
                if (System.IO.File.Exists(FileName))
                {
                    if (mDataSetChanged)
                    {
                        if (MessageBox.Show(this, "The current curve set was changed but has not been saved.\r\n\r\nClick Yes To Save and continue.\r\nClick No to continue without saving.", "Data Set Changed - Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            SaveTuneSetToFile();
                        }
                    }
                    if (!this.mRtcManager.OpenDataSetFromFile(FileName))
                    {
                        MessageBox.Show(this, "An error occurred opening curve set from file.", "Error Opening  Curve Set From File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        mFileSavePath = FileName;
                        AddToRecentFileList(FileName);
                        // Unlike the other open routines, this sets the title before LoadDataSet
                        // runs.
                        this.Text = mTitleBarText + " - Curve Set File Name: " + System.IO.Path.GetFileName(FileName);
                        LoadDataSet();
                    }
                }
                else
                {
                    MessageBox.Show(this, "File " + FileName + " could not be found.\r\nRemoving it from recent files list.", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Removing the entry also saves the settings and rebuilds the menu.
                    RemoveFromRecentFileList(FileName);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "OpenTuneSetFromRecentFiles", "");
            }
        }

        #endregion
    }
}
