/*
 * Defines private nested types for the main form: an enum naming the columns of a curve grid, an
 * enum of update states from start through writing files and diagnostics to success, error or
 * exit, and a class holding an integer minimum and maximum.
 */
using System;
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;

using ReactSharedObjects;
using ReactDataManager;

namespace IxtaVio
{
    public partial class frmRtmsMain : Form
    {
        #region Private Enums

        /// <summary>
        /// Member order fixes the integer values, so DataPointIndex is 0 and Delta is 5, and
        /// reordering shifts any column index cast from these names.
        /// </summary>
        enum CurveColumns
        {
            DataPointIndex,
            X_Input,
            Y_Input,
            X_Output,
            Y_Output,
            Delta
        }

        /// <summary>
        /// NotSet comes first, so a default-initialized variable of this type holds NotSet.
        /// </summary>
        enum ReactUpdateSates
        {
            NotSet,
            Start,
            ConnectToDevice,
            GetDeviceUpdateDetailsFromHyperbase,
            NoUpdates,
            DetermineUpdateStatus,
            WriteApplicationFileToDevice,
            WriteTuneFileToDevice,
            WriteSerialNumberToHyperBase,
            DisconnectDevice,
            DisconnectDeviceForRetry,
            UpdatesAreDisabled,
            ReadDiagnosticData,
            SendDiagnosticDataToServer,
            Error,
            UserCanceled,
            Success,
            PrepareForExit,
            Exit
        }
        #endregion

        #region Private Classes

        class TestObfuscation
        {

            #region Constructor methods

            public TestObfuscation()
            {
            }
            #endregion
        }
        #endregion

        class DataPointMinMax
        {
            #region Properties

            /// <summary>
            /// Both bounds start at zero, so a new instance describes the range 0 to 0 until they
            /// are set.
            /// </summary>
            public Int32 MinValue = 0;
            public Int32 MaxValue = 0;
            #endregion

            #region Constructors and finalizers

            public DataPointMinMax()
            {

            }
            #endregion
        }
    }
}
