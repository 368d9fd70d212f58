using System;
using System.Data;
using System.IO;
using ReactDataManager;
using Xunit;

namespace IxtaVio.Tests
{
    public class ReactDataManagerTests : IDisposable
    {
        private readonly RtcDataManager mManager = new RtcDataManager();
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "rdm-" + Guid.NewGuid().ToString("N"));

        public ReactDataManagerTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            try
            {
                ReactModuleTests.Release(mManager);
            }
            catch (DllNotFoundException)
            {
                // no FTD2XX library (stubs/ftd2xx not built): there is no port to close
            }
            Directory.Delete(mDir, true);
        }

        private static void Bend(RtcDataTable curve, int row, int delta)
        {
            DataRow r = curve.Table.Rows[row];
            r["Output_Delta"] = delta;
            r["Y_Output"] = (int)r["X_Input"] + delta;
        }

        [Fact]
        public void CreateNewDataSetBuildsStockLineCurves()
        {
            Assert.True(mManager.CreateNewDataSet(1));
            RtcDataSet set = mManager.CurveDataSet;
            Assert.Equal(1031, set.CurveSetType);
            Assert.Equal("Track", mManager.SelectedCustomeCurveName);
            DataTable t = mManager.SelectedCurveDataTable.Table;
            Assert.Equal(35, t.Rows.Count);
            Assert.Equal(1, t.Rows[0]["DataPointIndex"]);
            Assert.Equal(0, t.Rows[0]["X_Input"]);
            Assert.Equal(100, t.Rows[34]["X_Input"]);
            Assert.Equal(t.Rows[17]["X_Input"], t.Rows[17]["Y_Output"]);
            Assert.Equal(0u, set.StockCurveDataTable.DataPointCount);
            Assert.Equal(0, set.StockCurveDataTable.Table.Rows.Count);
        }

        [Fact]
        public void CurveSetSavedToRdsOpensAgain()
        {
            mManager.CreateNewDataSet(1);
            mManager.CurveDataSet.Name = "My Truck";
            mManager.CurveDataSet.CurveDataTables[1].DampiningFactor = 0.5f;
            Bend(mManager.CurveDataSet.CurveDataTables[1], 10, 12);
            string file = Path.Combine(mDir, "set.rds");
            Assert.True(mManager.SaveCurrentDataSetToFile(file));

            mManager.CreateNewDataSet(3);
            Assert.True(mManager.OpenDataSetFromFile(file));
            Assert.True(mManager.DataSetCreated);
            RtcDataSet set = mManager.CurveDataSet;
            Assert.Equal("My Truck", set.Name);
            Assert.Equal(1031, set.CurveSetType);
            Assert.Equal(0.5f, set.CurveDataTables[1].DampiningFactor);
            Assert.Equal(12, set.CurveDataTables[1].Table.Rows[10]["Output_Delta"]);
            Assert.Equal("Sport", set.CurveSetInfoDataTable.Rows[1]["Name"]);
        }

        [Fact]
        public void CurveExportedToRdtImportsIntoAnotherSet()
        {
            mManager.CreateNewDataSet(1);
            mManager.SelectedCurveIndex = 2;
            Bend(mManager.SelectedCurveDataTable, 5, -9);
            string file = Path.Combine(mDir, "curve.rdt");
            Assert.True(mManager.SaveCurrentDataCurveToFile(file));

            mManager.CreateNewDataSet(2);
            mManager.SelectedCurveIndex = 1;
            Assert.True(mManager.OpenDataCurveFromFile(file));
            Assert.Equal("Street", mManager.SelectedCustomeCurveName);
            Assert.Equal("Tow", mManager.SelectedDefaultCurveName);
            Assert.Equal(-9, mManager.CurveDataSet.CurveDataTables[1].Table.Rows[5]["Output_Delta"]);
        }

        [Fact]
        public void CurveNamesSkipStockAndFindTheirIndex()
        {
            mManager.CreateNewDataSet(2);
            Assert.Equal(new[] { "Heavy Tow", "Tow", "Mileage", "Wet/Ice" }, mManager.GetCurveNamesInDataSet);
            Assert.Equal(2, mManager.GetRtcDataTableIndexForCurveName("mileage"));
            Assert.Equal(4, mManager.GetRtcDataTableIndexForCurveName("Stock"));
            Assert.Equal(-1, mManager.GetRtcDataTableIndexForCurveName("Race"));
        }

        [Fact]
        public void RdsFileConvertsToModuleImageAndBack()
        {
            // as the update path does: .rds bytes -> RtcDataSet -> 592-byte module image
            mManager.CreateNewDataSet(3);
            RtcDataTable crawl = mManager.CurveDataSet.CurveDataTables[3];
            crawl.PostFilterWidth = 2;
            crawl.GainPotScaler = 0.75f;
            Bend(crawl, 34, -30);
            string file = Path.Combine(mDir, "set.rds");
            mManager.SaveCurrentDataSetToFile(file);
            byte[] fileData = File.ReadAllBytes(file);
            RtcDataSet fromFile = (RtcDataSet)RtcTools.GetRtcObjectFromFile(ref fileData);

            byte[] image = ReactCommTools.ConvertRtcDataSetToByteArray(ref fromFile);
            Assert.Equal(592, image.Length);
            Assert.Equal(1033, BitConverter.ToUInt16(image, 16));

            RtcDataSet back = null;
            ReactCommTools.CreateRtcDataSetFromRawData(ref image, 0, ref back);
            Assert.Equal("Off-Road", back.Name);
            Assert.Equal(1033, back.CurveSetType);
            RtcDataTable curve = back.CurveDataTables[3];
            Assert.Equal("Crawl", curve.Name);
            Assert.Equal(35u, curve.DataPointCount);
            Assert.Equal(0xA5, curve.ValidFlag);
            Assert.Equal((ushort)2, curve.PostFilterWidth);
            Assert.Equal(0.75f, curve.GainPotScaler);
            Assert.Equal(35, curve.Table.Rows[34]["DataPointIndex"]);
            Assert.Equal(70, curve.Table.Rows[34]["Y_Output"]);
            Assert.Equal(-30, curve.Table.Rows[34]["Output_Delta"]);
            Assert.Equal(0u, back.StockCurveDataTable.DataPointCount);
        }

        [Fact]
        public void MissingOrCorruptFilesFailToOpen()
        {
            string corrupt = Path.Combine(mDir, "bad.rds");
            File.WriteAllBytes(corrupt, new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 });
            mManager.CreateNewDataSet(1);
            RtcDataSet set = mManager.CurveDataSet;
            mManager.SelectedCurveIndex = 2;
            RtcDataTable selected = mManager.SelectedCurveDataTable;
            Assert.False(mManager.OpenDataCurveFromFile(corrupt));
            Assert.Same(selected, mManager.SelectedCurveDataTable);

            // the set that the window still shows stays loaded, with its selected curve
            Assert.False(mManager.OpenDataSetFromFile(corrupt));
            Assert.True(mManager.DataSetCreated);
            Assert.Same(set, mManager.CurveDataSet);
            Assert.Same(selected, mManager.SelectedCurveDataTable);
            Assert.False(mManager.OpenDataSetFromFile(Path.Combine(mDir, "missing.rds")));
        }

        [Fact]
        public void FileOfTheOtherKindIsRefused()
        {
            string rds = Path.Combine(mDir, "set.rds");
            string rdt = Path.Combine(mDir, "curve.rdt");
            mManager.CreateNewDataSet(1);
            mManager.SaveCurrentDataSetToFile(rds);
            mManager.SaveCurrentDataCurveToFile(rdt);
            RtcDataTable selected = mManager.SelectedCurveDataTable;

            Assert.Throws<InvalidCastException>(() => mManager.OpenDataCurveFromFile(rds));
            Assert.Same(selected, mManager.SelectedCurveDataTable);
            Assert.Throws<InvalidCastException>(() => mManager.OpenDataSetFromFile(rdt));
            Assert.False(mManager.DataSetCreated);
        }
    }
}
