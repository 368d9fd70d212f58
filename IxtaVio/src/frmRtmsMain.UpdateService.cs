/*
 * Runs a device update as a step-by-step state machine on the UI thread. It reads the connected
 * module's details and stored data and sends them to an update web service. It then writes any
 * application and tune files the service returns to the module, and reports the result to the
 * service and to the user. All helpers share one service client, which EnableProxy creates once;
 * each service call sets a credential header on it first. Progress text builds up in the status
 * text box through AddStatusMsg, and that text is copied into a status log that is saved to a
 * local file and sent to the server. Caught exceptions go to HandleException, which reports them
 * when it can, appends them to a local error log and always shows a message box.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using ReactDataManager;
using IxtaVio.TunerUpdate1;
using Settings = IxtaVio.Properties.Settings;

namespace IxtaVio
{
    public partial class frmRtmsMain : Form
    {
        /// <summary>
        /// Does whole Update Process
        /// </summary>
        private void UpdateModule()
        {
            // Disable Controls
            EnableDisableControlsForModuleUpdate(false);

            // ee is passed as the error code to SendReactUpdateResult, to the Error message and to
            // WriteReactStatusLog. It starts at zero, and the Error message formats it in hex, so
            // zero shows as "0".
            uint ee = 0; // ErroCode

            // Display Update Info Panel
            pnlUpdate.Visible = true;
            // BringToFront keeps the progress panel above the other controls during the update;
            // the finally block reverses this with SendToBack.
            pnlUpdate.BringToFront();

            // Build status log
            txtMainStatus.Text = "Getting REACT Status Info...\r\n";
            // DoEvents lets the form paint the first status line before the loop begins its
            // blocking device and network calls.
            Application.DoEvents();

            // Each case handles one step and sets the next state. Every path that starts at Start
            // reaches PrepareForExit, which sets Exit and ends the loop. idx and errStr are shared
            // by the cases and overwritten by each one that uses them.
            ReactUpdateSates states = ReactUpdateSates.Start;
            var idx = 0;
            var errStr = "";

            try
            {
                // The whole update runs on the UI thread, so each pass calls Refresh and DoEvents
                // to repaint the form and handle pending input between steps.
                while (!(states == ReactUpdateSates.Exit))
                {
                    Refresh();
                    Application.DoEvents();

                    switch (states)
                    {
                        // The warning box is modal, so the next state does not run until the user
                        // clicks OK.
                        case ReactUpdateSates.Start:
                            states = ReactUpdateSates.ConnectToDevice;
                            tsPbar.Visible = false;
                            tsStatusText.Text = "";
                            lblAlert.Text = @"** Do Not Disconnect REACT module From PC **";
                            lblAlert.Visible = true;
                            // tmrFlash runs for the whole update and is stopped only in the
                            // finally block.
                            tmrFlash.Start();
                            MessageBox.Show(this,
                                "Warning: Do Not Disconnect the REACT from the computer until the update process has completed.\nYou will be prompted when it is safe to disconnect the REACT. ",
                                @"Do Not Disconnect REACT From Computer", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            AddStatusMsg("Starting Update Process...\r\n");

                            break;


                        case ReactUpdateSates.ConnectToDevice:
                            // This only checks whether a connection already exists; it never tries
                            // to connect. A failure goes to Error, which reports the failure to
                            // the server.
                            if (mRtcManager.IsConnectedToDevice)
                            {
                                states = ReactUpdateSates.GetDeviceUpdateDetailsFromHyperbase;
                            }
                            else
                            {
                                MessageBox.Show(this,
                                    "Could not connect to the REACT module!\r\nDisconnect this module from the USB and try again.",
                                    @"Error Connecting To REACT", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                AddStatusMsg("Please Disconnect the REACT module from the USB\r\n");
                                states = ReactUpdateSates.Error;
                            }


                            break;


                        case ReactUpdateSates.GetDeviceUpdateDetailsFromHyperbase:
                            // tempData is passed by ref to both reads below, so each successful
                            // read leaves its own bytes in it before they are copied.
                            var tempData = new byte[] {};

                            AddStatusMsg("Contacting update server...\r\n");

                            // Generate web service structure - populate with known data
                            mReactUpdateDetails = new ReactUpdateDetails();
                            mReactUpdateDetails.Device = new ReactDeviceInfoWeb();
                            mReactUpdateDetails.Device.AppVersion = mRtcManager.ConnectedDeviceInfo.AppVersion;
                            mReactUpdateDetails.Device.AppVersionString = mRtcManager.ConnectedDeviceInfo.AppVersionString;
                            mReactUpdateDetails.Device.AutoLearnModeValue = mRtcManager.ConnectedDeviceInfo.AutoLearnModeValue;

                            // A successful read is copied into a new array of the same length, so
                            // the request keeps its own bytes even after the next read replaces
                            // tempData.
                            if (mRtcManager.ReadEepromFromModule(ref tempData))
                            {
                                mReactUpdateDetails.Device.DiagnosticDataBinary = new byte[tempData.Length];
                                tempData.CopyTo(mReactUpdateDetails.Device.DiagnosticDataBinary, 0);
                            }
                            else
                            {
                                // When the EEPROM read fails, a fixed byte array is stored in
                                // place of the diagnostic data.
                                mReactUpdateDetails.Device.DiagnosticDataBinary = new byte[]
                                    {69, 82, 82, 79, 82, 32, 82, 69, 65, 68, 73, 78, 71, 32, 69, 69, 80, 82, 79, 77};
                                    // ErrorReadingEEprom
                                }

                            // The parameter and curve data are handled the same way: they are
                            // copied on success, and a fixed byte array replaces them on failure.
                            if (mRtcManager.ReadRawParmAndCurveFromDevice(ref tempData))
                            {
                                mReactUpdateDetails.Device.CurveDataBinary = new byte[tempData.Length];
                                tempData.CopyTo(mReactUpdateDetails.Device.CurveDataBinary, 0);
                            }
                            else
                            {
                                mReactUpdateDetails.Device.CurveDataBinary = new byte[]
                                    {69, 82, 82, 79, 82, 32, 82, 69, 65, 68, 73, 78, 71, 32, 80, 65, 82, 77, 32, 38, 32, 67, 85, 82, 86, 69, 32, 68, 65, 84, 65};
                                    // ErrorReadingParm&CurveData
                                }

                            // The device's OnOff value and the web request's OnOff value are
                            // separate types, so they are mapped by hand. Any value other than Off
                            // becomes On.
                            if (mRtcManager.ConnectedDeviceInfo.DataLogging == ReactSharedObjects.OnOff.Off)
                            {
                                mReactUpdateDetails.Device.DataLogging = OnOff.Off;
                            }
                            else
                            {
                                mReactUpdateDetails.Device.DataLogging = OnOff.On;
                            }

                            mReactUpdateDetails.Device.HardwareId = mRtcManager.ConnectedDeviceInfo.HardwareId;

                            // The LED setting is mapped in the same way: any value other than
                            // AlwaysOn becomes AutoOffIsOn.
                            if (mRtcManager.ConnectedDeviceInfo.LedSetting == ReactSharedObjects.LedAutoOffSettings.AlwaysOn)
                            {
                                mReactUpdateDetails.Device.LedSetting = LedAutoOffSettings.AlwaysOn;
                            }
                            else
                            {
                                mReactUpdateDetails.Device.LedSetting = LedAutoOffSettings.AutoOffIsOn;
                            }

                            mReactUpdateDetails.Device.PartNumber = mRtcManager.ConnectedDeviceInfo.PartNumber;
                            mReactUpdateDetails.Device.PclVersion = mRtcManager.ConnectedDeviceInfo.PclVersion;
                            mReactUpdateDetails.Device.RawPersonalityTypeValue =
                                mRtcManager.ConnectedDeviceInfo.RawPersonalityTypeValue;
                            mReactUpdateDetails.Device.SerialNumber = mRtcManager.ConnectedDeviceInfo.SerialNumber;
                            // The request always carries SuccessFlag true, together with this
                            // application's version from mMyVersion.
                            mReactUpdateDetails.Device.SuccessFlag = true;
                            mReactUpdateDetails.Device.UpdateApplicationVersion = mMyVersion;

                            // GetReactUpdateDetails replaces mReactUpdateDetails with the
                            // service's response, so every later state reads the server's answer,
                            // not the request built above. A failed call goes straight to Error.
                            if (GetReactUpdateDetails())
                            {
                                // Bit 7 of ForcedUpdateValue disables updates, and it is checked
                                // before the status message. For example, 130 & 128 is 128, giving
                                // UpdatesAreDisabled, while 127 & 128 is 0, giving
                                // DetermineUpdateStatus.
                                if ((mReactUpdateDetails.UpdateService.ForcedUpdateValue & 128L) == 128L)
                                {
                                    states = ReactUpdateSates.UpdatesAreDisabled;
                                }
                                else
                                {
                                    states = ReactUpdateSates.DetermineUpdateStatus;
                                }
                            }
                            else
                            {
                                states = ReactUpdateSates.Error;
                            }


                            break;


                        case ReactUpdateSates.DetermineUpdateStatus:
                            AddStatusMsg("Determining Update Status...\r\n");

                            // Only "device is current" and "update is available" lead anywhere but
                            // Error. When an update is available, the application file comes
                            // first, because its state moves on to the tune state afterward. If
                            // neither file flag is set, the result is NoUpdates.
                            if (mReactUpdateDetails.UpdateService.ReactUpdateStatusMessage == UpdateStatusMsgs.CantUpdateDeviceIsCurrent)
                            {
                                states = ReactUpdateSates.NoUpdates;
                            }
                            else if (mReactUpdateDetails.UpdateService.ReactUpdateStatusMessage == UpdateStatusMsgs.UpdateIsAvailable)
                            {
                                if (mReactUpdateDetails.UpdateService.HasApplicationUpdate)
                                    states = ReactUpdateSates.WriteApplicationFileToDevice;
                                else if (mReactUpdateDetails.UpdateService.HasTuneFileUpdate)
                                    states = ReactUpdateSates.WriteTuneFileToDevice;
                                else
                                    states = ReactUpdateSates.NoUpdates;
                            }
                            else
                            {
                                states = ReactUpdateSates.Error;
                            }


                            break;


                        case ReactUpdateSates.WriteApplicationFileToDevice:
                            AddStatusMsg("Writing application file to device...\r\n");
                            tsPbar.Visible = false;

                            // Find Applications file in the structure
                            idx = -1;
                            // The loop does not break, so idx ends at the last entry of type 1030.
                            // For example, types [1030, 1035, 1030] give idx 2, and no match
                            // leaves it at -1.
                            for (var i = 0; i < mReactUpdateDetails.UpdateServiceFileInfo.Length; i++)
                            {
                                if (mReactUpdateDetails.UpdateServiceFileInfo[i].FileType == 1030)
                                    // Application code file
                                    idx = i;
                            }

                            if (idx != -1)
                            {
                                // The file is copied into a new array before being passed by ref,
                                // so the response's own array is not the one handed to the write
                                // call.
                                var fileData =
                                    new byte[mReactUpdateDetails.UpdateServiceFileInfo[idx].File.Length];
                                Array.Copy(mReactUpdateDetails.UpdateServiceFileInfo[idx].File, fileData,
                                    fileData.Length);
  
                                // A successful application write goes to the tune state, not to
                                // Success, so one run can write both files. The tune state decides
                                // whether a tune file is also written.
                                if (mRtcManager.WriteApplicationFileToReactModule(ref fileData))
                                {
                                    states = ReactUpdateSates.WriteTuneFileToDevice;
                                }
                                else
                                {
                                    AddStatusMsg("Error - failed writing application file ...\r\n");
                                    states = ReactUpdateSates.Error;
                                }
                            }
                            else
                            {
                                AddStatusMsg(
                                    "Error - couldn't find application file in file list from database ...\r\n");
                                states = ReactUpdateSates.Error;
                            }

                            tsPbar.Visible = false;


                            break;


                        case ReactUpdateSates.WriteTuneFileToDevice:
                            // Check if need to update tune file
                            if (!(mReactUpdateDetails.UpdateService.HasTuneFileUpdate))
                            {
                                states = ReactUpdateSates.Success;
                                break;
                            }

                            AddStatusMsg("Writing tune file to device...\r\n");

                            // Find curve set file in the structure
                            idx = -1;
                            for (var i = 0; i < mReactUpdateDetails.UpdateServiceFileInfo.Length; i++)
                            {
                                // Any file type from 1031 to 1041 inclusive counts as a tune file,
                                // which is eleven values. As in the application search, the last
                                // match wins.
                                if (mReactUpdateDetails.UpdateServiceFileInfo[i].FileType >= 1031 && mReactUpdateDetails.UpdateServiceFileInfo[i].FileType <= 1041)
                                    idx = i;
                            }

                            if (idx != -1)
                            {
                                // Convert downloaded file from RDS format into a dataset and then back to a byte array
                                var fileData = mReactUpdateDetails.UpdateServiceFileInfo[idx].File;
                                var tempCs =
                                    (RtcDataSet) RtcTools.GetRtcObjectFromFile(ref fileData);
                                fileData = ReactCommTools.ConvertRtcDataSetToByteArray(ref tempCs);

                                if (mRtcManager.WriteCurveDataSetFileToReactModule(ref fileData))
                                {
                                    states = ReactUpdateSates.Success;
                                }
                                else
                                {
                                    AddStatusMsg("Error - failed writing tune file ...\r\n");
                                    states = ReactUpdateSates.Error;
                                }
                            }
                            else
                            {
                                AddStatusMsg("Error - couldn't find tune file in file list from database ...\r\n");
                                states = ReactUpdateSates.Error;
                            }

                            tsPbar.Visible = false;


                            break;


                        case ReactUpdateSates.UserCanceled:
                            // Cancelling shows a message and goes to PrepareForExit without
                            // sending a result to the server, unlike NoUpdates, Success,
                            // UpdatesAreDisabled and Error.
                            tsPbar.Visible = false;
                            AddStatusMsg("User canceled!\r\n");
                            errStr = "User canceled the update process.\r\n\r\nIt is now safe to disconnect the Interceptor from the computer.";
                            MessageBox.Show(this, errStr, @"Interceptor Update Canceled", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            states = ReactUpdateSates.PrepareForExit;


                            break;


                        case ReactUpdateSates.NoUpdates:
                            errStr = "There are no updates available for this REACT Module";
                            errStr += "\r\n\r\nIt is now safe to disconnect the REACT module from the computer.";
                            // The server is sent a success result before the user sees the
                            // up-to-date message.
                            SendReactUpdateResult(true, ee);
                            MessageBox.Show(this, errStr, @"REACT Is Up To Date", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            AddStatusMsg("No updates available, device is up to date\r\n");
                            states = ReactUpdateSates.PrepareForExit;


                            break;


                        case ReactUpdateSates.Success:
                            // The message lists only the files the service flagged. For example,
                            // with both flags set it has two tab-indented lines. The full text
                            // also goes into the status box, and from there into the status log.
                            errStr = "REACT module was successfully updated with the following files.\r\n";
                            if (mReactUpdateDetails.UpdateService.HasApplicationUpdate)
                            {
                                // Update app file
                                errStr += "\tApplication File" + "\r\n";
                            }

                            if (mReactUpdateDetails.UpdateService.HasTuneFileUpdate)
                            {
                                errStr += "\tTune File\r\n";
                            }

                            errStr += "\r\nIt is now safe to disconnect the REACT module from the computer.";

                            SendReactUpdateResult(true, ee);
                            AddStatusMsg("Successfully updated REACT!\r\n" + errStr);
                            MessageBox.Show(this, errStr, "REACT Update Success", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            states = ReactUpdateSates.PrepareForExit;


                            break;


                        case ReactUpdateSates.UpdatesAreDisabled:
                            errStr = "Updates for this serial number are currently disabled.\r\nPlease contact tech support at 1-800-555-0100 for information.";
                            errStr += "\r\n\r\nIt is now safe to disconnect the REACT from the computer.";
                            // A disabled update is reported to the server as a failure, with ee as
                            // the code.
                            SendReactUpdateResult(false, ee);
                            MessageBox.Show(this, errStr, @"REACT Update Message", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            AddStatusMsg(errStr + "\r\n");
                            states = ReactUpdateSates.PrepareForExit;


                            break;


                        case ReactUpdateSates.Error:
                            // The failure is reported to the server before the message. ee appears
                            // in hex in both the message and the status box, so 255 would show as
                            // "FF".
                            SendReactUpdateResult(false, ee);
                            errStr = @"An error, error code " + ee.ToString("X") +
                                     " occurred during the update process.\r\nThe REACT was not updated.";
                            errStr += "\r\n\r\nIt is now safe to disconnect the REACT from the computer.";
                            MessageBox.Show(this, errStr, @"REACT Update Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            AddStatusMsg(@"Error updating REACT - Error Code: " + ee.ToString("X") + "!\r\n");
                            states = ReactUpdateSates.PrepareForExit;


                            break;


                        case ReactUpdateSates.PrepareForExit:
                            // WriteReactStatusLog reads from the update details and from the
                            // device info, so the log is skipped when either of them, or
                            // mRtcManager, is null.
                            if ((mReactUpdateDetails != null) && (mRtcManager != null) && (mRtcManager.ConnectedDeviceInfo != null))
                                WriteReactStatusLog(ee);

                            AddStatusMsg("Finished\r\nIt is safe to disconnect the REACT module from the PC\r\n");
                            states = ReactUpdateSates.Exit;


                            break;


                        case ReactUpdateSates.Exit:
                            break;
                    }
                }
            }

            catch (Exception ex)
            {
                // An exception ends the loop at once. The remaining states are skipped, including
                // the result report and the status log, and HandleException shows the error
                // instead.
                HandleException(ex, @"UpdateModule", "");
            }
            finally
            {
                // The finally block runs after both a normal exit and an exception. It hides and
                // resets the progress bar, stops the flashing alert, re-enables the controls and
                // hides the update panel.
                tsPbar.Visible = false;
                tsPbar.Value = 0;
                tmrFlash.Stop();
                lblAlert.Visible = false;
                // Re-enable Controls
                EnableDisableControlsForModuleUpdate(true);
                // Hide Progress Panel
                pnlUpdate.Visible = false;
                pnlUpdate.SendToBack();
            }
        }

        /// <summary>
        /// Send a result to the update server
        /// </summary>
        private void SendReactUpdateResult(bool Success, uint ErrorCode)
        {
            // Send update success status to server
            try
            {
                // Setup proxy if not done yet...
                EnableProxy();

                // Each call on the shared client first assigns a fresh credential header, because
                // the client is reused across all methods.
                var sHeader = new S_Header();
                sHeader.Username = "YOUR_SERVICE_USERNAME";
                sHeader.Password = "YOUR_SERVICE_PASSWORD";
                mUs.S_HeaderValue = sHeader;

                Application.DoEvents();

                // Every exception, including a network failure, is swallowed, so a failed report
                // never interrupts the update flow or shows an error.
                mUs.InsertReactUpdateResults(Success, ErrorCode);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Build a status log and send to update WS
        /// </summary>
        private void WriteReactStatusLog(uint ErrorCode)
        {
            // The log lives in a Logs folder next to the executable, and each entry is appended to
            // it.
            var myPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\Logs\status_log.txt";
            var logStr = "";
            var osInformation = "Unknown OS";

            // The outer try hides any failure while the log is built, such as a null member of the
            // update details, and the method then returns without writing or sending anything.
            try
            {
                AddStatusMsg("Writing Status Logs...\r\n");

                if (!Directory.Exists(Path.GetDirectoryName(myPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(myPath));
                }


                // Grab OS Info
                osInformation = Environment.OSVersion.VersionString;


                logStr = DateTime.Now + @" - REACT" + "\r\n";

                logStr += "\tVersion Info\r\n";
                // Text is this form's caption, which is written as the first version line.
                logStr += "\t\t" + Text + "\r\n";
                logStr += "\t\tWeb Svc Version: " + mReactUpdateDetails.UpdateService.WebSvcVersion + "\r\n";
                logStr += "\t\tDao Lib Version: " + mReactUpdateDetails.UpdateService.DaoLibVersion + "\r\n";
                logStr += "\t\tOS: " + osInformation + "\r\n";

                logStr += "\r\n\tDevice Info\r\n";
                logStr += "\t\tFirmware Version: " + mRtcManager.ConnectedDeviceInfo.AppVersionString + "\r\n";
                logStr += "\t\tBTL Version: " + mRtcManager.ConnectedDeviceInfo.PclVersion + "\r\n";
                logStr += "\t\tHardware ID: " + mRtcManager.ConnectedDeviceInfo.HardwareId + "\r\n";
                logStr += "\t\tSerial #: " + mReactUpdateDetails.Device.SerialNumber + "\r\n";
                logStr += "\t\tPart # (db): " + mReactUpdateDetails.UpdateService.PartNumber + "\r\n";
                logStr += "\t\tPart # (module): " + mRtcManager.ConnectedDeviceInfo.PartNumber + "\r\n";
                logStr += "\t\tData Logging Status: " + mRtcManager.ConnectedDeviceInfo.DataLogging + "\r\n";
                logStr += "\t\tLED Mode Status: " + mReactUpdateDetails.Device.LedSetting + "\r\n";
                logStr += "\t\tPersonality Raw Value: " + mRtcManager.ConnectedDeviceInfo.RawPersonalityTypeValue + "\r\n";
                logStr += "\t\tPersonality: " + mRtcManager.ConnectedDeviceInfo.Personality + "\r\n";
                logStr += "\t\tPersonality Desc.: " + mRtcManager.ConnectedDeviceInfo.PersonalityDescription + "\r\n";
                logStr += "\t\tCurve Set Type: " + mRtcManager.ConnectedDeviceInfo.CurveSetType + "\r\n";
                logStr += "\t\tSuccess Flag: " + mReactUpdateDetails.Device.SuccessFlag + "\r\n";


                logStr += "\r\n\tUpdate Info\r\n";
                // Only an application update is named here; a tune file shows up only in the file
                // list below.
                logStr += "\t\tUpdates Applied:\r\n ";

                if (mReactUpdateDetails.UpdateService.HasApplicationUpdate)
                {
                    logStr += "\t\tApplication File Updated - ";
                    // The "from" version is read from the device record in the service's response,
                    // which replaced the request's record earlier.
                    logStr += "From Version " + mReactUpdateDetails.Device.AppVersionString + " to version " +
                              mReactUpdateDetails.UpdateService.CurrentSwPlatformVersionFull + "\r\n";
                }

                logStr += "\r\n";


                logStr += "\t\tNumber of files to update: " + mReactUpdateDetails.UpdateServiceFileInfo.Length + "\r\n";
                logStr += "\t\tFile info:\r\n";

                for (var i = 0; i < mReactUpdateDetails.UpdateServiceFileInfo.Length; i++)
                {
                    // The actual size is the length of the downloaded array, and the reported size
                    // is the service's FileSize. Both are shown as 8-digit hex, so 4096 bytes
                    // appears as 00001000 and any mismatch is easy to spot.
                    logStr += "\t\t\t" + mReactUpdateDetails.UpdateServiceFileInfo[i].FileName + " - Actual size: " + mReactUpdateDetails.UpdateServiceFileInfo[i].File.Length.ToString("X8") + " - Reported size: " + mReactUpdateDetails.UpdateServiceFileInfo[i].FileSize.ToString("X8") + "\r\n";
                }
                logStr += "\t\tUpdate Server Status Msg #: " + mReactUpdateDetails.UpdateService.ReactUpdateStatusMessage + "\r\n";


                logStr += "\r\n\tUpdate Error Info\r\n";
                // X4 pads the code to four hex digits, so 0 appears as 0000 and 255 as 00FF.
                logStr += "\t\tUpdate App Error Code: " + ErrorCode.ToString("X4") + "\r\n";

                logStr += "\r\n\tStatus Info From Text Status Box\r\n";
                // Each line of the status box is indented by two tabs. This works because
                // AddStatusMsg lines end in "\r\n", which is Environment.NewLine on Windows.
                logStr += "\r\n\t\t" + txtMainStatus.Text.Replace(Environment.NewLine, "\r\n\t\t") + "\r\n";

                logStr += "End of entry\r\n---------------------------------------------------------------------------\r\n";

                // The file write has its own try, so a failure to write locally does not stop the
                // log from being sent to the server. StreamWriter with append set to true creates
                // the file when it is missing.
                try
                {
                    var w = new StreamWriter(myPath, true);
                    // Write the Update status output to a file
                    w.WriteLine(logStr);
                    w.Flush();
                    w.Close();
                }
                catch
                {
                }

                // Send log to update server
                try
                {
                    AddStatusMsg(@"Sending Update Status to Update Server..." + Environment.NewLine);
                    var sHeader = new S_Header();
                    sHeader.Username = "YOUR_SERVICE_USERNAME";
                    sHeader.Password = "YOUR_SERVICE_PASSWORD";
                    mUs.S_HeaderValue = sHeader;

                    // The 20000 ms timeout is set on the shared client and stays for later calls,
                    // because EnableProxy sets its 120000 ms only when it creates the client.
                    mUs.Timeout = 20000;

                    // Convert.ToUInt64 throws when the serial number is not a whole number that
                    // fits an unsigned 64-bit value. The empty catch then drops the log silently.
                    mUs.WriteUpdateSessionRecord(logStr,
                        Convert.ToUInt64(mReactUpdateDetails.Device.SerialNumber), new byte[0]);
                }
                catch

                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get React update details from the update WS
        /// </summary>
        /// <returns></returns>
        private bool GetReactUpdateDetails()
        {
            // Returns true only when the call completes and the returned details have SuccessFlag
            // set. Any exception is reported through HandleException and gives false.
            try
            {
                var functionReturnValue = false;

                // EnableProxy returns false only when creating the client throws.
                if (!EnableProxy())
                    return false;

                // Get device updates
                var sHeader = new S_Header();
                sHeader.Username = "YOUR_SERVICE_USERNAME";
                sHeader.Password = "YOUR_SERVICE_PASSWORD";
                mUs.S_HeaderValue = sHeader;

                Application.DoEvents();
                // The response replaces the whole details object, including the device record
                // UpdateModule built. If the service returns null, reading SuccessFlag throws, and
                // the catch returns false.
                mReactUpdateDetails = mUs.GetReactUpdateDetails(mReactUpdateDetails.Device);
                if (mReactUpdateDetails.SuccessFlag)
                {
                    functionReturnValue = true;
                }
                else
                {
                    functionReturnValue = false;
                }

                Application.DoEvents();

                return functionReturnValue;
            }
            catch (Exception ex)
            {
                HandleException(ex, @"GetReactUpdateDetails", "");
                return false;
            }
        }

        /// <summary>
        /// Get quick update status from WS
        /// </summary>
        /// <returns></returns>
        private bool GetQuicklReactUpdateStatus()
        {
            // Unlike GetReactUpdateDetails, an exception here returns false without any report or
            // message, so a failed quick check cannot be told apart from a "no" answer.
            try
            {
                var functionReturnValue = false;

                if (!EnableProxy())
                    return false;

                // Get device updates
                var sHeader = new S_Header();
                sHeader.Username = "YOUR_SERVICE_USERNAME";
                sHeader.Password = "YOUR_SERVICE_PASSWORD";
                mUs.S_HeaderValue = sHeader;

                Application.DoEvents();
                // The service's bool is returned as it is, based on the connected device's serial
                // number and application version string.
                functionReturnValue = mUs.GetQuickReactUpdateStatus(mRtcManager.ConnectedDeviceInfo.SerialNumber, mRtcManager.ConnectedDeviceInfo.AppVersionString);

                Application.DoEvents();

                return functionReturnValue;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Get a stock tune from the update server and save to file
        /// </summary>
        /// <param name="TuneId"></param>
        /// <param name="TuneName"></param>
        private void GetPrirovikStockTunes(int TuneId, string TuneName)
        {
            var tempBytes = new byte[] {};
            var selectedFile = "";

            try
            {
                // Both the client and a ping must succeed. && short-circuits, so the ping is not
                // sent when EnableProxy fails.
                if (!(EnableProxy() && mUs.PingWebServer()))
                {
                    MessageBox.Show(this,
                        $@"Could not download or save Prirovik Stock Curve Set for React {TuneName}.{Environment.NewLine}Make sure you are connected to the Internet.",
                        @"File Download and Save Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    var sHeader = new S_Header();
                    sHeader.Username = "YOUR_SERVICE_USERNAME";
                    sHeader.Password = "YOUR_SERVICE_PASSWORD";
                    mUs.S_HeaderValue = sHeader;

                    Application.DoEvents();

                    tempBytes = mUs.GetReactStockTuneFile(TuneId);

                    // A null or empty download shows the same failure message as no connection,
                    // and no save dialog is opened.
                    if (!(tempBytes == null) && tempBytes.Length > 0)
                    {
                        var saveDialog = new SaveFileDialog();
                        saveDialog.Filter = @"React Curve Set File (*.rds)|*.rds";
                        saveDialog.DefaultExt = ".rds";
                        saveDialog.Title = @"Save React Curve Set To File";

                        // The saved default folder is used only when it is set and still exists;
                        // otherwise the dialog picks its own starting folder.
                        if (Settings.Default.DefaultCurveSetFilePath != "" &&
                            Directory.Exists(Settings.Default.DefaultCurveSetFilePath))
                        {
                            saveDialog.InitialDirectory = Settings.Default.DefaultCurveSetFilePath;
                        }

                        // The suggested name is TuneName followed by a fixed suffix and the .rds
                        // extension.
                        saveDialog.FileName = $"{TuneName}_Prirovik_Stock.rds";

                        // Cancelling the save dialog shows the failure message even though the
                        // download succeeded, and the downloaded bytes are discarded.
                        if (saveDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            selectedFile = saveDialog.FileName;
                            // WriteAllBytes creates the chosen file, or replaces it if it already
                            // exists.
                            File.WriteAllBytes(selectedFile, tempBytes);

                            // Only a Yes answer opens the saved file, through OpenTuneSetFromFile.
                            if (MessageBox.Show(this,
                                    $"Successfully downloaded and saved Prirovik Stock Curve Set for React {TuneName}.\r\nWould you like to open it now?",
                                    "File Download and Save Success", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                                DialogResult.Yes)
                                OpenTuneSetFromFile(selectedFile);
                        }
                        else
                        {
                            MessageBox.Show(this,
                                $"Could not download or save Prirovik Stock Curve Set for React {TuneName}.",
                                @"File Download and Save Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        MessageBox.Show(this,
                            $"Could not download or save Prirovik Stock Curve Set for React {TuneName}.",
                            @"File Download and Save Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "GetPrirovikStockTunes", "");
            }
        }

        /// <summary>
        /// Enable the proxy for the web service
        /// </summary>
        /// <returns></returns>
        private bool EnableProxy()
        {
            try
            {
                // The client is created once and then reused. Later calls return true without
                // touching its timeout or cookies, including any timeout changed by another
                // method.
                if (mUs == null)
                {
                    mUs = new TunerUpdate1Service();
                    // 120000 ms gives each service call up to two minutes before it times out.
                    mUs.Timeout = 120000;
                    // The cookie container keeps cookies between calls on this one client
                    // instance.
                    var myCookies = new CookieContainer();
                    mUs.CookieContainer = myCookies;
                }

                return true;
            }
            catch (Exception ex)
            {
                HandleException(ex, @"EnableProxy", "");
                return false;
            }
        }

        /// <summary>
        /// Append a message to the end of the current output for user
        /// </summary>
        /// <param name="Msg"></param>
        private void AddStatusMsg(string Msg)
        {
            // Selecting an empty range at the end and setting SelectedText appends Msg in place,
            // without reassigning the whole Text.
            var charPos = txtMainStatus.TextLength;
            txtMainStatus.Select(charPos, 0);
            txtMainStatus.SelectedText = Msg;
        }

        /// <summary>
        /// Report an exception to the web service, write it to the error log and inform the user
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="Method"></param>
        /// <param name="AdditionalInfo"></param>
        private void HandleException(Exception ex, string Method, string AdditionalInfo)
        {
            // WsAvailable decides whether the exception is sent to the service; it is false only
            // when creating the client fails.
            var WsAvailable = false;

            try
            {
                WsAvailable = EnableProxy();

                Application.DoEvents();

                var exDetails = new ReactTunningOptPcSoftwareErrorDetails();
                exDetails.ApplicationVersion = mMyVersion;
                // The inner exception is added through its string form, and AdditionalInfo is
                // added last.
                exDetails.ExceptionText = @"ExMsg: " + ex.Message + "\r\nInnerEx: " + ex.InnerException +
                                          "\r\nMessage: \r\nSource: " + ex.Source + "\r\nTargetSite: " +
                                          ex.TargetSite + "\r\nAdtlInfo: " + AdditionalInfo;
                exDetails.MethodName = Method;
                exDetails.StackTrace = ex.StackTrace;
                exDetails.UserCode = mProcessorId;
                exDetails.OsInformation = "OS: " + Environment.OSVersion.VersionString + @" - Is64bit: " + Environment.Is64BitOperatingSystem;
                // The serial number stays "0" unless the device's value parses as Int32. For
                // example, "12345" is used, while "12A" or "3000000000" leaves "0". Tmp only
                // serves the parse.
                exDetails.SerialNumber = "0";

                if (mRtcManager != null)
                {
                    if (mRtcManager.ConnectedDeviceInfo != null)
                    {
                        if (mRtcManager.ConnectedDeviceInfo.SerialNumber != null && mRtcManager.ConnectedDeviceInfo.SerialNumber.Length > 0)
                        {
                            int Tmp = -1;

                            try
                            {
                                Tmp = Convert.ToInt32(mRtcManager.ConnectedDeviceInfo.SerialNumber);
                                exDetails.SerialNumber = mRtcManager.ConnectedDeviceInfo.SerialNumber;
                            }
                            catch
                            {
                                Tmp = -1;
                            }
                        }
                    }
                }


                if (WsAvailable)
                {
                    try
                    {
                        // The URL and version are set before the report call. If GetHtDaoVersion
                        // or the report throws, the empty catch swallows it, and the log below
                        // still records whatever fields were already set.
                        exDetails.WebSvcUrl = mUs.Url;
                        exDetails.WebSvcVersion = mUs.GetHtDaoVersion();

                        var sHeader = new S_Header();
                        sHeader.Username = "YOUR_SERVICE_USERNAME";
                        sHeader.Password = "YOUR_SERVICE_PASSWORD";
                        mUs.S_HeaderValue = sHeader;

                        mUs.ReportRendaNexOptException(exDetails);
                    }
                    catch

                    {
                    }
                }
                else
                {
                    // Without a client, fixed text fills the service fields so the error log entry
                    // stays complete.
                    exDetails.WebSvcUrl = "Not Connected";
                    exDetails.WebSvcVersion = "NA";
                }

                // The local log is written whether or not the report reached the service. If
                // writing it throws, the outer catch returns.
                WriteErrorToLogFile(exDetails);

                Application.DoEvents();
            }
            catch (Exception)
            {
                // Returning here still runs the finally block, so the user sees the error message
                // even when reporting or logging failed.
                return;
            }
            finally
            {
                // The message is shown in every case. It includes mProcessorId as the code to
                // quote, followed by the exception message and the method name.
                MessageBox.Show(this,
                    "An error occurred.\r\nPlease close the application and try again.If you continue getting the error, contact Tech Support with the error information below and use Code: " +
                    mProcessorId + ".\r\n\r\n" + ex.Message + " - " + Method, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Write errors out to file
        /// </summary>
        /// <param name="exDetails"></param>
        private void WriteErrorToLogFile(ReactTunningOptPcSoftwareErrorDetails exDetails)
        {
            // The error log sits in the same Logs folder as the status log, next to the
            // executable.
            var myPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\Logs\error_log.txt";
            var fileData = "RendaNex Optimizer Error Log" + "\r\n\r\n";
            var logStr = "";

            // The existing file is read in full and then rewritten with the new entry added, so
            // the header text is written only when the file is first created.
            if (File.Exists(myPath))
            {
                // Read in file contents to fill out new file
                fileData = File.ReadAllText(myPath);
            }
            else
            {
                if (!Directory.Exists(Path.GetDirectoryName(myPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(myPath));
                }
            }

            // Each entry is framed by start and end markers and stamped with the local time in the
            // default format.
            logStr = "\r\n" + @"-----------START ENTRY----------" + "\r\n" + DateTime.Now + "\r\n";
            logStr += "User Code: " + exDetails.UserCode + "\r\n";
            logStr += "OS Info: " + exDetails.OsInformation + "\r\n";
            logStr += "Application Version: " + exDetails.ApplicationVersion + "\r\n";
            logStr += "Web Service Version: " + exDetails.WebSvcVersion + "\r\n";
            logStr += "Web Service URL: " + exDetails.WebSvcUrl + "\r\n";
            logStr += "Serial#: " + exDetails.SerialNumber + "\r\n";
            logStr += @"Method: " + exDetails.MethodName + "\r\n";
            logStr += @"<Exception Data Start>" + "\r\n" + exDetails.ExceptionText + "\r\n<Exception Data End>\r\n";
            logStr += @"Stack Trace: " + exDetails.StackTrace + "\r\n";
            logStr += @"END ENTRY" + "\r\n";

            fileData += logStr;

            // WriteAllText replaces the file with the old contents plus the new entry. Its
            // exceptions are not caught here and go to the caller.
            File.WriteAllText(myPath, fileData);
        }

        /// <summary>
        /// Set the status strip so certain items are visible
        /// </summary>
        private void SetStausStripForDeviceConnecting()
        {
            // Shows the status strip with only its status label and text visible, hides every
            // progress item, and clears the status text.
            ssReatModuleStatus.Visible = true;
            tsPbar.Visible = false;
            tsProgressLabel.Visible = false;
            tsProgressPercentage.Visible = false;
            tsProgressText.Visible = false;
            tsStatusLabel.Visible = true;
            tsStatusText.Visible = true;
            tsStatusText.Text = "";
        }
    }
}
