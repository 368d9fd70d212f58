/*
 * Edits application settings through a modal dialog: the Load handler copies stored settings into
 * the controls, every control's change event funnels into SetValuesChanged to mark the dialog
 * dirty, and btnSave_Click writes the controls back and persists them. The two folder links bypass
 * that path, saving a chosen folder at once while also marking the dialog dirty through the text
 * box change. Closing while dirty asks for confirmation before discarding. mLoadingControls must
 * be set around any programmatic control update, or that update itself would count as a user edit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxtaVio
{
    public partial class frmPreferences : Form
    {
        /// <summary>
        /// Dirty flag read by btnClose_Click; it only ever goes from false to true, so undoing an
        /// edit by hand still leaves the dialog marked as changed.
        /// </summary>
        private bool mValuesChanged = false;
        /// <summary>
        /// True only while frmPreferences_Load fills the controls; SetValuesChanged ignores change
        /// events raised in that window.
        /// </summary>
        private bool mLoadingControls = false;
        public frmPreferences()
        {
            InitializeComponent();
        }

        private void frmPreferences_Load(object sender, EventArgs e)
        {
            // Raised before the assignments because each one fires its control's change event, and
            // those events must not count as edits.
            mLoadingControls = true;
            txtDefaultCurveSetPath.Text = Properties.Settings.Default.DefaultCurveSetFilePath;
            txtDefaultCurePath.Text = Properties.Settings.Default.DefaultCurveFilePath;
            nudViewRecentFileCOunt.Value = Properties.Settings.Default.ShowRecentFileCount;
            chkAutoReadCurveDataOnConnect.Checked = Properties.Settings.Default.ReadCurveDataOnConnect;
            chkAutoCheckForModuleUpdates.Checked = Properties.Settings.Default.AutoCheckForUpdatesWhenModuleIsConnected;
            chkFirstTimeUse.Checked = Properties.Settings.Default.FirstTimeStartUp;
            // Only the advanced button is assigned: when true, the radio group unchecks Basic Mode
            // (firing both radio handlers); when false, Basic Mode keeps its designer default of
            // checked.
            rbAdvancedMode.Checked = Properties.Settings.Default.AdvancedModeIsOn;
            mLoadingControls = false;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The designer turns off the control box, so this and Save are the only ways out;
            // pressing Cancel in the prompt leaves the dialog open with edits intact.
            if (mValuesChanged)
            {
                if (MessageBox.Show(this, "Preference values were changed but not saved!\r\nPress OK to Exit without saving.\r\nPress Cancel to Abort the Exit.", "Preferences Not Saved", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    // Reports Cancel to the caller of ShowDialog so discarded edits are not taken
                    // as a save.
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }

        private void SetValuesChanged()
        {
            if (!mLoadingControls)
            {
                mValuesChanged = true;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.DefaultCurveSetFilePath = txtDefaultCurveSetPath.Text;
            Properties.Settings.Default.DefaultCurveFilePath = txtDefaultCurePath.Text;
            // The spinner is bounded 0 to 20 in the designer, so the cast never sees a negative
            // value.
            Properties.Settings.Default.ShowRecentFileCount = (uint)nudViewRecentFileCOunt.Value;

            Properties.Settings.Default.AdvancedModeIsOn = rbAdvancedMode.Checked;
            // These check boxes are three-state; Checked is true for both Checked and
            // Indeterminate, so an indeterminate box saves as true.
            Properties.Settings.Default.ReadCurveDataOnConnect = chkAutoReadCurveDataOnConnect.Checked;
            Properties.Settings.Default.AutoCheckForUpdatesWhenModuleIsConnected = chkAutoCheckForModuleUpdates.Checked;
            Properties.Settings.Default.FirstTimeStartUp = chkFirstTimeUse.Checked;

            // The settings assigned above are held only in memory until this call persists them.
            Properties.Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void txtDefaultCurveSetPath_TextChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void txtDefaultCurePath_TextChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudViewRecentFileCOunt_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudNumCurvePoints1_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudGainPotScaler1_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudNumCurvePoints2_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudGainPotScaler2_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudNumCurvePoints3_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudGainPotScaler3_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudNumCurvePoints4_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudGainPotScaler4_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void lnkCHangeCurveSetPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FolderBrowserDialog lFdl = new FolderBrowserDialog();
            lFdl.Description = "Select Project Folder for Curve Sets";
            // A stored folder that is blank or no longer exists is not preselected, so the browser
            // opens at its own default location.
            if (Properties.Settings.Default.DefaultCurveSetFilePath != "" && System.IO.Directory.Exists(Properties.Settings.Default.DefaultCurveSetFilePath))
            {
                lFdl.SelectedPath = Properties.Settings.Default.DefaultCurveSetFilePath;
            }
            if (lFdl.ShowDialog(this) == DialogResult.OK)
            {
                if (lFdl.SelectedPath != "")
                {
                    // Because mLoadingControls is false here, this assignment fires
                    // txtDefaultCurveSetPath_TextChanged and marks the dialog dirty even though
                    // the next lines already save the path.
                    this.txtDefaultCurveSetPath.Text = lFdl.SelectedPath;
                    Properties.Settings.Default.DefaultCurveSetFilePath = lFdl.SelectedPath;
                    Properties.Settings.Default.Save();
                }
            }
        }

        private void lnkCHangeCurvePath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FolderBrowserDialog lFdl = new FolderBrowserDialog();
            lFdl.Description = "Select Project Folder for Individual Curve Files";
            if (Properties.Settings.Default.DefaultCurveFilePath != "" && System.IO.Directory.Exists(Properties.Settings.Default.DefaultCurveFilePath))
            {
                lFdl.SelectedPath = Properties.Settings.Default.DefaultCurveFilePath;
            }
            if (lFdl.ShowDialog(this) == DialogResult.OK)
            {
                if (lFdl.SelectedPath != "")
                {
                    // As with the curve-set link, this fires the text-changed handler, so a later
                    // Close still prompts even when nothing else changed.
                    this.txtDefaultCurePath.Text = lFdl.SelectedPath;
                    Properties.Settings.Default.DefaultCurveFilePath = lFdl.SelectedPath;
                    Properties.Settings.Default.Save();
                }
            }
        }

        private void chkAutoReadCurveDataOnConnect_CheckedChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudDampFactor1_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudDampFactor2_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudDampFactor3_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudDampFactor4_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudPfw1_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void gbCurve2_Enter(object sender, EventArgs e)
        {

        }

        private void nudPfw2_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudPfw3_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void nudPfw4_ValueChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void chkAutoCheckForModuleUpdates_CheckedChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        /// <summary>
        /// Runs for both radio buttons on every switch, once for the button being unchecked and
        /// once for the one being checked; either call sets the same flag.
        /// </summary>
        private void rbBasicMode_CheckedChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void rbAdvancedMode_CheckedChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }

        private void chkFirstTimeUse_CheckedChanged(object sender, EventArgs e)
        {
            SetValuesChanged();
        }
    }
}
