/*
 * Stand-in for XComponent.SliderBar.MACTrackBar, a third-party slider control that no package
 * registry serves. It keeps only the members ucSlider and its designer use: a focusable control
 * that paints a track line and a tracker, moves Value between Minimum and Maximum by mouse drag
 * (SmallChange/LargeChange on the arrow and page keys) and raises ValueChanged when Value changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XComponent.SliderBar
{
    /// <summary>
    /// A slider control that keeps Value clamped between Minimum and Maximum and draws it as a
    /// tracker on a line, inset at each end by IndentHeight plus half the tracker size.
    /// ValueToPosition and PositionToValue convert between Value and pixels; vertical sliders put
    /// Minimum at the bottom. A left-button drag with the mouse captured, or the arrow, page, Home
    /// and End keys, set Value. Only the Value setter raises ValueChanged, and only on a real
    /// change. The Minimum and Maximum setters pull Value back into range without raising it.
    /// </summary>
    public delegate void ValueChangedHandler(object sender, decimal value);

    public class MACTrackBar : Control
    {
        #region Attributes

        private int mMinimum = 0;
        private int mMaximum = 10;
        private int mValue = 0;
        private int mSmallChange = 1;
        private int mLargeChange = 2;
        private Orientation mOrientation = Orientation.Horizontal;
        private Color mBorderColor = SystemColors.ActiveBorder;
        private Color mTickColor = Color.Black;
        private Color mTrackerColor = Color.Black;
        private Color mTrackLineColor = Color.Black;
        private Size mTrackerSize = new Size(10, 20);
        private int mTrackLineHeight = 2;
        private int mIndentHeight = 6;
        private int mTickFrequency = 1;
        private int mTickHeight = 3;
        private TickStyle mTickStyle = TickStyle.None;
        private TickStyle mTextTickStyle = TickStyle.None;

        #endregion Attributes

        public event ValueChangedHandler ValueChanged;

        public MACTrackBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        #region Properties

        public int Minimum
        {
            get { return mMinimum; }
            set { mMinimum = value; if (mValue < value) mValue = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return mMaximum; }
            set { mMaximum = value; if (mValue > value) mValue = value; Invalidate(); }
        }

        public int Value
        {
            get { return mValue; }
            set
            {
                int lValue = Math.Max(mMinimum, Math.Min(mMaximum, value));
                if (lValue != mValue)
                {
                    mValue = lValue;
                    Invalidate();
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, mValue);
                    }
                }
            }
        }

        public int SmallChange { get { return mSmallChange; } set { mSmallChange = value; } }
        public int LargeChange { get { return mLargeChange; } set { mLargeChange = value; } }
        public Orientation Orientation { get { return mOrientation; } set { mOrientation = value; Invalidate(); } }
        public Color BorderColor { get { return mBorderColor; } set { mBorderColor = value; Invalidate(); } }
        public Color TickColor { get { return mTickColor; } set { mTickColor = value; Invalidate(); } }
        public Color TrackerColor { get { return mTrackerColor; } set { mTrackerColor = value; Invalidate(); } }
        public Color TrackLineColor { get { return mTrackLineColor; } set { mTrackLineColor = value; Invalidate(); } }
        public Size TrackerSize { get { return mTrackerSize; } set { mTrackerSize = value; Invalidate(); } }
        public int TrackLineHeight { get { return mTrackLineHeight; } set { mTrackLineHeight = value; Invalidate(); } }
        public int IndentHeight { get { return mIndentHeight; } set { mIndentHeight = value; Invalidate(); } }
        public int TickFrequency { get { return mTickFrequency; } set { mTickFrequency = value; Invalidate(); } }
        public int TickHeight { get { return mTickHeight; } set { mTickHeight = value; Invalidate(); } }
        public TickStyle TickStyle { get { return mTickStyle; } set { mTickStyle = value; Invalidate(); } }
        public TickStyle TextTickStyle { get { return mTextTickStyle; } set { mTextTickStyle = value; Invalidate(); } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Length of the track along the orientation and its start: the tracker's centre runs from
        /// Minimum at the left/bottom end to Maximum at the right/top end.
        /// </summary>
        private int TrackLength
        {
            get { return Math.Max(1, (mOrientation == Orientation.Vertical ? Height - mTrackerSize.Height : Width - mTrackerSize.Width) - 2 * mIndentHeight); }
        }

        private int ValueToPosition(int value)
        {
            int lRange = Math.Max(1, mMaximum - mMinimum);
            int lOffset = (int)((long)(value - mMinimum) * TrackLength / lRange);
            return mOrientation == Orientation.Vertical
                ? mIndentHeight + mTrackerSize.Height / 2 + TrackLength - lOffset
                : mIndentHeight + mTrackerSize.Width / 2 + lOffset;
        }

        private int PositionToValue(Point pt)
        {
            double lOffset = mOrientation == Orientation.Vertical
                ? mIndentHeight + mTrackerSize.Height / 2 + TrackLength - pt.Y
                : pt.X - mIndentHeight - mTrackerSize.Width / 2;
            return mMinimum + (int)Math.Round(lOffset * (mMaximum - mMinimum) / TrackLength);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            bool lVertical = mOrientation == Orientation.Vertical;
            int lCentre = lVertical ? Width / 2 : Height / 2;
            int lStart = ValueToPosition(lVertical ? mMaximum : mMinimum);
            int lEnd = ValueToPosition(lVertical ? mMinimum : mMaximum);

            using (Brush lTrack = new SolidBrush(mTrackLineColor))
            using (Brush lTracker = new SolidBrush(Enabled ? mTrackerColor : SystemColors.GrayText))
            using (Pen lTick = new Pen(mTickColor))
            using (Pen lBorder = new Pen(mBorderColor))
            {
                if (lVertical)
                    g.FillRectangle(lTrack, lCentre - mTrackLineHeight / 2, lStart, mTrackLineHeight, lEnd - lStart);
                else
                    g.FillRectangle(lTrack, lStart, lCentre - mTrackLineHeight / 2, lEnd - lStart, mTrackLineHeight);

                if (mTickStyle != TickStyle.None && mTickFrequency > 0)
                {
                    for (int v = mMinimum; v <= mMaximum; v += mTickFrequency)
                    {
                        int p = ValueToPosition(v);
                        if (lVertical)
                            g.DrawLine(lTick, 0, p, mTickHeight, p);
                        else
                            g.DrawLine(lTick, p, Height - 1 - mTickHeight, p, Height - 1);
                    }
                }

                int lPos = ValueToPosition(mValue);
                Rectangle lRect = lVertical
                    ? new Rectangle(lCentre - mTrackerSize.Width / 2, lPos - mTrackerSize.Height / 2, mTrackerSize.Width, mTrackerSize.Height)
                    : new Rectangle(lPos - mTrackerSize.Width / 2, lCentre - mTrackerSize.Height / 2, mTrackerSize.Width, mTrackerSize.Height);
                g.FillRectangle(lTracker, lRect);
                if (Focused)
                {
                    g.DrawRectangle(lBorder, 0, 0, Width - 1, Height - 1);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                Capture = true;
                Value = PositionToValue(e.Location);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Capture && e.Button == MouseButtons.Left)
            {
                Value = PositionToValue(e.Location);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Capture = false;
            base.OnMouseUp(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Right:
                    Value = mValue + mSmallChange;
                    break;
                case Keys.Down:
                case Keys.Left:
                    Value = mValue - mSmallChange;
                    break;
                case Keys.PageUp:
                    Value = mValue + mLargeChange;
                    break;
                case Keys.PageDown:
                    Value = mValue - mLargeChange;
                    break;
                case Keys.Home:
                    Value = mMinimum;
                    break;
                case Keys.End:
                    Value = mMaximum;
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }

        #endregion Methods
    }
}
