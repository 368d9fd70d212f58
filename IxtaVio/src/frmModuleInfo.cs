/*
 * A read-only dialog that lists the information the connected module reported when it connected:
 * serial and part numbers, versions, board id, personality, auto-learn state, data-log bit and LED
 * setting. It works on the caller's RtcDataManager, which the caller reads back through
 * RtcDataMangerOut when the dialog returns OK.
 */
using System;
using System.Windows.Forms;
using ReactSharedObjects;
using ReactDataManager;

namespace IxtaVio
{
    public partial class frmModuleInfo : Form
    {
        #region Attributes

        private RtcDataManager mRtcDataManagerPtr;

        #endregion Attributes

        #region Constructors

        public frmModuleInfo(ref RtcDataManager RtcDataManagerPtr)
        {
            InitializeComponent();
            mRtcDataManagerPtr = RtcDataManagerPtr;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns the manager passed to the constructor.
        /// </summary>
        public RtcDataManager RtcDataMangerOut
        {
            get { return mRtcDataManagerPtr; }
        }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Fills the list with one row per field of the connected device info.
        /// </summary>
        private void frmModuleInfo_Load(object sender, EventArgs e)
        {
            ReactDeviceInfo lInfo = mRtcDataManagerPtr.ConnectedDeviceInfo;

            lvModuleInfo.Items.Clear();
            AddInfoRow("Connected", mRtcDataManagerPtr.IsConnectedToDevice ? "Yes" : "No");
            AddInfoRow("Serial Number", lInfo.SerialNumber);
            AddInfoRow("Part Number", lInfo.PartNumber);
            AddInfoRow("Application Version", lInfo.AppVersionString + " (0x" + lInfo.AppVersion.ToString("X8") + ")");
            AddInfoRow("PCL Version", "0x" + lInfo.PclVersion.ToString("X8"));
            AddInfoRow("Board ID", lInfo.HardwareId.ToString());
            AddInfoRow("Personality", lInfo.PersonalityDescription + " (" + lInfo.RawPersonalityTypeValue.ToString() + ")");
            AddInfoRow("California Edition", lInfo.IsCaliforniaEdition ? "Yes" : "No");
            AddInfoRow("Auto Learn Status", lInfo.AutoLearnStatusText + " (" + lInfo.AutoLearnModeValue.ToString() + ")");
            AddInfoRow("Data Logging", lInfo.DataLogging.ToString());
            AddInfoRow("LED Setting", lInfo.LedSetting.ToString());
        }

        #endregion Event Handlers

        #region Methods

        private void AddInfoRow(string FieldName, string FieldValue)
        {
            ListViewItem lItem = new ListViewItem(FieldName);
            lItem.SubItems.Add(FieldValue);
            lvModuleInfo.Items.Add(lItem);
        }

        #endregion Methods
    }
}
