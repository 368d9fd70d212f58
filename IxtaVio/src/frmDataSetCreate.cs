/*
 * Builds a new curve set on a shared RtcDataManager from one type picker, a set name and five rows
 * of curve settings. The constructor binds the list of types and selects the connected device's
 * personality, or the first entry when no device is connected. Every change of type goes through
 * SetupControlsForDataSet. For the first entry it resets the rows to defaults; for any other entry
 * it has the manager create a data set of that type and fills the rows from its tables and from
 * application settings. Nothing is written into the set until OK, when each row is passed to
 * RebuildDataTable by its index 0 to 4.
 */
using System;
using System.Windows.Forms;
using ReactSharedObjects;
using ReactDataManager;

namespace IxtaVio
{
    public partial class frmDataSetCreate : Form
    {
        /// <summary>
        /// Shared manager passed in by the caller. The dialog reads its connection state and writes
        /// the new curve set into its CurveDataSet, and RtcDataMangerOut returns this same
        /// reference.
        /// </summary>
        private RtcDataManager mRtcDataManagerPtr;
        public RtcDataManager RtcDataMangerOut { get { return mRtcDataManagerPtr; } }
        /// <summary>
        /// The ref parameter is only read, never reassigned, so the caller's variable keeps its
        /// value. InitializeComponent must run first because InitControls uses the controls it
        /// creates.
        /// </summary>
        public frmDataSetCreate(ref RtcDataManager RtcDataManagerPtr)
        {
            InitializeComponent();            
            mRtcDataManagerPtr = RtcDataManagerPtr;
            InitControls();
        }

        private void InitControls()
        {

            cmbCurveTypes.Items.Clear();
            gbCurves.Enabled = false;

            // The SelectedIndexChanged handler is already attached, so the selection changes made
            // here and just below can run SetupControlsForDataSet before the explicit call at the
            // end of this method.
            cmbCurveTypes.DataSource = CurveSetTypes.PersonalityCurveSets();
            cmbCurveTypes.DisplayMember = "PersonalityCurveSetName";
            cmbCurveTypes.ValueMember = "PersonalityCurveSetId";
            // With a device connected, the entry whose PersonalityCurveSetId equals the device's
            // Personality is chosen. Otherwise the first entry is chosen, so PersonalityCurveSets
            // must return at least one item or setting SelectedIndex to 0 throws.
            if(mRtcDataManagerPtr.IsConnectedToDevice == true)
            {
                cmbCurveTypes.SelectedValue = mRtcDataManagerPtr.ConnectedDeviceInfo.Personality;
            }
            else 
            {
                cmbCurveTypes.SelectedIndex = 0;
            }
     
            // Point counts for modes 1 to 4 are limited to 3..35, and mode 5 is pinned to 0 by
            // setting both of its bounds to 0. NumericUpDown.Value throws
            // ArgumentOutOfRangeException outside its bounds, so the point-count defaults in
            // settings must lie in 3..35.
            nudNumCurvePoints1.Maximum = 35;
            nudNumCurvePoints2.Maximum = 35;
            nudNumCurvePoints3.Maximum = 35;
            nudNumCurvePoints4.Maximum = 35;
            nudNumCurvePoints5.Maximum = 0;
            nudNumCurvePoints1.Minimum = 3;
            nudNumCurvePoints2.Minimum = 3;
            nudNumCurvePoints3.Minimum = 3;
            nudNumCurvePoints4.Minimum = 3;
            nudNumCurvePoints5.Minimum = 0;
            SetupControlsForDataSet();
        }

        /// <summary>
        /// The first combo entry means no curve type is chosen, so the curve rows and the set name
        /// are disabled and reset. Any other entry makes the manager create a fresh data set of
        /// that type each time the selection changes.
        /// </summary>
        private void SetupControlsForDataSet()
        {
            if (cmbCurveTypes.SelectedIndex == 0)
            {
                gbCurves.Enabled = false;                
                txtCurveSetName.Enabled = false;
                SetCurveControlsToDefault();
            }
            else
            {
                gbCurves.Enabled = true;
                txtCurveSetName.Enabled = true;
                // SelectedValue is a boxed PersonalityCurveSetId, and the unboxing cast to ushort
                // succeeds only if that id is stored as a ushort.
                mRtcDataManagerPtr.CreateNewDataSet((ushort)cmbCurveTypes.SelectedValue);
                SetControlsForSelectedCurveType();
            }
        }

        /// <summary>
        /// Group box titles come from rows 0 to 4 of CurveSetInfoDataTable and curve names from
        /// CurveDataTables 0 to 4, so the created set must hold at least five of each. Numeric
        /// fields take their defaults from settings, which must fit each control's range (gain
        /// 0..5, damping 0..1, post filter width 0..4) or the Value setter throws.
        /// </summary>
        private void SetControlsForSelectedCurveType()
        {
            gbCurve1.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[0]["Name"].ToString();
            gbCurve2.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[1]["Name"].ToString();
            gbCurve3.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[2]["Name"].ToString();
            gbCurve4.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[3]["Name"].ToString();
            gbCurve5.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[4]["Name"].ToString();

            txtCurveSetName.Text = mRtcDataManagerPtr.CurveDataSet.Name;

            txtCurveName1.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[0].Name;
            txtCurveName2.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[1].Name;
            txtCurveName3.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[2].Name;
            txtCurveName4.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[3].Name;
            txtCurveName5.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[4].Name;

            nudGainPotScaler1.Value = (decimal)Properties.Settings.Default.DefaultModeGainScalerForMode1;
            nudGainPotScaler2.Value = (decimal)Properties.Settings.Default.DefaultModeGainScalerForMode2;
            nudGainPotScaler3.Value = (decimal)Properties.Settings.Default.DefaultModeGainScalerForMode3;
            nudGainPotScaler4.Value = (decimal)Properties.Settings.Default.DefaultModeGainScalerForMode4;
            // Mode 5 gets zero in every numeric field, which matches its 0..0 point-count range.
            nudGainPotScaler5.Value = 0;

            nudNumCurvePoints1.Value = (decimal)Properties.Settings.Default.DefualtDataPointCountForMode1;
            nudNumCurvePoints2.Value = (decimal)Properties.Settings.Default.DefualtDataPointCountForMode2;
            nudNumCurvePoints3.Value = (decimal)Properties.Settings.Default.DefualtDataPointCountForMode3;
            nudNumCurvePoints4.Value = (decimal)Properties.Settings.Default.DefualtDataPointCountForMode4;
            nudNumCurvePoints5.Value = 0;

            nudDampFactor1.Value = (decimal)Properties.Settings.Default.DefaultDampFactor1;
            nudDampFactor2.Value = (decimal)Properties.Settings.Default.DefaultDampFactor2;
            nudDampFactor3.Value = (decimal)Properties.Settings.Default.DefaultDampFactor3;
            nudDampFactor4.Value = (decimal)Properties.Settings.Default.DefaultDampFactor4;
            nudDampFactor5.Value = 0;

            nudPfw1.Value = Properties.Settings.Default.DefaultPostFilterWidth1;
            nudPfw2.Value = Properties.Settings.Default.DefaultPostFilterWidth2;
            nudPfw3.Value = Properties.Settings.Default.DefaultPostFilterWidth3;
            nudPfw4.Value = Properties.Settings.Default.DefaultPostFilterWidth4;
            nudPfw5.Value = 0;

        }

        /// <summary>
        /// Uses the same numeric defaults as SetControlsForSelectedCurveType, but with fixed titles
        /// and names and an empty set name, because no curve type is chosen.
        /// </summary>
        private void SetCurveControlsToDefault()
        {
            gbCurve1.Text = "Curve 1";
            gbCurve2.Text = "Curve 2";
            gbCurve3.Text = "Curve 3";
            gbCurve4.Text = "Curve 4";
            gbCurve5.Text = "Curve 5";

            txtCurveSetName.Text = "";

            txtCurveName1.Text = "Curve 1";
            txtCurveName2.Text = "Curve 2";
            txtCurveName3.Text = "Curve 3";
            txtCurveName4.Text = "Curve 4";
            txtCurveName5.Text = "Curve 5";

            nudGainPotScaler1.Value = (decimal)Properties.Settings.Default.DefaultModeGainScalerForMode1;
            nudGainPotScaler2.Value = (decimal)Properties.Settings.Default.DefaultModeGainScalerForMode2;
            nudGainPotScaler3.Value = (decimal)Properties.Settings.Default.DefaultModeGainScalerForMode3;
            nudGainPotScaler4.Value = (decimal)Properties.Settings.Default.DefaultModeGainScalerForMode4;
            nudGainPotScaler5.Value = 0;

            nudNumCurvePoints1.Value = (decimal)Properties.Settings.Default.DefualtDataPointCountForMode1;
            nudNumCurvePoints2.Value = (decimal)Properties.Settings.Default.DefualtDataPointCountForMode2;
            nudNumCurvePoints3.Value = (decimal)Properties.Settings.Default.DefualtDataPointCountForMode3;
            nudNumCurvePoints4.Value = (decimal)Properties.Settings.Default.DefualtDataPointCountForMode4;
            nudNumCurvePoints5.Value = 0;

            nudDampFactor1.Value = (decimal)Properties.Settings.Default.DefaultDampFactor1;
            nudDampFactor2.Value = (decimal)Properties.Settings.Default.DefaultDampFactor2;
            nudDampFactor3.Value = (decimal)Properties.Settings.Default.DefaultDampFactor3;
            nudDampFactor4.Value = (decimal)Properties.Settings.Default.DefaultDampFactor4;
            nudDampFactor5.Value = 0;

            nudPfw1.Value = Properties.Settings.Default.DefaultPostFilterWidth1;
            nudPfw2.Value = Properties.Settings.Default.DefaultPostFilterWidth2;
            nudPfw3.Value = Properties.Settings.Default.DefaultPostFilterWidth3;
            nudPfw4.Value = Properties.Settings.Default.DefaultPostFilterWidth4;
            nudPfw5.Value = 0;            

        }

        /// <summary>
        /// Writes the set name and then makes one RebuildDataTable call for each mode index 0 to 4.
        /// Decimal values are converted for the call: a gain of 0.25 becomes 0.25f, a point count
        /// of 35 becomes 35u and a post filter width of 2 becomes (ushort)2. All of these fit
        /// because the control ranges are small and non-negative.
        /// </summary>
        private void SetCurveSetFromControls()
        {
            mRtcDataManagerPtr.CurveDataSet.Name = txtCurveSetName.Text;
            mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(0, txtCurveName1.Text, (float)nudGainPotScaler1.Value, (uint)nudNumCurvePoints1.Value, (float)nudDampFactor1.Value, (ushort)nudPfw1.Value);
            mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(1, txtCurveName2.Text, (float)nudGainPotScaler2.Value, (uint)nudNumCurvePoints2.Value, (float)nudDampFactor2.Value, (ushort)nudPfw2.Value);
            mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(2, txtCurveName3.Text, (float)nudGainPotScaler3.Value, (uint)nudNumCurvePoints3.Value, (float)nudDampFactor3.Value, (ushort)nudPfw3.Value);
            mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(3, txtCurveName4.Text, (float)nudGainPotScaler4.Value, (uint)nudNumCurvePoints4.Value, (float)nudDampFactor4.Value, (ushort)nudPfw4.Value);
            mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(4, txtCurveName5.Text, (float)nudGainPotScaler5.Value, (uint)nudNumCurvePoints5.Value, (float)nudDampFactor5.Value, (ushort)nudPfw5.Value);
        }

        /// <summary>
        /// Closes with the button's Cancel result and never calls SetCurveSetFromControls. A data
        /// set that was already created by picking a type stays on the shared manager.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {            
            Close();
        }

        private void cmbCurveTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each type change reruns the setup, which replaces any values the user edited with
            // new defaults.
            SetupControlsForDataSet();
        }

        /// <summary>
        /// Control values reach the curve set only here, before the dialog closes with the button's
        /// OK result.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (cmbCurveTypes.SelectedIndex != 0)
            {
                SetCurveSetFromControls();
            }
            Close();
        }

        private void groupBox3_Enter(object sender, EventArgs e)
        {

        }
        
    }
}
