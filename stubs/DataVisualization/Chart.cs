/*
 * Stand-in for the chart control of System.Windows.Forms.DataVisualization. Mono ships that
 * assembly only as a shell whose Chart.BeginInit, DataBind, HitTest, DataPointCollection.AddXY and
 * Axis.PixelPositionToValue throw NotImplementedException, so the program's chart cannot run on it.
 * This keeps only the members the program's chart code and designers use: chart areas with 0-100
 * style linear axes, series of Line/Spline/Area type drawn with markers and point labels, legends,
 * titles, binding series to a DataTable/DataView by XValueMember/YValueMembers (again on the next
 * paint after DataSource is set, as the real control does), hit-testing data points and turning a
 * pixel position into an axis value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    #region Enums

    /// <summary>
    /// Only three chart types exist here; the public SeriesChartType enum has many more, such as
    /// Point, Column and Bar, and this stub draws only these three.
    /// </summary>
    public enum SeriesChartType { Line, Spline, Area }

    public enum MarkerStyle { None, Circle }

    public enum ChartDashStyle { NotSet, Dash, Solid }

    public enum ChartElementType { Nothing, DataPoint }

    /// <summary>
    /// Descending, which the public enum also has, is missing here.
    /// </summary>
    public enum PointSortOrder { Ascending }

    /// <summary>
    /// Only Right exists here; the public Docking enum also has Top, Bottom and Left.
    /// </summary>
    public enum Docking { Right }

    #endregion Enums

    #region Chart

    public class Chart : Control, ISupportInitialize
    {
        const int LEGEND_WIDTH = 160;
        const int MARGIN = 10;

        private ChartNamedElementCollection<ChartArea> mChartAreas;
        private ChartNamedElementCollection<Series> mSeries;
        private ChartNamedElementCollection<Legend> mLegends;
        private ChartNamedElementCollection<Title> mTitles;
        private object mDataSource = null;
        private bool mBound = false;

        public Chart()
        {
            mChartAreas = new ChartNamedElementCollection<ChartArea>(this);
            mSeries = new ChartNamedElementCollection<Series>(this);
            mLegends = new ChartNamedElementCollection<Legend>(this);
            mTitles = new ChartNamedElementCollection<Title>(this);
            BackColor = Color.White;
            BorderlineColor = Color.Gray;
            DoubleBuffered = true;
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get { return mChartAreas; } }
        public ChartNamedElementCollection<Series> Series { get { return mSeries; } }
        public ChartNamedElementCollection<Legend> Legends { get { return mLegends; } }
        public ChartNamedElementCollection<Title> Titles { get { return mTitles; } }
        public Color BorderlineColor { get; set; }
        public ChartDashStyle BorderlineDashStyle { get; set; }

        /// <summary>
        /// Setting the source marks the series as unbound; the next paint binds them.
        /// </summary>
        public object DataSource
        {
            get { return mDataSource; }
            set { mDataSource = value; mBound = false; }
        }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>
        /// Refills every series that names its data members from the rows of DataSource.
        /// </summary>
        public void DataBind()
        {
            mBound = true;
            IEnumerable lRows = mDataSource is DataTable ? ((DataTable)mDataSource).DefaultView : mDataSource as IEnumerable;
            if (lRows == null)
                return;

            foreach (Series lSeries in mSeries)
            {
                if (String.IsNullOrEmpty(lSeries.YValueMembers))
                    continue;

                lSeries.Points.Clear();
                int lIndex = 0;
                foreach (object lRow in lRows)
                {
                    DataRowView lView = lRow as DataRowView;
                    double lX = String.IsNullOrEmpty(lSeries.XValueMember) ? lIndex : Convert.ToDouble(lView[lSeries.XValueMember]);
                    // The whole YValueMembers string is used as one column name here, while the
                    // public control accepts a comma-separated list of members for series with
                    // several Y values.
                    lSeries.Points.Add(new DataPoint(lX, Convert.ToDouble(lView[lSeries.YValueMembers])));
                    lIndex++;
                }
            }
        }

        /// <summary>
        /// Returns the data point of an enabled series under the pixel, the last drawn series first.
        /// </summary>
        public HitTestResult HitTest(int x, int y)
        {
            HitTestResult lResult = new HitTestResult();
            for (int s = mSeries.Count - 1; s >= 0; s--)
            {
                Series lSeries = mSeries[s];
                if (!lSeries.Enabled || lSeries.ChartType == SeriesChartType.Area)
                    continue;

                ChartArea lArea = GetArea(lSeries);
                float lRadius = Math.Max(lSeries.MarkerStyle == MarkerStyle.None ? 4 : lSeries.MarkerSize, 6) / 2f + 2;
                for (int p = 0; p < lSeries.Points.Count; p++)
                {
                    PointF lPixel = lArea.ValueToPixel(lSeries.Points[p]);
                    if (Math.Abs(lPixel.X - x) <= lRadius && Math.Abs(lPixel.Y - y) <= lRadius)
                    {
                        lResult.ChartElementType = ChartElementType.DataPoint;
                        lResult.Series = lSeries;
                        lResult.Object = lSeries.Points[p];
                        lResult.PointIndex = p;
                        return lResult;
                    }
                }
            }
            return lResult;
        }

        internal ChartArea GetArea(Series lSeries)
        {
            if (!String.IsNullOrEmpty(lSeries.ChartArea) && mChartAreas[lSeries.ChartArea] != null)
                return mChartAreas[lSeries.ChartArea];
            return mChartAreas[0];
        }

        /// <summary>
        /// The plot rectangle of the chart areas: the control less the axis labels, a visible title
        /// and the enabled legends on the right.
        /// </summary>
        internal Rectangle GetPlotRectangle()
        {
            int lTop = MARGIN;
            foreach (Title lTitle in mTitles)
            {
                if (lTitle.Visible && !String.IsNullOrEmpty(lTitle.Text))
                    lTop += Font.Height + 6;
            }
            int lRight = Width - MARGIN;
            foreach (Legend lLegend in mLegends)
            {
                if (lLegend.Enabled)
                {
                    lRight -= LEGEND_WIDTH;
                    break;
                }
            }
            int lLeft = 2 * Font.Height + 30;
            int lBottom = Height - 2 * Font.Height - 16;
            return new Rectangle(lLeft, lTop, Math.Max(lRight - lLeft, 1), Math.Max(lBottom - lTop, 1));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mDataSource != null && !mBound)
                DataBind();

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle lPlot = GetPlotRectangle();

            int lTitleY = MARGIN;
            foreach (Title lTitle in mTitles)
            {
                if (lTitle.Visible && !String.IsNullOrEmpty(lTitle.Text))
                {
                    TextRenderer.DrawText(g, lTitle.Text, Font, new Rectangle(0, lTitleY, Width, Font.Height + 4), ForeColor, TextFormatFlags.HorizontalCenter);
                    lTitleY += Font.Height + 6;
                }
            }

            // Only the first chart area gets axes, and all areas share one plot rectangle, whereas
            // the public control lays out and draws every chart area.
            if (mChartAreas.Count > 0)
                mChartAreas[0].PaintAxes(g, lPlot, Font);

            Region lOldClip = g.Clip;
            g.SetClip(Rectangle.Inflate(lPlot, 1, 1));
            foreach (Series lSeries in mSeries)
            {
                if (lSeries.Enabled && lSeries.Points.Count > 0)
                    lSeries.Paint(g, GetArea(lSeries));
            }
            g.Clip = lOldClip;

            foreach (Series lSeries in mSeries)
            {
                if (lSeries.Enabled)
                    lSeries.PaintLabels(g, GetArea(lSeries), Font);
            }

            PaintLegends(g, new Rectangle(lPlot.Right + MARGIN, lPlot.Top, LEGEND_WIDTH - MARGIN, lPlot.Height));

            // The border is drawn on every paint in BorderlineColor whatever BorderlineDashStyle
            // holds; in the public control the default NotSet draws no border.
            using (Pen lBorder = new Pen(BorderlineColor))
            {
                g.DrawRectangle(lBorder, 0, 0, Width - 1, Height - 1);
            }
        }

        private void PaintLegends(Graphics g, Rectangle lBounds)
        {
            int lY = lBounds.Top;
            foreach (Legend lLegend in mLegends)
            {
                if (!lLegend.Enabled)
                    continue;

                using (Font lBold = new Font(Font, FontStyle.Bold))
                {
                    TextRenderer.DrawText(g, lLegend.Title ?? "", lBold, new Rectangle(lBounds.Left, lY, lBounds.Width, Font.Height + 2), ForeColor, TextFormatFlags.EndEllipsis);
                }
                lY += Font.Height + 4;
                foreach (Series lSeries in mSeries)
                {
                    if (!lSeries.Enabled || (lSeries.Legend ?? "") != (lLegend.Name ?? ""))
                        continue;

                    using (SolidBrush lBrush = new SolidBrush(lSeries.Color))
                    {
                        g.FillRectangle(lBrush, lBounds.Left, lY + 3, 18, Font.Height - 6);
                    }
                    string lText = String.IsNullOrEmpty(lSeries.LegendText) ? lSeries.Name : lSeries.LegendText;
                    TextRenderer.DrawText(g, lText, Font, new Rectangle(lBounds.Left + 22, lY, lBounds.Width - 22, Font.Height + 2), ForeColor, TextFormatFlags.EndEllipsis);
                    lY += Font.Height + 2;
                }
                lY += Font.Height;
            }
        }
    }

    #endregion Chart

    #region Elements

    public class ChartNamedElement
    {
        public string Name { get; set; }

        internal Chart Chart { get; set; }

        /// <summary>
        /// A change of what is drawn repaints the chart, as with the real control.
        /// </summary>
        internal void Invalidate()
        {
            if (Chart != null)
                Chart.Invalidate();
        }
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        private Chart mChart;

        internal ChartNamedElementCollection(Chart chart)
        {
            mChart = chart;
        }

        public T this[string name]
        {
            get
            {
                foreach (T lItem in this)
                {
                    if (lItem.Name == name)
                        return lItem;
                }
                // A name that is not found gives null in this stub, unlike the public collection,
                // which throws an ArgumentException.
                return null;
            }
        }

        protected override void InsertItem(int index, T item)
        {
            item.Chart = mChart;
            base.InsertItem(index, item);
        }
    }

    public class ChartArea : ChartNamedElement
    {
        private Axis mAxisX;
        private Axis mAxisY;

        public ChartArea()
        {
            mAxisX = new Axis(this, false);
            mAxisY = new Axis(this, true);
        }

        public Axis AxisX { get { return mAxisX; } }
        public Axis AxisY { get { return mAxisY; } }

        internal Rectangle PlotRectangle
        {
            get { return Chart == null ? new Rectangle(0, 0, 1, 1) : Chart.GetPlotRectangle(); }
        }

        internal PointF ValueToPixel(DataPoint point)
        {
            return new PointF(mAxisX.ValueToPixel(point.XValue), mAxisY.ValueToPixel(point.YValues[0]));
        }

        internal void PaintAxes(Graphics g, Rectangle plot, Font font)
        {
            g.FillRectangle(Brushes.White, plot);
            using (Pen lGrid = new Pen(mAxisX.MajorGrid.LineColor))
            {
                for (double v = mAxisX.Minimum; v <= mAxisX.Maximum + 1e-9; v += mAxisX.Step)
                {
                    float lX = mAxisX.ValueToPixel(v);
                    g.DrawLine(lGrid, lX, plot.Top, lX, plot.Bottom);
                    string lText = v.ToString(CultureInfo.CurrentCulture);
                    Size lSize = TextRenderer.MeasureText(lText, font);
                    TextRenderer.DrawText(g, lText, font, new Point((int)lX - lSize.Width / 2, plot.Bottom + 3), Color.Black);
                }
            }
            using (Pen lGrid = new Pen(mAxisY.MajorGrid.LineColor))
            {
                for (double v = mAxisY.Minimum; v <= mAxisY.Maximum + 1e-9; v += mAxisY.Step)
                {
                    float lY = mAxisY.ValueToPixel(v);
                    g.DrawLine(lGrid, plot.Left, lY, plot.Right, lY);
                    string lText = v.ToString(CultureInfo.CurrentCulture);
                    Size lSize = TextRenderer.MeasureText(lText, font);
                    TextRenderer.DrawText(g, lText, font, new Point(plot.Left - lSize.Width - 3, (int)lY - lSize.Height / 2), Color.Black);
                }
            }
            g.DrawRectangle(Pens.Black, plot);

            if (!String.IsNullOrEmpty(mAxisX.Title))
            {
                TextRenderer.DrawText(g, mAxisX.Title, font, new Rectangle(plot.Left, plot.Bottom + font.Height + 6, plot.Width, font.Height + 2), Color.Black, TextFormatFlags.HorizontalCenter);
            }
            if (!String.IsNullOrEmpty(mAxisY.Title))
            {
                GraphicsState lState = g.Save();
                g.TranslateTransform(4, plot.Top + plot.Height / 2);
                g.RotateTransform(-90);
                SizeF lSize = g.MeasureString(mAxisY.Title, font);
                g.DrawString(mAxisY.Title, font, Brushes.Black, -lSize.Width / 2, 0);
                g.Restore(lState);
            }
        }
    }

    public class Axis
    {
        private ChartArea mArea;
        private bool mIsY;

        internal Axis(ChartArea area, bool isY)
        {
            mArea = area;
            mIsY = isY;
            // Axes start at a fixed 0 to 100 here; in the public control Minimum and Maximum
            // default to NaN, meaning the range is computed from the data.
            Minimum = 0;
            Maximum = 100;
            MajorGrid = new Grid();
            MinorGrid = new Grid();
            MinorTickMark = new TickMark();
        }

        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Interval { get; set; }
        public string Title { get; set; }
        public Grid MajorGrid { get; private set; }
        public Grid MinorGrid { get; private set; }
        public TickMark MinorTickMark { get; private set; }

        internal double Step
        {
            // With no Interval the step is a tenth of the range, so 0..100 gets lines every 10;
            // the public control picks an automatic interval instead.
            get { return Interval > 0 ? Interval : (Maximum - Minimum) / 10; }
        }

        /// <summary>
        /// Turns a pixel position in the chart's client area into a value on this axis.
        /// </summary>
        public double PixelPositionToValue(double position)
        {
            Rectangle lPlot = mArea.PlotRectangle;
            if (mIsY)
                return Maximum - (position - lPlot.Top) * (Maximum - Minimum) / lPlot.Height;
            return Minimum + (position - lPlot.Left) * (Maximum - Minimum) / lPlot.Width;
        }

        internal float ValueToPixel(double value)
        {
            Rectangle lPlot = mArea.PlotRectangle;
            if (mIsY)
                return (float)(lPlot.Top + (Maximum - value) * lPlot.Height / (Maximum - Minimum));
            return (float)(lPlot.Left + (value - Minimum) * lPlot.Width / (Maximum - Minimum));
        }
    }

    public class Grid
    {
        public Grid()
        {
            LineColor = Color.LightGray;
        }

        public Color LineColor { get; set; }
        public double Interval { get; set; }
    }

    /// <summary>
    /// Enabled and Interval of the minor tick mark, like the grids' Interval, are stored but never
    /// drawn here, whereas the public control draws minor tick marks when they are enabled.
    /// </summary>
    public class TickMark
    {
        public bool Enabled { get; set; }
        public double Interval { get; set; }
    }

    public class Legend : ChartNamedElement
    {
        public Legend()
        {
            Enabled = true;
            Docking = Docking.Right;
        }

        private bool mEnabled;

        public string Title { get; set; }
        public bool Enabled { get { return mEnabled; } set { mEnabled = value; Invalidate(); } }
        public Docking Docking { get; set; }
    }

    public class Title : ChartNamedElement
    {
        public Title()
        {
            Visible = true;
        }

        public string Text { get; set; }
        public bool Visible { get; set; }
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; }
        public Series Series { get; internal set; }
        public object Object { get; internal set; }
        public int PointIndex { get; internal set; }
    }

    #endregion Elements

    #region Series and points

    public class Series : ChartNamedElement
    {
        private DataPointCollection mPoints;
        private bool mEnabled;

        public Series()
        {
            mPoints = new DataPointCollection(this);
            Enabled = true;
            ChartType = SeriesChartType.Line;
            // Every new series is SteelBlue here; in the public control Color starts empty and the
            // chart's palette assigns one.
            Color = Color.SteelBlue;
            BorderWidth = 1;
            MarkerSize = 5;
            XValueMember = "";
            YValueMembers = "";
        }

        public DataPointCollection Points { get { return mPoints; } }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public string LegendText { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public int BorderWidth { get; set; }
        public bool Enabled { get { return mEnabled; } set { mEnabled = value; Invalidate(); } }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; }
        public string CustomProperties { get; set; }
        public string XValueMember { get; set; }
        public string YValueMembers { get; set; }

        /// <summary>
        /// Orders the points by their X value ("X") or first Y value.
        /// </summary>
        public void Sort(PointSortOrder pointSortOrder, string sortBy)
        {
            // OrderBy is a stable sort, so points with equal keys keep their order
            List<DataPoint> lSorted = mPoints.OrderBy(p => sortBy == "X" ? p.XValue : p.YValues[0]).ToList();
            mPoints.Clear();
            foreach (DataPoint lPoint in lSorted)
                mPoints.Add(lPoint);
        }

        private float Tension
        {
            get
            {
                string lProps = CustomProperties ?? "";
                int lPos = lProps.IndexOf("LineTension=");
                double lValue;
                if (lPos >= 0 && Double.TryParse(lProps.Substring(lPos + 12).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lValue))
                    return (float)lValue;
                // Without a LineTension custom property the spline tension is 0.5 here; the public
                // control's default is 0.8.
                return 0.5f;
            }
        }

        internal void Paint(Graphics g, ChartArea area)
        {
            PointF[] lPixels = new PointF[mPoints.Count];
            for (int i = 0; i < lPixels.Length; i++)
                lPixels[i] = area.ValueToPixel(mPoints[i]);

            if (ChartType == SeriesChartType.Area)
            {
                List<PointF> lPolygon = new List<PointF>(lPixels);
                float lBase = area.AxisY.ValueToPixel(area.AxisY.Minimum);
                lPolygon.Add(new PointF(lPixels[lPixels.Length - 1].X, lBase));
                lPolygon.Add(new PointF(lPixels[0].X, lBase));
                using (SolidBrush lBrush = new SolidBrush(Color))
                {
                    g.FillPolygon(lBrush, lPolygon.ToArray());
                }
                return;
            }

            using (Pen lPen = new Pen(Color, BorderWidth))
            {
                if (BorderDashStyle == ChartDashStyle.Dash)
                    lPen.DashStyle = DashStyle.Dash;
                if (lPixels.Length > 1)
                {
                    if (ChartType == SeriesChartType.Spline && lPixels.Length > 2)
                        g.DrawCurve(lPen, lPixels, Tension);
                    else
                        g.DrawLines(lPen, lPixels);
                }
            }

            if (MarkerStyle == MarkerStyle.Circle)
            {
                using (SolidBrush lBrush = new SolidBrush(Color))
                {
                    foreach (PointF p in lPixels)
                        g.FillEllipse(lBrush, p.X - MarkerSize / 2f, p.Y - MarkerSize / 2f, MarkerSize, MarkerSize);
                }
            }
        }

        internal void PaintLabels(Graphics g, ChartArea area, Font font)
        {
            foreach (DataPoint lPoint in mPoints)
            {
                if (!lPoint.IsValueShownAsLabel || String.IsNullOrEmpty(lPoint.Label))
                    continue;

                PointF lPixel = area.ValueToPixel(lPoint);
                SizeF lSize = g.MeasureString(lPoint.Label, font);
                RectangleF lBox = new RectangleF(lPixel.X + 6, lPixel.Y - lSize.Height - 6, lSize.Width, lSize.Height);
                g.FillRectangle(Brushes.LightYellow, lBox);
                g.DrawRectangle(Pens.Gray, lBox.X, lBox.Y, lBox.Width, lBox.Height);
                g.DrawString(lPoint.Label, font, Brushes.Black, lBox.Location);
            }
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private Series mSeries;

        internal DataPointCollection(Series series)
        {
            mSeries = series;
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            mSeries.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            mSeries.Invalidate();
        }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }
    }

    public class DataPoint
    {
        public DataPoint()
        {
            YValues = new double[1];
            Label = "";
        }

        public DataPoint(double xValue, double yValue)
            : this()
        {
            XValue = xValue;
            YValues[0] = yValue;
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public string Label { get; set; }
        public bool IsValueShownAsLabel { get; set; }
    }

    #endregion Series and points
}
