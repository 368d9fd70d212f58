/*
 * Holds one curve set: a name, a type code, five curve tables and an index table listing each
 * curve table's slot and name. The constructor maps the short type codes 1, 2 and 3 to 1031, 1032
 * and 1033 and picks default table names for that type. It then builds the index table from those
 * names, so the tables must exist first. Slot 4 is the stock table, created with no data points.
 * The ISerializable members write and read the same fields and apply the same type-code mapping on
 * load.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Data;
using System.Windows.Forms;

using ReactSharedObjects;

namespace ReactDataManager
{
    [Serializable()]
    public class RtcDataSet : ISerializable
    {
        //Public Constants
        public const uint VERSION = 1;
        /// <summary>
        /// Gain scaler given to every default table.
        /// </summary>
        public const float DEFAULT_GAIN_POT_SCALER = 0.25f;
        /// <summary>
        /// Pair count for the four editable default tables; the packed byte layout also reserves
        /// exactly this many pairs per table.
        /// </summary>
        public const uint MAX_NUMBER_OF_DATAPOINTS = 35;
        public const uint MIN_NUMBER_OF_DATAPOINTS = 3;
        public const float DEFAULT_DAMPINGING_FACTOR = 0;
        public const UInt16 DEFAULT_POST_FILTER_WIDTH = 0;
        //Variables
        private string mName = "";
        /// <summary>
        /// Five slots, matching the five 112-byte records of the packed layout.
        /// </summary>
        private RtcDataTable[] mRtcDataTable = new RtcDataTable[5];
        private DataTable mRtcCurveSetInfoDataTable = new DataTable();
        private uint mDataSetVersion = 0;
        /// <summary>
        /// Type code used until a constructor sets it; both constructors replace it.
        /// </summary>
        private ushort mDataSetCurveType = 1031;
        //Providers
        public string Name { get { return mName; } set { mName = value; } }
        public RtcDataTable[] CurveDataTables { get { return mRtcDataTable; } set { mRtcDataTable = value; } }
        public DataTable CurveSetInfoDataTable { get { return mRtcCurveSetInfoDataTable; } set { mRtcCurveSetInfoDataTable = value; } }
        /// <summary>
        /// Slot 4 holds the stock table in every default layout.
        /// </summary>
        public RtcDataTable StockCurveDataTable { get { return mRtcDataTable[4]; } }
        public uint MyVersion { get { return mDataSetVersion; } }
        /// <summary>
        /// Widened from the ushort field; the byte packer copies only its first two bytes.
        /// </summary>
        public Int32 CurveSetType { get { return mDataSetCurveType; } }
        /// <summary>
        /// The description comes from CurveSetTypes and is keyed by the mapped type code.
        /// </summary>
        public string CurveSetTypeName { get { return CurveSetTypes.PersonalityDescription(mDataSetCurveType); } }
        
#region Constructors
        public RtcDataSet(ushort CurveSetType)
        {
            try
            {
                // Codes 1 to 3 become 1031 to 1033. Any other value is kept as given, and a code
                // outside those three later gets the same table names as 1031.
                if (CurveSetType == 1) CurveSetType = 1031;
                else if (CurveSetType == 2) CurveSetType = 1032;
                else if (CurveSetType == 3) CurveSetType = 1033;

                mDataSetCurveType = CurveSetType;
                // The set starts with the type description as its name; the byte unpacker replaces
                // it with the stored name.
                mName = CurveSetTypes.PersonalityDescription(CurveSetType);
                mDataSetVersion = VERSION;

                BuildDefaultCurveDataTables();

                // This call must come after BuildDefaultCurveDataTables because it reads each
                // table's Name.
                BuildCurveSetInfoDataTable();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
#endregion
#region ISerializable Members 
        /// <summary>
        /// Stores the table array, name, version, type code and index table under fixed keys that
        /// the protected constructor reads back; renaming a key breaks the loading of saved data.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("curvedt", mRtcDataTable, mRtcDataTable.GetType());       
            info.AddValue("name", mName);
            info.AddValue("version", mDataSetVersion);
            info.AddValue("curvesettype", mDataSetCurveType);
            info.AddValue("settingsdt", mRtcCurveSetInfoDataTable);            
        }
        /// <summary>
        /// Restores the fields under the keys that GetObjectData writes; the type code is read as
        /// UInt16, matching the ushort field it was stored from.
        /// </summary>
        protected RtcDataSet(SerializationInfo info, StreamingContext context)
        {
           // The one-slot array only supplies the RtcDataTable[] type to GetValue; the stored
           // array replaces it.
           RtcDataTable[] tdv = new RtcDataTable[1];

            mRtcDataTable = (RtcDataTable[])info.GetValue("curvedt", tdv.GetType());           
            mName = info.GetString("name");
            mDataSetVersion = info.GetUInt32("version");
            mDataSetCurveType = info.GetUInt16("curvesettype");
            //S3.6 and earlier used different personality values for these personaltities
            if (mDataSetCurveType == 1) mDataSetCurveType = 1031;
            else if (mDataSetCurveType == 2) mDataSetCurveType = 1032;
            else if (mDataSetCurveType == 3) mDataSetCurveType = 1033;

            DataTable dtTemp = new DataTable();
            mRtcCurveSetInfoDataTable = (DataTable)info.GetValue("settingsdt", dtTemp.GetType());
                        
        }
#endregion
        /// <summary>
        /// Replaces one slot with a new table; TableIndex must be 0 to 4. The index table is not
        /// rebuilt here, so its Name column keeps the name the slot had when that table was built.
        /// </summary>
        public void RebuildDataTable(int TableIndex, string Name, float GainPotScaler, uint NumberOfDataPoints, float DampiningFactor, UInt16 PostFilterWidth)
        {
            try
            {
                mRtcDataTable[TableIndex] = new RtcDataTable(Name, GainPotScaler, NumberOfDataPoints, DampiningFactor, PostFilterWidth);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The return value is always true; failures come out as exceptions.
        /// </summary>
        private bool BuildDefaultCurveDataTables()
        {
            try
            {
                switch (mDataSetCurveType)
                {
                    case 1031:
                        mRtcDataTable[0] = new RtcDataTable("Track", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[1] = new RtcDataTable("Sport", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[2] = new RtcDataTable("Street", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[3] = new RtcDataTable("Economy", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[4] = new RtcDataTable("Stock", DEFAULT_GAIN_POT_SCALER, 0, 0, 0);
                        break;
                    case 1032:
                        mRtcDataTable[0] = new RtcDataTable("Heavy Tow", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[1] = new RtcDataTable("Tow", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[2] = new RtcDataTable("Mileage", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[3] = new RtcDataTable("Wet/Ice", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[4] = new RtcDataTable("Stock", DEFAULT_GAIN_POT_SCALER, 0, 0, 0);
                        break;
                    case 1033:
                        mRtcDataTable[0] = new RtcDataTable("Mud/Sand", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[1] = new RtcDataTable("Street", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[2] = new RtcDataTable("Economy", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[3] = new RtcDataTable("Crawl", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[4] = new RtcDataTable("Stock", DEFAULT_GAIN_POT_SCALER, 0, 0, 0);
                        break;
                    // Any other code gets the same names as 1031.
                    default: //use High Perf as a default                    
                        mRtcDataTable[0] = new RtcDataTable("Track", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[1] = new RtcDataTable("Sport", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[2] = new RtcDataTable("Street", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[3] = new RtcDataTable("Economy", DEFAULT_GAIN_POT_SCALER, MAX_NUMBER_OF_DATAPOINTS, 0, 0);
                        mRtcDataTable[4] = new RtcDataTable("Stock", DEFAULT_GAIN_POT_SCALER, 0, 0, 0);
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Adds one row per slot with its index and name; a null slot would throw here, so all five
        /// slots must be filled first.
        /// </summary>
        private bool BuildCurveSetInfoDataTable()
        {
            try
            {
                mRtcCurveSetInfoDataTable = new DataTable();
                mRtcCurveSetInfoDataTable.Columns.Add("RtcDataTableIndex", Type.GetType("System.Int32"));
                mRtcCurveSetInfoDataTable.Columns.Add("Name", Type.GetType("System.String"));

                for (int i = 0; i < mRtcDataTable.Length; i++)
                {
                    DataRow newRow = mRtcCurveSetInfoDataTable.NewRow();
                    newRow["RtcDataTableIndex"] = i;
                    newRow["Name"] = mRtcDataTable[i].Name;
                    mRtcCurveSetInfoDataTable.Rows.Add(newRow);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
