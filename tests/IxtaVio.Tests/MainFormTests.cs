using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using IxtaVio;
using IxtaVio.Properties;
using ReactDataManager;
using Xunit;

namespace IxtaVio.Tests
{
    // The main window's own editing rules, driven through its controls and handlers with a new
    // Performance curve set loaded the way the window loads one (needs a display: xvfb-run).
    public class MainFormTests : IDisposable
    {
        private readonly frmRtmsMain mForm = new frmRtmsMain();
        private readonly RtcDataManager mManager = new RtcDataManager();

        public MainFormTests()
        {
            Set("mRtcManager", mManager);
            Call("frmRtmsMain_Load", mForm, EventArgs.Empty);
            Assert.True(mManager.CreateNewDataSet(1));
            Call("LoadDataSet");
        }

        public void Dispose()
        {
            Settings.Default.ShowModeGainsOnGraph = false;
            Settings.Default.AdvancedModeIsOn = false;
            try
            {
                ReactModuleTests.Release(mManager);
            }
            catch (DllNotFoundException)
            {
            }
            mForm.Dispose();
        }

        private T Get<T>(string name)
        {
            return (T)typeof(frmRtmsMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mForm);
        }

        private void Set(string name, object value)
        {
            typeof(frmRtmsMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mForm, value);
        }

        private static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        private void Call(string name, params object[] args)
        {
            Call(mForm, name, args);
        }

        private DataRow Row(int index)
        {
            return mManager.SelectedCurveDataTable.Table.Rows[index];
        }

        // the pixel of an axis value: the axis maps pixels to values linearly
        private static int Pixel(Axis axis, double value)
        {
            double v0 = axis.PixelPositionToValue(0), v1 = axis.PixelPositionToValue(1);
            return (int)Math.Round((value - v0) / (v1 - v0));
        }

        private void Mouse(string handler, int x, int y)
        {
            Call(mForm, handler, null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        // edits a row of the curve set's property grid as the grid does: value set, then its event
        private void EditGridRow(string propertyName, object value)
        {
            ucReactCurveSetPropertyGrid control = Get<ucReactCurveSetPropertyGrid>("pgcCurveSetInfo");
            PropertyGrid grid = (PropertyGrid)control.Controls["pgCurveSet"];
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            GridItem item = Find(root, propertyName);
            object old = item.Value;
            item.PropertyDescriptor.SetValue(item.Parent.Value, value);
            Call(grid, "OnPropertyValueChanged", new PropertyValueChangedEventArgs(item, old));
        }

        private static GridItem Find(GridItem item, string propertyName)
        {
            if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == propertyName)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = Find(child, propertyName);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void NewCurveSetDialogLeavesTheOpenSetAloneWhileNoTypeIsChosen()
        {
            RtcDataManager manager = mManager;
            string setName = manager.CurveDataSet.Name, curveName = manager.CurveDataSet.CurveDataTables[0].Name;
            using (frmCreateNewCurveSet_Simple dialog = new frmCreateNewCurveSet_Simple(ref manager))
            {
                Call(dialog, "btnOk_Click", null, EventArgs.Empty);
            }
            Assert.Equal(setName, mManager.CurveDataSet.Name);
            Assert.Equal(curveName, mManager.CurveDataSet.CurveDataTables[0].Name);
        }

        [Fact]
        public void ChartDragIsClampedToTwiceTheInputAndWrittenToTheRow()
        {
            Chart chart = Get<Chart>("chrtTuneCurve");
            ChartArea area = chart.ChartAreas["ChartArea1"];
            DataPoint point = Get<Series>("mActiveSeries").Points[5];
            int x = (int)point.XValue;
            int px = Pixel(area.AxisX, x);

            Mouse("chrtTuneCurve_MouseDown", px, Pixel(area.AxisY, point.YValues[0]));
            Mouse("chrtTuneCurve_MouseMove", px, -50);
            Mouse("chrtTuneCurve_MouseUp", px, -50);

            Assert.Equal(2 * x, Convert.ToInt32(Row(5)["Y_Output"]));
            Assert.Equal(x, Convert.ToInt32(Row(5)["Output_Delta"]));
            Assert.Equal(x, Convert.ToInt32(Row(5)["X_Output"]));
            Assert.Null(Get<DataPoint>("mDataPointHigher"));
            Assert.True(Get<bool>("mDataSetChanged"));
        }

        [Fact]
        public void SliderMoveWritesOutputAndDeltaToTheRow()
        {
            ucSharpEq eq = Get<ucSharpEq>("eqCurve");
            eq.EqValueChanged += ea => Call("EqCurve_EqValueChanged", ea);
            Control slider = eq.Controls["ucSlider10"];
            Control bar = slider.Controls["tbar"];
            int x = (int)Row(10)["X_Output"];

            bar.GetType().GetProperty("Value").SetValue(bar, 7);

            Assert.Equal(x + 7, (int)Row(10)["Y_Output"]);
            Assert.Equal(7, (int)Row(10)["Output_Delta"]);
            Assert.True(Get<bool>("mDataSetChanged"));
        }

        [Fact]
        public void KnobStepSizeEditReachesTheCurveAndTheGainLinesFollowIt()
        {
            Settings.Default.ShowModeGainsOnGraph = true;
            Chart chart = Get<Chart>("chrtTuneCurve");
            int y = (int)Row(20)["Y_Output"];

            EditGridRow("GainPotScalar", 1.0f);

            Assert.Equal(1.0f, mManager.SelectedCurveDataTable.GainPotScaler);
            Assert.True(Get<bool>("mDataSetChanged"));
            Assert.False(chart.Series[0].Enabled);
            Assert.True(chart.Legends[1].Enabled);
            // gain 1 is knob step +4: +20 % of the output, gain 9 is -20 %, each clamped to 100
            Assert.Equal(Math.Min(100, (int)(y + y * 0.2f)), (int)chart.Series[1].Points[20].YValues[0]);
            Assert.Equal((int)(y - y * 0.2f), (int)chart.Series[9].Points[20].YValues[0]);
        }

        [Fact]
        public void ResetLinkRebuildsTheSelectedCurveAsStock()
        {
            Row(3)["Y_Output"] = 1;
            Row(3)["Output_Delta"] = 1 - (int)Row(3)["X_Output"];
            DataTable bound = mManager.SelectedCurveDataTable.Table;
            LinkLabel link = (LinkLabel)mForm.Controls["lnkResetCurveToStock"];

            Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null));

            Assert.Same(bound, mManager.SelectedCurveDataTable.Table);
            Assert.Equal((int)Row(3)["X_Input"], (int)Row(3)["Y_Output"]);
            Assert.Equal(0, (int)Row(3)["Output_Delta"]);
            Assert.Equal(Row(3)["Y_Output"], (int)Get<Series>("mActiveSeries").Points[3].YValues[0]);
        }

        [Fact]
        public void ViewCurveRowOverlaysAnotherCurveOfTheSetAndHidesItAgain()
        {
            RtcDataTable other = mManager.CurveDataSet.CurveDataTables[1];
            other.Table.Rows[10]["Y_Output"] = 3;
            Settings.Default.AdvancedModeIsOn = true;
            RtcDataManager manager = mManager;
            Get<ucReactCurveSetPropertyGrid>("pgcCurveSetInfo").SetRtcDataManager(ref manager);
            Chart chart = Get<Chart>("chrtTuneCurve");

            EditGridRow("ShowCurve_1_OnGraph", true);

            Series overlay = chart.Series[11];
            Assert.Equal(other.Name, overlay.Name);
            Assert.True(overlay.Enabled);
            Assert.Equal(other.Table.Rows.Count, overlay.Points.Count);
            Assert.Equal(3, overlay.Points[10].YValues[0]);

            EditGridRow("ShowCurve_1_OnGraph", false);

            Assert.False(overlay.Enabled);
            Assert.Empty(overlay.Points);
        }

        [Fact]
        public void CurveSetFileThatFailsToOpenIsNotSavedOver()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mft-" + Guid.NewGuid().ToString("N"));
            string kept = Path.Combine(dir, "kept.rds"), bad = Path.Combine(dir, "bad.rds");
            byte[] badBytes = { 0, 1, 2, 3, 4, 5, 6, 7 };
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(bad, badBytes);
            Set("mFileSavePath", kept);
            try
            {
                UpdateServiceTests.Answered(mForm, "OpenTuneSetFromRecentFiles", bad);
                UpdateServiceTests.Answered(mForm, "SaveTuneSetToFile");

                Assert.Equal(badBytes, File.ReadAllBytes(bad));
                Assert.Equal(mManager.CurveDataSet.Name, ((RtcDataSet)RtcTools.GetRtcObjectFromFile(kept)).Name);
            }
            finally
            {
                Call(mForm, "RemoveFromRecentFileList", kept);
                Directory.Delete(dir, true);
            }
        }
    }
}
