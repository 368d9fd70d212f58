/*
 * Shows one data point as a vertical gain bar with text boxes for the delta, the limits and the
 * throttle input X. SetInitialData derives the bar's limits from X and redraws everything through
 * InitalizeControls. UpdateData pushes a new delta in from outside. When the bar moves,
 * tbar_ValueChanged sets Y to X plus the bar value, marks limit values in red and raises
 * ValueChanged. The control name must stay ucSlider plus the index, because the owning panel finds
 * sliders by that name.
 */
namespace IxtaVio
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
    using XComponent.SliderBar;

	public partial class ucSlider : UserControl
	{
        public event ValueChangedEventHandler ValueChanged;
        public delegate void ValueChangedEventHandler(ValueChangedEventArgs ea);
        /// <summary>
        /// Bar limits for this data point; these defaults of 0 to 10 apply until SetInitialData
        /// computes new ones.
        /// </summary>
        private int mMaxLimit = 10;
        private int mMinLimit = 0;
        private int mDeltaValue = 0;
        /// <summary>
        /// X is the throttle input at which this slider sits and Y its output; a bar move sets Y to
        /// X plus the delta.
        /// </summary>
        private int mXOutput = 0;
        private int mYOutput = 0;
        private int mDataPointIndex = 0;
        public class ValueChangedEventArgs : EventArgs
        {
            public int DeltaValue = 0;
            public int XOutput = 0;
            public int YOutput = 0;
            public int DataPointIndex = 0;
            public ValueChangedEventArgs()
            {
            }
            public ValueChangedEventArgs(Int32 X_Output, Int32 Y_Output, Int32 Delta, Int32 DataPoint)
            {
                XOutput = X_Output;
                YOutput = Y_Output;
                DeltaValue = Delta;
                DataPointIndex = DataPoint;
            }
        }

        public ucSlider()
		{
            InitializeComponent();
            InitalizeControls();
        }

        /// <summary>
        /// Sets the index before InitializeComponent and names the control ucSlider plus that
        /// index, the name the panel searches for.
        /// </summary>
        public ucSlider(int DataPoint)
        {
            mDataPointIndex = DataPoint;
            InitializeComponent();
            InitalizeControls();
            this.Name = "ucSlider" + DataPoint.ToString();
        }

        public MACTrackBar TrackbarP
        {
            get { return tbar; }
            set { tbar = value; }
        }

        public int SliderMaximum
        {
            get { return tbar.Maximum; }
        }

        public int SliderMinimum
        {
            get { return tbar.Minimum; }
        }

        public int DetlaValue
        {
            get { return mDeltaValue; }
        }

        public int XOutputValue
        {
            get { return mXOutput; }
        }

        public int YOutputValue
        {
            get { return mYOutput; }
        }

        public int DataPointIndex
        {
            get { return mDataPointIndex; }
        }
        
        /// <summary>
        /// Light slate gray marks the selected slider, the same color tbar_Enter applies.
        /// </summary>
        public void SetAsSelected(bool IsSelected)
        {
            if(IsSelected)
            {
                this.BackColor = Color.LightSlateGray;
            }
            else
            {
                this.BackColor = System.Windows.Forms.Control.DefaultBackColor;
            }
        }
        /// <summary>
        /// Derives the limits from X: X = 30 gives -30 to 30, so Y stays between 0 and 60; X = 80
        /// gives -80 to 20, so Y stays between 0 and 100; X = 0 gives 0 to 3.
        /// </summary>
        public void SetInitialData(Int32 X_Output, Int32 Y_Output, Int32 Delta, Int32 DataPoint)
        {
            mXOutput = X_Output;
            mYOutput = Y_Output;
            mDeltaValue = Delta;
            mDataPointIndex = DataPoint;
            mMinLimit = X_Output * -1;
            if (X_Output == 0)
            {
                mMaxLimit = 3;
            }
            else if (X_Output <= 50)
            {
                mMaxLimit = X_Output;
            }
            else
            {
                mMaxLimit = 100 - X_Output;
            }
            InitalizeControls();
            this.Name = "ucSlider" + DataPoint.ToString();
        }

        /// <summary>
        /// Sets a new delta without recomputing the limits or the red limit marker; Update and
        /// Refresh repaint at once instead of waiting for the message loop.
        /// </summary>
        public void UpdateData(int Y_Output, int Delta)
        {
            mYOutput = Y_Output;
            mDeltaValue = Delta;
            tbar.Value = mDeltaValue;
            txtValue.Text = mDeltaValue.ToString();
            this.Update();
            this.Refresh();
        }

        /// <summary>
        /// The bar's range is set before its value, so the delta is placed against the new limits.
        /// </summary>
        private void InitalizeControls()
        {
            int intRangeLimit;
            intRangeLimit = mMaxLimit - mMinLimit;

            tbar.Maximum = mMaxLimit;
            tbar.Minimum = mMinLimit;
            txtMaxValue.Text = mMaxLimit.ToString();
            txtMinValue.Text = mMinLimit.ToString();
            tbar.SmallChange = 1;
            // LargeChange is a fifth of the range when the range is 15 or more and 2 otherwise: a
            // range of 60 gives 12 and a range of 3 gives 2.
            if (intRangeLimit >= 15)
            {
                tbar.LargeChange = intRangeLimit / 5;
            }
            else
            {
                tbar.LargeChange = 2;
            }
            tbar.Value = mDeltaValue;
            txtValue.Text = mDeltaValue.ToString();
            txtDataPointPosition.Text = mXOutput.ToString();

            // A value on either limit is shown on red; with the default limits a delta of 0 equals
            // the minimum, so a fresh slider starts red.
            if(tbar.Value == mMaxLimit || tbar.Value == mMinLimit)
            {
                txtValue.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                txtValue.BackColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// Reads the bar's own Value rather than the decimal argument and sets Y to X plus that
        /// value, so X 30 and value -5 give Y 25, then reports all four values.
        /// </summary>
        private void tbar_ValueChanged(object sender, decimal value)
        {
            txtValue.Text = tbar.Value.ToString();
            mYOutput = mXOutput + tbar.Value;
            mDeltaValue = tbar.Value;
            if (tbar.Value == mMaxLimit || tbar.Value == mMinLimit)
            {
                txtValue.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                txtValue.BackColor = System.Drawing.Color.White;
            }

            if (ValueChanged != null)
            {
                ValueChanged(new ValueChangedEventArgs(mXOutput, mYOutput, mDeltaValue, mDataPointIndex));
            }
        }

        /// <summary>
        /// While the bar has focus the slider is highlighted and its text boxes leave the tab
        /// order; tbar_Leave puts all four back, including the two the designer set with no tab
        /// stop.
        /// </summary>
        private void tbar_Enter(object sender, EventArgs e)
        {
            this.BackColor = Color.LightSlateGray;
            txtDataPointPosition.TabStop = false;
            txtMaxValue.TabStop = false;
            txtMinValue.TabStop = false;
            txtValue.TabStop = false;
        }

        private void tbar_Leave(object sender, EventArgs e)
        {
            this.BackColor = System.Windows.Forms.Control.DefaultBackColor;
            txtDataPointPosition.TabStop = true;
            txtMaxValue.TabStop = true;
            txtMinValue.TabStop = true;
            txtValue.TabStop = true;
        }

        private void ucSlider_Enter(object sender, EventArgs e)
        {
        }

        private void ucSlider_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A click on a bar that lacks focus calls Focus on this slider control rather than on the
        /// bar.
        /// </summary>
        private void tbar_MouseDown(object sender, MouseEventArgs e)
        {
	        if(!tbar.Focused)
	        {
		        this.Focus();
	        }
        }
    }
}
