/*
 * Runs the main tuning window's curve workflow: reading a curve set from the module behind a timed
 * busy animation, writing it back after a disclaimer, and drawing the selected curve with its
 * stock line, gain variations and view-only comparison curves. The chart's series sit at fixed
 * positions: allowable range at 0, gains at 1–9, stock at 10 and the four modes at 11–14. The
 * active series is the mode series picked by the manager's SelectedCurveIndex. Dragging a point is
 * a MouseDown, MouseMove, MouseUp sequence that shares mSelectedDataPoint, mSelectedIndex and the
 * neighbour points. The final MouseUp writes the edit into the curve table and the equalizer
 * sliders. Slider moves write into the same table, and any column change marks the set as unsaved.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using ReactSharedObjects;
using ReactDataManager;
using IxtaVio.Properties;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;

namespace IxtaVio
{
    public partial class frmRtmsMain : Form
    {
        #region Methods

        #region ReateTune Module Tune Curve Set File, and Device Interface Methods

        /// <summary>
        /// Replaces the displayed curve set with one read from the module, first offering to save
        /// unsaved edits. The finally block always hides the animation, resets the status strip and
        /// re-enables the controls, whether the read succeeded, failed or threw.
        /// </summary>
        private void OpenTuneSetFromDevice()
        {
            // Any exception from the save prompt, the read or LoadDataSet goes to HandleException,
            // and the finally block still restores the UI.
            try
            {
                // check if the current curve set is changed but not saved
                if (mDataSetChanged)
                {

                    // Answering No continues without saving, so the unsaved edits are lost when
                    // the new set loads.
                    if (MessageBox.Show(this, "The current curve set was changed but has not been saved.\r\n\r\nClick Yes To Save and continue.\r\nClick No to continue without saving.",
                        "Data Set Changed - Save", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // save the current curve set
                        SaveTuneSetToFile();
                    }
                }

                // disable the controls for the read
                EnableDisableControlsForCurveReadFromModule(false);

                // display animated image while creating the data set
                DisplayImage(Properties.Resources.ReadingReact, 1000);

                // wait until time expires for the animation to be seen
                while (!mTimeExpired)
                {
                    // The loop only ends once mTimeExpired is set to true. EnableTimer cleared it
                    // just before, so the animation stays up for at least the 1000 ms interval.
                    // DoEvents keeps the form pumping messages, including the timer, while
                    // waiting.
                    Application.DoEvents();
                }

                //  read the module for the tune curve data
                if (mRtcManager.ReadDataSetFromDevice() == false)
                {
                    // A failed read leaves the previously loaded data set and the mDataSetChanged
                    // flag untouched.
                    MessageBox.Show(this, "An error occurred reading the curve set from the module.",
                        "Error Opening curve set From Module", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // the dataset was created
                    if (mRtcManager.DataSetCreated)
                    {
                        // reset file save path
                        mFileSavePath = "";
                        // load the new data set in to the display control
                        LoadDataSet();

                        // make sure data changed is false
                        mDataSetChanged = false;
                        // The path was cleared above because the set did not come from a file. The
                        // title says so instead of showing a file name.
                        this.Text = mTitleBarText + " - Curve Set File Name: Read From Module";
                    }
                    else
                    {
                        // The read call reported success, but no data set was built from it.
                        MessageBox.Show(this, "An error occurred creating the curve set from the module.",
                            "Error reading curve set From Module", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
            }
            catch (Exception e)
            {
                // The method name goes to HandleException as context, along with an empty extra
                // message.
                HandleException(e, "OpenTuneSetFromDevice", "");
            }
            finally
            {
                // turn off the image
                HideImage();

                // Runs on every path, after the animation is removed and before the controls are
                // re-enabled.
                DisableStausStripForDeviceRead();

                //  restore the menus and contrls
                EnableDisableControlsForCurveReadFromModule(true);
                // LoadDataSet set them while the strips were off, when every item reads as disabled
                SetUserClickableControls(false);
            }
        }

        /// <summary>
        /// use to show the animated .gif on the left of the TuneManagement form while waiting
        /// for busy activity to complete
        /// </summary>
        /// <param name="image"></param>
        /// <param name="MillisecondTimer"></param>
        private void DisplayImage(Image image, int MillisecondTimer)
        {
            // The picture box takes the place of the chart, equalizer and curve list, which are
            // hidden until HideImage restores them.
            pbIdle.Image = image;
            pbIdle.Visible = true;
            pbIdle.BringToFront();
            chrtTuneCurve.Visible = false;
            eqCurve.Visible = false;
            lblSelectCurveFOrEdit.Visible = false;
            lbCurvesForEditing.Visible = false;

            // A value of zero or less shows the image without starting the timer, so mTimeExpired
            // is not reset here.
            if (MillisecondTimer > 0)
            {
                // Also clears mTimeExpired, which callers such as OpenTuneSetFromDevice then wait
                // on.
                EnableTimer(MillisecondTimer);
            }
        }

        /// <summary>
        /// use to hide the .gif animated image once the busy activity is
        /// complete
        /// </summary>
        private void HideImage()
        {
            // Stopping the timer also sets mTimeExpired back to false, ready for the next busy
            // period.
            DisableTimer();
            pbIdle.Visible = false;
            pbIdle.SendToBack();
            chrtTuneCurve.Visible = true;
            // Each restored control is brought to the front so that none stays hidden behind the
            // picture box.
            chrtTuneCurve.BringToFront();
            eqCurve.Visible = true;
            eqCurve.BringToFront();
            lblSelectCurveFOrEdit.Visible = true;
            lblSelectCurveFOrEdit.BringToFront();
            lbCurvesForEditing.Visible = true;
            lbCurvesForEditing.BringToFront();
        }

        /// <summary>
        /// enables a timer that is used to show the idle animation while data is being
        /// read or marshalled
        /// </summary>
        /// <param name="Milliseconds"></param>
        private void EnableTimer(int Milliseconds)
        {
            // The flag must be cleared before the timer starts so a waiting loop cannot see a
            // stale true from an earlier run.
            mTimeExpired = false;
            tmrTimer.Interval = Milliseconds;
            tmrTimer.Enabled = true;
            tmrTimer.Start();

        }
        /// <summary>
        /// disables timer used to show the idle animation while data is being
        /// read or marshalled
        /// </summary>
        private void DisableTimer()
        {
            // Leaves the flag false, so a loop still waiting on it would keep waiting until the
            // timer is enabled again.
            mTimeExpired = false;
            tmrTimer.Enabled = false;
            tmrTimer.Stop();
        }

        /// <summary>
        /// saves the current tune set to the reactv2 module
        /// </summary>
        private void SaveTuneSetToModule()
        {
            // Nothing is written unless the user confirms the disclaimer. Cancel returns without
            // any message.
            try
            {
                // OKCancel is used so that declining is an explicit choice before the device is
                // written.
                if (MessageBox.Show(this,
                    "Please ensure that you have made no drastic changes in your calibration files that would create an unsafe driving response in your vehicle.\r\nAlthough we have many safety precautions built into this software and the REACT Throttle Optimizer, Prirovik is not liable for damages or injury as result of the changes you have implemented.",
                    "Safety Disclaimer", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {

                    //  write the module
                    if (mRtcManager.WriteDataSetToReactModule() == false)
                    {
                        // The outcome comes only from the boolean the write call returns.
                        // Exceptions are routed to HandleException below.
                        MessageBox.Show(this, "An error occurred writing the curve set to the module.",
                            "Error Writing Curve Set To Module", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Shown only when the write call returned true.
                        MessageBox.Show(this, "Curve Set was successfully written to the React module.",
                            "Write Completed Successfully", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception from the dialog or the write ends here, and no success or error
                // box is shown.
                HandleException(e, "SaveTuneSetToModule", "");
            }
            finally
            {
            }
        }

        #endregion

        #region ReactTune Module Tune Curve Set File, and Device Interface Methods


        /// <summary>
        /// called 1 time  to initialize and size a chart to hold the the curve in the module
        /// </summary>
        private void InializeChart()
        {
            // Caches the chart's series by position. Other methods depend on this layout: range at
            // 0, gains at 1–9, stock at 10, modes at 11–14.
            try
            {
                // Series 0 is the allowable adjustment range. ShowHideModeGainsOnGraph shows it
                // only while the gain lines are hidden.
                mAllowableAdjRangeSeries = chrtTuneCurve.Series[0];

                // Gain series 1–9 are addressed by index in ShowHideModeGainsOnGraph, so they must
                // stay at positions 1–9.
                mGain1Series = chrtTuneCurve.Series[1];
                mGain2Series = chrtTuneCurve.Series[2];
                mGain3Series = chrtTuneCurve.Series[3];
                mGain4Series = chrtTuneCurve.Series[4];
                mGain5Series = chrtTuneCurve.Series[5];
                mGain6Series = chrtTuneCurve.Series[6];
                mGain7Series = chrtTuneCurve.Series[7];
                mGain8Series = chrtTuneCurve.Series[8];
                mGain9Series = chrtTuneCurve.Series[9];

                // The stock series is bound to X_Input/Y_Input in ShowActiveCurveOnGraph and kept
                // in step with the edited point during drags.
                mStockSeries = chrtTuneCurve.Series[10];
                mMode1Series = chrtTuneCurve.Series[11];
                mMode2Series = chrtTuneCurve.Series[12];
                mMode3Series = chrtTuneCurve.Series[13];
                mMode4Series = chrtTuneCurve.Series[14];
                // The curve display starts hidden and is shown by HideImage after a busy
                // operation.
                chrtTuneCurve.Visible = false;
                eqCurve.Visible = false;
                lblSelectCurveFOrEdit.Visible = false;
                lbCurvesForEditing.Visible = false;

            }
            catch (Exception e)
            {
                HandleException(e, "InitializeChart", "");
            }
            finally
            {
            }
        }


        /// <summary>
        /// Maps the selected curve index 0–3 to the mode series 1–4. Any other index leaves
        /// mActiveSeries null, which MouseMove checks before doing anything.
        /// </summary>
        private void SetActiveSeries()
        {
            try
            {
                // Example: SelectedCurveIndex 2 makes mMode3Series the series that is edited and
                // hit-tested.
                switch (mRtcManager.SelectedCurveIndex)
                {
                    // Index 0 selects the first mode series.
                    case 0:
                        mActiveSeries = mMode1Series;
                        break;
                    case 1:
                        mActiveSeries = mMode2Series;
                        break;
                    case 2:
                        mActiveSeries = mMode3Series;
                        break;
                    case 3:
                        mActiveSeries = mMode4Series;
                        break;
                    // An unmapped index clears the active series rather than keeping the previous
                    // one.
                    default:
                        mActiveSeries = null;
                        break;
                }
            }
            catch (Exception e)
            {
                HandleException(e, "SetActiveSeries", "");
            }
            finally
            {
            }
        }



        /// <summary>
        /// Adds or removes one comparison curve when a selector checkbox changes. It uses the same
        /// index-to-series mapping as SetActiveSeries.
        /// </summary>
        private void ShowViewOnlyGraph(usCurveSelector.CruveSelectionEventArgs selectedCurveInfo)
        {
            try
            {
                // A table index outside 0–3 maps to no series, and the event is then ignored.
                Series viewOnlySeries;
                switch (selectedCurveInfo.SelectedCurveTableIndex)
                {
                    case 0:
                        viewOnlySeries = mMode1Series;
                        break;
                    case 1:
                        viewOnlySeries = mMode2Series;
                        break;
                    case 2:
                        viewOnlySeries = mMode3Series;
                        break;
                    case 3:
                        viewOnlySeries = mMode4Series;
                        break;
                    default:
                        viewOnlySeries = null;
                        break;
                }
                if (viewOnlySeries != null)
                {
                    // When selected, the series is refilled point by point from the table rather
                    // than data-bound. Later chart rebinds therefore do not replace it.
                    if (selectedCurveInfo.IsSelected) // this one is selected for view
                    {
                        viewOnlySeries.Points.Clear();
                        // Each row contributes its X_Output/Y_Output pair, cast to int, so the
                        // comparison shows the table's stored output curve.
                        for (int i = 0; i < mRtcManager.CurveDataSet.CurveDataTables[selectedCurveInfo.SelectedCurveTableIndex].Table.Rows.Count; i++)
                        {
                            viewOnlySeries.Points.AddXY((int)mRtcManager.CurveDataSet.CurveDataTables[selectedCurveInfo.SelectedCurveTableIndex].Table.Rows[i]["X_Output"], (int)mRtcManager.CurveDataSet.CurveDataTables[selectedCurveInfo.SelectedCurveTableIndex].Table.Rows[i]["Y_Output"]);
                        }
                        // Without markers these lines cannot be confused with the draggable active
                        // curve, which uses circle markers.
                        viewOnlySeries.MarkerStyle = MarkerStyle.None;
                        viewOnlySeries.BorderDashStyle = ChartDashStyle.Solid;

                        // Removing the series and reinserting it at position 11 places it right
                        // after the stock series and ahead of the other mode series in drawing
                        // order. Positions 0–10 are unaffected.
                        chrtTuneCurve.Series.Remove(viewOnlySeries);
                        chrtTuneCurve.Series.Insert(11, viewOnlySeries);
                        // The series takes the curve table's name, so the legend shows which curve
                        // is being compared.
                        viewOnlySeries.Name = mRtcManager.CurveDataSet.CurveDataTables[selectedCurveInfo.SelectedCurveTableIndex].Name;
                        viewOnlySeries.Enabled = true;
                    }
                    else  // this one is not selected for view
                    {
                        // Deselecting empties and hides the series, so it is rebuilt from the
                        // table the next time it is selected.
                        viewOnlySeries.Points.Clear();
                        viewOnlySeries.Enabled = false;
                    }
                }
            }
            catch (Exception e)
            {
                HandleException(e, "ShowViewOnlyGraph", "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Same behaviour as the event-args overload, for callers that have a bare table index and
        /// a flag.
        /// </summary>
        private void ShowViewOnlyGraph(int SelectedCurveTableIndex, bool IsSelected)
        {
            try
            {
                // Index 0–3 maps to mode series 1–4. Any other value does nothing.
                Series viewOnlySeries;
                switch (SelectedCurveTableIndex)
                {
                    case 0:
                        viewOnlySeries = mMode1Series;
                        break;
                    case 1:
                        viewOnlySeries = mMode2Series;
                        break;
                    case 2:
                        viewOnlySeries = mMode3Series;
                        break;
                    case 3:
                        viewOnlySeries = mMode4Series;
                        break;
                    default:
                        viewOnlySeries = null;
                        break;
                }
                if (viewOnlySeries != null)
                {
                    // Repopulates from the table's X_Output/Y_Output rows each time, so the
                    // comparison reflects the current table contents.
                    if (IsSelected) // this one is selected for view
                    {
                        viewOnlySeries.Points.Clear();
                        for (int i = 0; i < mRtcManager.CurveDataSet.CurveDataTables[SelectedCurveTableIndex].Table.Rows.Count; i++)
                        {
                            viewOnlySeries.Points.AddXY((int)mRtcManager.CurveDataSet.CurveDataTables[SelectedCurveTableIndex].Table.Rows[i]["X_Output"], (int)mRtcManager.CurveDataSet.CurveDataTables[SelectedCurveTableIndex].Table.Rows[i]["Y_Output"]);
                        }
                        viewOnlySeries.MarkerStyle = MarkerStyle.None;
                        viewOnlySeries.BorderDashStyle = ChartDashStyle.Solid;

                        // Reinserting at 11 keeps the gain and range series at 0–10 where
                        // ShowHideModeGainsOnGraph expects them.
                        chrtTuneCurve.Series.Remove(viewOnlySeries);
                        chrtTuneCurve.Series.Insert(11, viewOnlySeries);
                        viewOnlySeries.Name = mRtcManager.CurveDataSet.CurveDataTables[SelectedCurveTableIndex].Name;
                        viewOnlySeries.Enabled = true;
                    }
                    else  // this one is not selected for view
                    {
                        // Hidden and emptied, so no stale points remain while it is off.
                        viewOnlySeries.Points.Clear();
                        viewOnlySeries.Enabled = false;
                    }
                }
            }
            catch (Exception e)
            {
                HandleException(e, "ShowViewOnlyGraph", "");
            }
            finally
            {
            }
        }

        private void ShowHideModeGainsOnGraph()
        {
            try
            {
                // hide all the gain lines
                for (int i = 1; i < 10; i++)
                {
                    // Every gain line is emptied first, so lines not chosen below end up hidden
                    // and empty.
                    chrtTuneCurve.Series[i].Enabled = false;
                    chrtTuneCurve.Series[i].Points.Clear();
                    chrtTuneCurve.Legends[1].Enabled = false;
                }
                // show the allowable adjustmen range, if we are looking at either normal, or advanced mode 0
                chrtTuneCurve.Series[0].Enabled = !Settings.Default.ShowModeGainsOnGraph;  // hide it when we show the gains
                // With gains off, only the allowable range series is left visible and the gain
                // legend stays off.
                if (Settings.Default.ShowModeGainsOnGraph)
                {
                    for (int i = 1; i < 10; i++)
                    {
                        // All nine lines are drawn unless advanced mode is on with a nonzero
                        // selection. In that case only the gain whose index equals the selection
                        // is drawn, e.g. a selection of 3 draws only series 3.
                        if (Settings.Default.AdvancedModeIsOn == false ||
                            Settings.Default.ModeGainSelectionValue == 0 ||
                            i == Settings.Default.ModeGainSelectionValue)
                        {
                            chrtTuneCurve.Series[i].Points.Clear();
                            for (int p = 0; p < mRtcManager.SelectedCurveDataTable.Table.Rows.Count; p++)
                            {
                                // The curve's X_Input is used for X, so gain lines share the input
                                // axis with the stock and active curves.
                                int xInput = (int)mRtcManager.SelectedCurveDataTable.Table.Rows[p]["X_Input"];
                                int yOutput = (int)mRtcManager.SelectedCurveDataTable.Table.Rows[p]["Y_Output"];
                                // Gain i scales the output by (5 − i) × 5% × GainPotScaler. With a
                                // scaler of 1 and an output of 60, gain 1 gives 60 + 60 × 0.2 =
                                // 72, gain 5 gives 60 and gain 9 gives 48.
                                float PointForMode = (int)yOutput + ((int)yOutput * ((5 - i) * 0.05f) * (float)mRtcManager.SelectedCurveDataTable.GainPotScaler);

                                // Input is clamped into 0–100 before plotting.
                                if (xInput < 0)
                                {
                                    xInput = 0;
                                }
                                else if (xInput > 100)
                                {
                                    xInput = 100;
                                }
                                // Scaled outputs are clamped to 0–100, e.g. 90 × 1.2 = 108 is
                                // drawn as 100.
                                if (PointForMode < 0)
                                {
                                    PointForMode = 0;
                                }
                                else if (PointForMode > 100)
                                {
                                    PointForMode = 100;
                                }
                                // The (int) cast truncates, so 72.6 would plot as 72.
                                chrtTuneCurve.Series[i].Points.AddXY(xInput, (int)PointForMode);
                            }
                            chrtTuneCurve.Series[i].Enabled = true;
                        }
                    }
                    // The gain legend is turned on only when the gain lines are being shown.
                    chrtTuneCurve.Legends[1].Enabled = true;
                }
            }
            catch (Exception e)
            {
                HandleException(e, "ShowHideModeGainsOnGraph", "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// called to show the selected sub-table in the selected dataset
        /// in the display and to also load the curve peroperties list and the data grid
        /// </summary>
        private void ShowActiveCurveOnGraph()
        {
            // Unhooks the change handler while rebinding and rebuilding the series, then hooks it
            // again at the end. The setup work is therefore not counted as a user edit, and the
            // handler is never attached twice.
            try
            {
                // Lets pending UI messages run before the chart is reconfigured.
                Application.DoEvents();
                // turn Stock Series on
                mStockSeries.Enabled = true;

                // turn off Mode Series
                mMode1Series.Enabled = false;
                // All mode series are switched off first. Only the one chosen by SetActiveSeries
                // is re-enabled further down.
                mMode2Series.Enabled = false;
                mMode3Series.Enabled = false;
                mMode4Series.Enabled = false;


                // Removing a handler that is not attached is a no-op in C#, so this is harmless on
                // the first call.
                mRtcManager.SelectedCurveDataTable.Table.ColumnChanged -= Table_ColumnChanged;

                // set the datasource
                chrtTuneCurve.DataSource = mRtcManager.SelectedCurveDataTable.Table;

                // set the title text for the selected series curve
                chrtTuneCurve.Titles[0].Visible = false;
                // The title is hidden and emptied, so the legend title set below is what names the
                // selected curve.
                chrtTuneCurve.Titles[0].Text = "";

                // select current series
                SetActiveSeries();

                // clear the split screen equalizer datasource and remove any added sliders
                mActiveSeries.Points.Clear();

                // The equalizer sliders are fed from the same table the chart binds to, which is
                // why slider and chart edits land in the same rows.
                eqCurve.AddDataSource(mRtcManager.SelectedCurveDataTable.Table);

                // clear data point labels
                ClearDataPointLabel(ref mDataPointLabelForDataGridSelect);
                // Both the data-grid and mouse-over labels are cleared, since their points may
                // belong to the previous binding.
                ClearDataPointLabel(ref mDataPointLabelForLineMouseOver);

                // hook up the data table to the Series
                mStockSeries.XValueMember = "X_Input";
                // The stock series plots input against input, while the active series plots the
                // table's output columns.
                mStockSeries.YValueMembers = "Y_Input";
                mActiveSeries.XValueMember = "X_Output";
                mActiveSeries.YValueMembers = "Y_Output";

                // The property grid is handed the manager by reference, so it works on the same
                // manager the form uses.
                pgcCurveSetInfo.SetRtcDataManager(ref mRtcManager);

                //set name to the selected default curve type so that point values can be shown correctly in the tool tip label
                mActiveSeries.Name = mRtcManager.SelectedDefaultCurveName;

                // set up the view of the selected chart area
                mActiveSeries.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                // Circle markers give the mouse something to hit-test. MouseDown only accepts hits
                // on the series with this name.
                mActiveSeries.MarkerSize = 7;
                mActiveSeries.BorderDashStyle = ChartDashStyle.Solid;
                mActiveSeries.BorderWidth = 2;
                // Spline is the resting style. MouseDown switches to Line during a drag and
                // MouseUp restores Spline.
                mActiveSeries.ChartType = SeriesChartType.Spline;

                // use this to set the tension of the spline for less or more
                // radium when the corners occur between points
                mActiveSeries.CustomProperties = "LineTension=0.2";

                // make sure it is visible
                mActiveSeries.Enabled = true;

                // The legend title takes the same curve name that was given to the active series.
                chrtTuneCurve.Legends[0].Title = mRtcManager.SelectedDefaultCurveName;

                // create the data view of the other four selected curves that are needed for the view only
                mCurvesForViewOnlyDv = new DataView(
                    mRtcManager.CurveDataSet.CurveSetInfoDataTable,
                    "Name <> '" + mRtcManager.SelectedDefaultCurveName + "' AND Name <> 'Stock'",
                    "RtcDataTableIndex", DataViewRowState.CurrentRows);

                // bind chart
                chrtTuneCurve.DataBind();

                ClearDataPointLabel(ref mDataPointLabelForLineMouseOver);
                ShowHideModeGainsOnGraph();
                // Re-attached only after DataBind and the gain rebuild, so only later table edits
                // set the unsaved flag.
                mRtcManager.SelectedCurveDataTable.Table.ColumnChanged += Table_ColumnChanged;

            }
            catch (Exception e)
            {
                // If no series was mapped, the steps above that use mActiveSeries throw, and
                // control ends here.
                HandleException(e, "ShowActiveCurveOnGraph", "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Fires on any column change in the selected curve table, whether from a chart drag, a
        /// slider or a reset. The change is recorded as unsaved.
        /// </summary>
        private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // The flag drives the save prompt in OpenTuneSetFromDevice.
            mDataSetChanged = true;
            // The asterisk is appended only once, however many columns change.
            if (!Text.EndsWith("*"))
            {
                Text = Text + "*";
            }
        }

        /// <summary>
        /// Forwards the selector's event args to the overload that takes them.
        /// </summary>
        private void CsCurvesForView_CurveSelectionChanged(object sender, usCurveSelector.CruveSelectionEventArgs ea)
        {
            ShowViewOnlyGraph(ea);
        }

        #endregion

        #endregion

        #region Data Point Info

        /// <summary>
        /// removes the label shown on a data point
        /// </summary>
        /// <param name="dataPoint"></param>
        private void ClearDataPointLabel(ref DataPoint dataPoint)
        {
            // A null point is ignored, so callers can clear a label that was never set.
            if (dataPoint != null)
            {
                dataPoint.IsValueShownAsLabel = false;
                dataPoint.Label = "";
            }
        }

        /// <summary>
        /// shows the given text as the label of a data point
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <param name="TextToDisplay"></param>
        private void ShowDataPointLabel(ref DataPoint dataPoint, string TextToDisplay)
        {
            try
            {
                // When ShowDataPointLabels is off, the point is left unchanged.
                if (Settings.Default.ShowDataPointLabels)
                {
                    if (dataPoint != null)
                    {
                        // Any previous label is removed before the new text is applied.
                        ClearDataPointLabel(ref dataPoint);
                        dataPoint.Label = TextToDisplay;
                        dataPoint.IsValueShownAsLabel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "ShowDataPointLabel", "");
            }
        }

        /// <summary>
        /// shows the info of the point at the given index as the label of a data point
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <param name="SelectedPointIndex"></param>
        private void ShowDataPointLabel(ref DataPoint dataPoint, int SelectedPointIndex)
        {
            try
            {
                // The label text is built from the active and stock series points at this index.
                if (Settings.Default.ShowDataPointLabels)
                {
                    string pointInfo = GetDataPointInfo(SelectedPointIndex);
                    ShowDataPointLabel(ref dataPoint, pointInfo);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "ShowDataPointLabel", "");
            }
        }

        #endregion

        #region Graph Mouse movements and data point value and info formatting



        /// <summary>
        /// formats the message that is shown when a data point is selected or moused over
        /// </summary>
        /// <param name="selectedIndex"></param>
        /// <returns></returns>
        private string GetDataPointInfo(int selectedIndex)
        {
            // Returns an empty string for a negative index or on any exception. Label callers then
            // show nothing.
            string message = "";

            try
            {
                if (selectedIndex > -1)
                {
                    // Point numbers are shown one-based, so index 4 reads "Data Point: 5".
                    message = " \r\nData Point: " + (selectedIndex + 1).ToString() + "\r\n";
                    message += " Input: " + (mActiveSeries.Points[selectedIndex]).XValue.ToString() + "%\r\n";
                    message += "Output: " + (mActiveSeries.Points[selectedIndex]).YValues[0].ToString() + "%\r\n";
                    // Delta is output minus the stock point's X (its input). For a point at input
                    // 40 with output 52, it reads "Delta: 12%".
                    int deltaValue = ((int)(mActiveSeries.Points[selectedIndex]).YValues[0] - (int)(mStockSeries.Points[selectedIndex]).XValue);
                    message += "Delta: " + deltaValue.ToString("0") + "%\r\n \r\n ";
                }
            }
            catch (Exception e)
            {
                // Reset so a partly built message is never returned after a failure.
                message = "";
                HandleException(e, "GetDataPointInfo", "");
            }
            finally { }

            return message;
        }

        /// <summary>
        /// handle mouse up events while curve adjusting - here we will save the adjusted data back into the data table
        /// for the curve
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chrtTuneCurve_MouseUp(object sender, MouseEventArgs e)
        {
            // Commits a finished drag, writing the point into the curve table and the equalizer.
            // Nothing happens if MouseDown selected no point.
            try
            {
                if (mSelectedDataPoint != null)
                {
                    mSelectedDataPoint.IsValueShownAsLabel = false;

                    // X_Input, Y_Input and X_Output all receive the point's X, because the input
                    // curve is the diagonal. Only Y_Output carries the edited value.
                    mRtcManager.SelectedCurveDataTable.Table.Rows[mSelectedIndex]["X_Input"] = mSelectedDataPoint.XValue;
                    mRtcManager.SelectedCurveDataTable.Table.Rows[mSelectedIndex]["Y_Input"] = mSelectedDataPoint.XValue;
                    mRtcManager.SelectedCurveDataTable.Table.Rows[mSelectedIndex]["X_Output"] = mSelectedDataPoint.XValue;
                    mRtcManager.SelectedCurveDataTable.Table.Rows[mSelectedIndex]["Y_Output"] = mSelectedDataPoint.YValues[0];
                    // For a point at X 40 dragged to Y 52, Output_Delta becomes 12. These writes
                    // raise ColumnChanged, which marks the set as unsaved.
                    mRtcManager.SelectedCurveDataTable.Table.Rows[mSelectedIndex]["Output_Delta"] = (mSelectedDataPoint.YValues[0] - mSelectedDataPoint.XValue);

                    // update the equalizer as well
                    eqCurve.UpdateSliderData((int)mSelectedDataPoint.YValues[0], (int)mSelectedDataPoint.YValues[0] - (int)mSelectedDataPoint.XValue, mSelectedIndex);
                    // The slider is updated while IgnoreValueChangedEvent is still true, which
                    // MouseDown set. It is cleared only afterwards.
                    eqCurve.IgnoreValueChangedEvent = false;
                    eqCurve.SetSliderSelected(mSelectedIndex, false);

                    mSelectedDataPoint.Label = "";
                    mSelectedDataPoint.IsValueShownAsLabel = false;

                    // Clearing the selection returns MouseMove to hover mode.
                    mSelectedDataPoint = null;
                    mDataPointLower = null;
                    mDataPointHigher = null;
                    mSelectedIndex = -1;
                    chrtTuneCurve.Invalidate();
                    chrtTuneCurve.Cursor = Cursors.Default;

                    // Gain lines are rebuilt because they are derived from the Y_Output values
                    // just written.
                    ShowHideModeGainsOnGraph();

                    // set the chart type back to spline
                    mActiveSeries.ChartType = SeriesChartType.Spline;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "chrtTuneCurve_MouseUp", "");
            }
        }

        /// <summary>
        /// Starts a drag when the click lands on a point of the active series. Clicks anywhere else
        /// leave mSelectedDataPoint null, so MouseMove and MouseUp do nothing.
        /// </summary>
        private void chrtTuneCurve_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                HitTestResult result = chrtTuneCurve.HitTest(e.X, e.Y);

                // Any hover label is dropped so that only the selected point's label is visible
                // during the drag.
                if (mDataPointLabelForLineMouseOver != null)
                {
                    mDataPointLabelForLineMouseOver.Label = "";
                    mDataPointLabelForLineMouseOver.IsValueShownAsLabel = false;
                    mDataPointLabelForLineMouseOver = null;
                }

                mSelectedDataPoint = null;
                // The series is matched by name. ShowActiveCurveOnGraph names the active series
                // after the selected curve.
                if (result.ChartElementType == ChartElementType.DataPoint && result.Series.Name == mActiveSeries.Name)
                {
                    // set for modification
                    mSelectedDataPoint = (DataPoint)result.Object;
                    // The point index is kept until MouseUp so the right table row and slider are
                    // updated.
                    mSelectedIndex = result.PointIndex;

                    // get the higher and lower points for later use in preventing user
                    // from passing the higher point while moving down  and the lower point
                    // while moving higher
                    if (mSelectedIndex > 0 && mSelectedIndex < mActiveSeries.Points.Count - 1)
                    {
                        mDataPointHigher = mActiveSeries.Points[mSelectedIndex + 1];
                        mDataPointLower = mActiveSeries.Points[mSelectedIndex - 1];
                    }
                    else if (mSelectedIndex == 0)
                    {
                        // The first point has no lower neighbour, so it refers to itself.
                        mDataPointHigher = mActiveSeries.Points[mSelectedIndex + 1];
                        mDataPointLower = mActiveSeries.Points[mSelectedIndex];
                    }
                    else if (mSelectedIndex == mActiveSeries.Points.Count - 1)
                    {
                        // The last point has no higher neighbour, so it refers to itself.
                        mDataPointHigher = mActiveSeries.Points[mSelectedIndex];
                        mDataPointLower = mActiveSeries.Points[mSelectedIndex - 1];
                    }
                    if (Settings.Default.ShowDataPointLabels)
                    {
                        mSelectedDataPoint.Label = GetDataPointInfo(mSelectedIndex);
                        mSelectedDataPoint.IsValueShownAsLabel = true;
                    }

                    // we only need to see the line while editing
                    mActiveSeries.ChartType = SeriesChartType.Line;

                    // The vertical resize cursor signals that dragging changes only the output
                    // value.
                    chrtTuneCurve.Cursor = Cursors.SizeNS;

                    // ignore any value changed messages from the slider during this edit session
                    eqCurve.IgnoreValueChangedEvent = true;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "chrtTuneCurve_MouseDown", "");
            }
        }

        /// <summary>
        /// Either drags the selected point or, without a selection, shows hover labels. The drag
        /// path clamps the new position to the curve's rules on every move.
        /// </summary>
        private void chrtTuneCurve_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                int newY = 0;
                int newX = 0;
                int eventY = e.Y;
                int eventX = e.X;

                // With no active series there is nothing to drag or hover over.
                if (mActiveSeries == null)
                {
                    return;
                }

                if (mSelectedDataPoint != null)
                {
                    // We're in adjust mdoe
                    // remove the info point that is shown on the chart in mode test promo
                    ClearDataPointLabel(ref mDataPointLabelForDataGridSelect);
                    ClearDataPointLabel(ref mDataPointLabelForLineMouseOver);

                    // check for mouse movements outside of the chart, including the title bar above the chart and that part of the form
                    // where the user would be able to drag the point off the chart
                    if (eventY < 0)
                    {
                        // Clamping the pixel position to the chart bounds keeps a drag above or
                        // below the chart at the nearest edge value.
                        eventY = 0;
                    }
                    else if (eventY > chrtTuneCurve.Size.Height - 1)
                    {
                        eventY = chrtTuneCurve.Size.Height - 1;
                    }

                    if (eventX < 0)
                    {
                        eventX = 0;
                    }
                    else if (eventX > chrtTuneCurve.Size.Width - 1)
                    {
                        eventX = chrtTuneCurve.Size.Width - 1;
                    }

                    // The pixel position is converted to an axis value and truncated to int.
                    newY = (int)chrtTuneCurve.ChartAreas["ChartArea1"].AxisY.PixelPositionToValue(eventY);

                    // test special 1st point rule
                    if (mSelectedIndex == 0 && newY > 3)
                    {
                        newY = 3;
                    }
                    else if (newY > (int)(mSelectedDataPoint.XValue) * 2)
                    {
                        newY = (int)(mSelectedDataPoint.XValue) * 2;
                    }
                    // make sure we do not go out of bounds on the chart minimum
                    if (newY < (int)(chrtTuneCurve.ChartAreas["ChartArea1"].AxisY.Minimum))
                    {
                        newY = (int)chrtTuneCurve.ChartAreas["ChartArea1"].AxisY.Minimum;
                    }
                    // make sure we do not go out of bounds on the chart maximum
                    if (newY > (int)(chrtTuneCurve.ChartAreas["ChartArea1"].AxisY.Maximum))
                    {
                        newY = (int)chrtTuneCurve.ChartAreas["ChartArea1"].AxisY.Maximum;
                    }




                    // The point's X is carried over as is, so dragging changes only the output
                    // while X follows the rules below.
                    newX = (int)mSelectedDataPoint.XValue;

                    // test special 1st point rule
                    if (mSelectedIndex == 0 && newY > 3)
                    {
                        newY = 3;
                    }
                    else if (newY > (int)(mSelectedDataPoint.XValue) * 2)
                    {
                        newY = (int)(mSelectedDataPoint.XValue) * 2;
                        // The doubled cap is limited by the axis maximum, e.g. X 60 gives 120,
                        // which is limited to an axis maximum of 100.
                        newY = (int)Math.Min(newY, chrtTuneCurve.ChartAreas["ChartArea1"].AxisY.Maximum);
                    }

                    // The first point is pinned to input 0 and the last point to input 100.
                    if (mSelectedIndex == 0 && mDataPointHigher != null)
                    {
                        if (newX != 0) // not first point, which remaind 0
                    {
                            newX = 0;
                        }
                    }
                    else if (mSelectedIndex == mActiveSeries.Points.Count - 1 && mDataPointLower != null)
                    {
                        if (newX != 100) // not last point  which remains 100
                        {
                            newX = 100;
                        }
                    }
                    else
                    {
                        // make sure we do not pass the higher point while adjusting down
                        if (mDataPointLower != null && newX <= mDataPointLower.XValue)
                        {
                            newX = (int)mDataPointLower.XValue + 1;
                        }
                        // make sure we do not pass the higher point while adjusting up
                        else if (mDataPointHigher != null && newX >= mDataPointHigher.XValue)
                        {
                            newX = (int)mDataPointHigher.XValue - 1;
                        }
                    }



                    // set the y value
                    mSelectedDataPoint.YValues[0] = Math.Round((double)newY, MidpointRounding.ToEven);
                    mSelectedDataPoint.XValue = Math.Round((double)newX, MidpointRounding.ToEven);

                    // sort so line is drawn to point correctly
                    mActiveSeries.Sort(System.Windows.Forms.DataVisualization.Charting.PointSortOrder.Ascending, "X");

                    // find the point on the stock cirve and make the same changes, to keep it in sync
                    mStockSeries.Points[mSelectedIndex].XValue = mSelectedDataPoint.XValue;
                    mStockSeries.Points[mSelectedIndex].YValues[0] = mSelectedDataPoint.XValue;
                    mStockSeries.Sort(System.Windows.Forms.DataVisualization.Charting.PointSortOrder.Ascending, "X");
                    if (Settings.Default.ShowDataPointLabels)
                    {
                        mSelectedDataPoint.Label = GetDataPointInfo((int)mSelectedIndex);
                    }
                    // Invalidate and Update together repaint immediately during the drag instead
                    // of waiting for the next paint cycle.
                    chrtTuneCurve.Invalidate();
                    chrtTuneCurve.Update();

                    // update the slider as well
                    eqCurve.SetSliderSelected(mSelectedIndex, true);
                    // The slider receives the output and its delta from the input, the same values
                    // MouseUp writes on release.
                    eqCurve.UpdateSliderData((int)mSelectedDataPoint.YValues[0], (int)mSelectedDataPoint.YValues[0] - (int)mSelectedDataPoint.XValue, mSelectedIndex);
                }
                else
                {
                    // the mouse is being moved over the graph
                    HitTestResult result = chrtTuneCurve.HitTest(e.X, e.Y);
                    // Hover labels are shown only for points on the active series. Points on other
                    // series are not labelled.
                    if (result.ChartElementType == ChartElementType.DataPoint)
                    {
                        if (result.Series.Name == mActiveSeries.Name)
                        {
                            chrtTuneCurve.Cursor = Cursors.Hand;

                            // remove the info point that is shown on the chart in mode test promo
                            ClearDataPointLabel(ref mDataPointLabelForDataGridSelect);
                            ClearDataPointLabel(ref mDataPointLabelForLineMouseOver);

                            // show the info bbox for the point that is moused over
                            mDataPointLabelForLineMouseOver = (DataPoint)result.Object;
                            // Before this label is set, the previous hover label and the data-grid
                            // label are cleared.
                            ShowDataPointLabel(ref mDataPointLabelForLineMouseOver, result.PointIndex);
                        }
                    }
                    else
                    {
                        // Moving off any point resets the cursor and clears the selection.
                        chrtTuneCurve.Cursor = Cursors.Default;
                        mSelectedDataPoint = null;
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "chrtTuneCurve_MouseMove", "");
            }
            finally
            {
            }

            // Lets pending UI messages run after each move, including the forced repaint.
            Application.DoEvents();
        }




        private void ValidateDataGridEntry(int NewValue, CurveColumns column, int RowIndex)
        {
        }

        /// <summary>
        /// update the chart when changes are made to the split screen equalizer value sliders
        /// </summary>
        /// <param name="ea"></param>
        private void EqCurve_EqValueChanged(ucSharpEq.EqValueChangedEventArgs ea)
        {
            // A slider change writes the new output and delta into the row at the slider's index.
            // ColumnChanged then marks the set as unsaved.
            mRtcManager.SelectedCurveDataTable.Table.Rows[ea.DataPointIndex]["Y_Output"] = ea.YOutput;
            mRtcManager.SelectedCurveDataTable.Table.Rows[ea.DataPointIndex]["Output_Delta"] = ea.DeltaValue;
            // The data source is cleared and reassigned, then invalidated, so the chart picks up
            // the updated rows.
            chrtTuneCurve.DataSource = null;
            chrtTuneCurve.DataSource = mRtcManager.SelectedCurveDataTable.Table;
            chrtTuneCurve.Invalidate();

            // Gain lines are rebuilt from the changed Y_Output values.
            ShowHideModeGainsOnGraph();
        }

        #endregion

        #region Control events

        /// <summary>
        /// exit the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Closes the form.
            Close();
        }

        /// <summary>
        /// shows the module information from the original moudle in case neede
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkReadFullInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog receives the manager by reference. Only an OK result replaces the form's
            // manager with the one the dialog returns.
            frmModuleInfo frmModuleInfo = new frmModuleInfo(ref mRtcManager);
            try
            {
                if (frmModuleInfo.ShowDialog(this) == DialogResult.OK)
                {
                    // Cancel keeps the current manager, even if the dialog worked on it.
                    mRtcManager = frmModuleInfo.RtcDataMangerOut;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "lnkReadFullInfo_LinkClicked", "");
            }
            finally
            {
                frmModuleInfo.Dispose();
            }
        }

        private void lnkResetCurveToStock_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The selected curve's table is rebuilt, then the whole curve view is re-run so the
            // chart, sliders and gain lines show the rebuilt data.
            mRtcManager.SelectedCurveDataTable.RebuildDataTable();
            ShowActiveCurveOnGraph();
        }


        #endregion


    }
}
