/*
 * The data log dialog. When shown it switches the module's data logging on through
 * PrepareModuleForDataLog (the module restarts with the logger on), then polls the manager for
 * DataLog frames on a timer. Every log byte the module sends arrives as a DataLogDataReceived
 * event and is listed with the mode and the data point it names. The caller always adopts the
 * manager back through RtcDataMangerOut.
 */
using System;
using System.Windows.Forms;
using ReactSharedObjects;
using ReactDataManager;

namespace IxtaVio
{
    public partial class frmDataLog : Form
    {
        #region Attributes

        private RtcDataManager mRtcDataManagerPtr;

        #endregion Attributes

        #region Constructors

        public frmDataLog(ref RtcDataManager RtcDataManagerPtr)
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
        /// Turns data logging on and starts polling; the module restart takes a few seconds, during
        /// which the manager keeps the window painted.
        /// </summary>
        private void frmDataLog_Shown(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Text = "Starting data log on the module...";
                Application.DoEvents();

                if (mRtcDataManagerPtr.PrepareModuleForDataLog())
                {
                    mRtcDataManagerPtr.DataLogDataReceived += new ReactDataLogDataReceivedEventHandler(mRtcDataManagerPtr_DataLogDataReceived);
                    tmrPoll.Start();
                    lblStatus.Text = "Data logging is on. Receiving log entries...";
                }
                else
                {
                    lblStatus.Text = "Data logging could not be started on the module.";
                }
            }
            catch (Exception ex)
            {
                lblStatus.Text = "Data logging could not be started: " + ex.Message;
            }
        }

        private void tmrPoll_Tick(object sender, EventArgs e)
        {
            try
            {
                mRtcDataManagerPtr.PoolForDataLogData();
            }
            catch (Exception ex)
            {
                tmrPoll.Stop();
                lblStatus.Text = "Data log stopped: " + ex.Message;
            }
        }

        /// <summary>
        /// Lists one log byte as its mode and data point index.
        /// </summary>
        private bool mRtcDataManagerPtr_DataLogDataReceived(ReactDatalogDataReceivedEventArgs ea)
        {
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke((Func<bool>)(() => mRtcDataManagerPtr_DataLogDataReceived(ea)));
            }

            lbDataLog.Items.Add(DateTime.Now.ToString("HH:mm:ss.fff") + "   Mode " + ea.Mode.ToString() +
                "   Data Point " + ea.DataPointUpperIndex.ToString() + "   (0x" + ea.RawDataByteRxd.ToString("X2") + ")");
            lbDataLog.TopIndex = lbDataLog.Items.Count - 1;
            return true;
        }

        private void frmDataLog_FormClosing(object sender, FormClosingEventArgs e)
        {
            tmrPoll.Stop();
            mRtcDataManagerPtr.DataLogDataReceived -= mRtcDataManagerPtr_DataLogDataReceived;
        }

        #endregion Event Handlers
    }
}
