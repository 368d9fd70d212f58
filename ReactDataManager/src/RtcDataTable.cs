using System;
using System.Data;

namespace ReactDataManager
{
    /// <summary>
    /// One curve of a curve set: its settings and a table with one row per data point.
    /// X_Input and Output_Delta travel to the module as signed bytes; new curves spread
    /// their inputs evenly over 0..100 %, with the output on the stock line.
    /// </summary>
    [Serializable()]
    public class RtcDataTable
    {
        //Variables
        private string mName = "";
        private float mGainPotScaler = RtcDataSet.DEFAULT_GAIN_POT_SCALER;
        private uint mDataPointCount = 0;
        private byte mValidFlag = 0xA5;
        private UInt16 mPostFilterWidth = RtcDataSet.DEFAULT_POST_FILTER_WIDTH;
        private float mDampiningFactor = RtcDataSet.DEFAULT_DAMPINGING_FACTOR;
        private DataTable mDataTable;
        //Providers
        public string Name { get { return mName; } set { mName = value; } }
        public float GainPotScaler { get { return mGainPotScaler; } set { mGainPotScaler = value; } }
        public uint DataPointCount { get { return mDataPointCount; } }
        public byte ValidFlag { get { return mValidFlag; } set { mValidFlag = value; } }
        public UInt16 PostFilterWidth { get { return mPostFilterWidth; } set { mPostFilterWidth = value; } }
        public float DampiningFactor { get { return mDampiningFactor; } set { mDampiningFactor = value; } }
        public DataTable Table { get { return mDataTable; } }

#region Constructors
        public RtcDataTable()
        {
            BuildDataTable();
        }
        public RtcDataTable(string Name, float GainPotScaler, uint NumberOfDataPoints, float DampiningFactor, UInt16 PostFilterWidth)
        {
            mName = Name;
            mGainPotScaler = GainPotScaler;
            mDataPointCount = NumberOfDataPoints;
            mDampiningFactor = DampiningFactor;
            mPostFilterWidth = PostFilterWidth;
            BuildDataTable();
        }
#endregion

        public void ResizeDataTableDataPoints(byte NumberOfDataPoints)
        {
            mDataPointCount = NumberOfDataPoints;
            mDataTable.Rows.Clear();
            AddDataPointRows();
        }

        /// <summary>
        /// Resets the curve to the stock line in place (same table, same rows), so that
        /// anything bound to the table sees the reset as column changes.
        /// </summary>
        public void RebuildDataTable()
        {
            foreach (DataRow row in mDataTable.Rows)
            {
                row["Y_Output"] = row["X_Input"];
                row["Output_Delta"] = 0;
            }
        }

        private void BuildDataTable()
        {
            mDataTable = new DataTable("RtcDataTable");
            mDataTable.Columns.Add("DataPointIndex", Type.GetType("System.Int32"));
            mDataTable.Columns.Add("X_Input", Type.GetType("System.Int32"));
            mDataTable.Columns.Add("Y_Input", Type.GetType("System.Int32"));
            mDataTable.Columns.Add("X_Output", Type.GetType("System.Int32"));
            mDataTable.Columns.Add("Y_Output", Type.GetType("System.Int32"));
            mDataTable.Columns.Add("Output_Delta", Type.GetType("System.Int32"));
            AddDataPointRows();
        }

        private void AddDataPointRows()
        {
            for (int i = 0; i < mDataPointCount; i++)
            {
                //Data points 1..n, inputs evenly spaced from 0 to 100 %
                int xInput = (mDataPointCount > 1) ? (int)Math.Round(i * 100.0 / (mDataPointCount - 1)) : 0;
                DataRow newRow = mDataTable.NewRow();
                newRow["DataPointIndex"] = i + 1;
                newRow["X_Input"] = xInput;
                newRow["Y_Input"] = xInput;
                newRow["X_Output"] = xInput;
                newRow["Y_Output"] = xInput;
                newRow["Output_Delta"] = 0;
                mDataTable.Rows.Add(newRow);
            }
        }
    }
}
