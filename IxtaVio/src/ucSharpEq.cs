/*
 * Lays out a row of ucSlider controls, one per data point, between optional columns of Gain, Max,
 * Min and X captions, and sizes itself to fit them. AddSliderControls builds blank sliders when
 * the control is created or the slider count is set. AddDataSource fills the sliders from a
 * DataTable and rebuilds them only when the row count differs. UpdateSliderData and
 * SetSliderSelected reach a single slider through its control name. Every slider's ValueChanged
 * runs into SliderValueChanged, which raises it again as EqValueChanged unless
 * IgnoreValueChangedEvent is set.
 */
using System;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace IxtaVio
{
    public partial class ucSharpEq : UserControl
    {
        /// <summary>
        /// Raised once for each slider change that SliderValueChanged forwards; handlers get the
        /// data point's X, new Y, delta and index.
        /// </summary>
        public event EqValueChangedEventHandler EqValueChanged;
        public delegate void EqValueChangedEventHandler(EqValueChangedEventArgs ea);
        /// <summary>
        /// Upper bound applied by the NumberOfSliders setter; AddDataSource takes the row count
        /// directly and does not apply it.
        /// </summary>
        const int MAX_SLIDERS = 35;
        /// <summary>
        /// Number of sliders AddSliderControls builds; AddDataSource also compares it with the row
        /// count to decide whether to rebuild.
        /// </summary>
        private int mNumberOfSliders = 10;
        private bool mIgnoreValueChangedEvent = false;
        /// <summary>
        /// Index last passed to SetSliderSelected; -1 means none, and RemoveSliders restores it
        /// whenever sliders are dropped.
        /// </summary>
        private int mSelectedSliderDataIndex = -1;
        /// <summary>
        /// Chooses which caption columns appear: Left or Right shows one side, Both shows two, and
        /// None hides all eight labels.
        /// </summary>
        public enum DisplayLabelStyle
        {
            None,
            Left,
            Right,
            Both
        }
        DisplayLabelStyle mDisplayLabelStyle = DisplayLabelStyle.Both;

        /// <summary>
        /// Builds the default ten blank sliders at once, so the control shows sliders before any
        /// data is loaded.
        /// </summary>
        public ucSharpEq()
        {
            InitializeComponent();
            AddSliderControls();
        }


        /// <summary>
        /// While true, slider changes still update each slider's own values but are not passed on
        /// through EqValueChanged.
        /// </summary>
        public bool IgnoreValueChangedEvent
        {
            get { return mIgnoreValueChangedEvent; }
            set { mIgnoreValueChangedEvent = value; }
        }

        public BorderStyle BorderType
        {
		    get { return BorderStyle;}
		    set {BorderStyle = value;
	    }
	    }

        /// <summary>
        /// The style is read only when sliders are rebuilt, so setting it alone neither moves nor
        /// hides any label.
        /// </summary>
        public DisplayLabelStyle ShowLabelsOnEqStyle
        {
            get { return mDisplayLabelStyle; }
            set { mDisplayLabelStyle = value; }
        }

        /// <summary>
        /// Setting this always rebuilds every slider through AddSliderControls, which drops their
        /// data; values above 35 are stored as 35, so 40 yields 35 sliders.
        /// </summary>
        public int NumberOfSliders
        {
            get { return mNumberOfSliders; }
            set { 
                if(value > MAX_SLIDERS) 
                {
                    mNumberOfSliders = MAX_SLIDERS;
                }
                else
                {
                    mNumberOfSliders = value;
                }
                AddSliderControls();
            }
        }

        /// <summary>
        /// Finds the slider by the control name ucSlider plus index, so index 4 looks up ucSlider4,
        /// and hands it the new output and delta; an index with no such slider is ignored.
        /// </summary>
        public void UpdateSliderData(int Y_Output, int DealtaValue, int DataPointIndex)
        {
            ucSlider usSliderP;
            usSliderP = (ucSlider)this.Controls["ucSlider" + DataPointIndex.ToString()];

            if(usSliderP != null)
            {
                usSliderP.UpdateData(Y_Output, DealtaValue);
            }
            
        }

        /// <summary>
        /// Moves input focus to the named slider and records its index; nothing happens when no
        /// slider has that name.
        /// </summary>
        public void SetSliderSelected(int DataPointIndex, bool IsSelected)
        {
            ucSlider usSliderP;
            usSliderP = (ucSlider)this.Controls["ucSlider" + DataPointIndex.ToString()];

            if (usSliderP != null)
            {
                usSliderP.Focus();
                mSelectedSliderDataIndex = DataPointIndex;
            }
        }

        /// <summary>
        /// Expects one row per data point with X_Output, Y_Output and Output_Delta columns holding
        /// Int32 values, because the casts unbox them as int. When the row count equals the current
        /// slider count, the existing sliders keep their places and only get new data. Otherwise
        /// the labels are placed again, the sliders are rebuilt and the control is resized.
        /// </summary>
        public void AddDataSource(DataTable dataTable)
        {
            int intLabelWidth = 0;
            int intLastRightLabelLocation = 0;
            int intLastLeftLabelLocation = 0;
            int intBottomSliderEdgeMax = 0;
            ucSlider usSliderP;
            bool RedrawSliders = false;

            if (mNumberOfSliders != dataTable.Rows.Count)
                RedrawSliders = true;

            mNumberOfSliders = dataTable.Rows.Count;

            if(RedrawSliders)
            {
                lblGainLeft.Visible = false;
                lblMaxLeft.Visible = false;
                lblMinLeft.Visible = false;
                lblXLeft.Visible = false;

                lblGainRight.Visible = false;
                lblMaxRight.Visible = false;
                lblMinRight.Visible = false;
                lblXRight.Visible = false;
            }
            if (RedrawSliders && (mDisplayLabelStyle == DisplayLabelStyle.Left || mDisplayLabelStyle == DisplayLabelStyle.Both))
            {
                // Left captions sit five pixels lower here than AddSliderControls places them, and
                // the right captions copy these Y values.
                lblGainLeft.Location = new System.Drawing.Point(-1, 2);
                lblGainLeft.Visible = true;

                lblMaxLeft.Location = new System.Drawing.Point(1, 24);
                lblMaxLeft.Visible = true;

                lblMinLeft.Location = new System.Drawing.Point(3, 154);
                lblMinLeft.Visible = true;

                lblXLeft.Location = new System.Drawing.Point(12, 172);
                lblXLeft.Visible = true;

                // The first slider starts right after the widest left caption; with the designer
                // sizes that is the 28-pixel Gain label.
                intLastLeftLabelLocation = GetWidestLeftLable();
            }

            if (RedrawSliders)
            {
                // Old sliders must go before new ones are added, because a lookup by name returns
                // the first control whose name matches.
                RemoveSliders();
            }

            for (int Index = 0; Index < mNumberOfSliders; Index++)
            {
                if (RedrawSliders)
                {
                    // The int constructor names the slider ucSlider plus Index, and the lookup on
                    // the next line relies on that name.
                    this.Controls.Add(new ucSlider(Index));

                    usSliderP = (ucSlider)this.Controls["ucSlider" + Index.ToString()];
                    // Sliders sit edge to edge: with a 28-pixel left column and 22-pixel sliders,
                    // slider 3 starts at 28 + 3 × 22 = 94.
                    usSliderP.Location = new System.Drawing.Point(intLastLeftLabelLocation + (Index * usSliderP.Size.Width), 0);
                    usSliderP.ValueChanged += new ucSlider.ValueChangedEventHandler(SliderValueChanged);
                    usSliderP.SetAsSelected(false);
                    // SetInitialData derives the slider's limits from X_Output and shows the
                    // delta.
                    usSliderP.SetInitialData(((int)dataTable.Rows[Index]["X_Output"]), ((int)dataTable.Rows[Index]["Y_Output"]), ((int)dataTable.Rows[Index]["Output_Delta"]), Index);
                    // Only the last slider's right edge and bottom survive the loop; they decide
                    // where the right captions go and how tall the control becomes.
                    intLastRightLabelLocation = usSliderP.Location.X + usSliderP.Width;
                    intBottomSliderEdgeMax = usSliderP.Location.Y + usSliderP.Size.Height;
                }
                else
                {
                    // On the same-count path sliders are matched to rows by name, so a missing
                    // slider simply skips its row.
                    usSliderP = (ucSlider)this.Controls["ucSlider" + Index.ToString()];

                    if (usSliderP != null)
                    {
                        usSliderP.SetInitialData(((int)dataTable.Rows[Index]["X_Output"]), ((int)dataTable.Rows[Index]["Y_Output"]), ((int)dataTable.Rows[Index]["Output_Delta"]), Index);
                    }
                }
            }

            intLabelWidth = intLastRightLabelLocation;
            if (RedrawSliders && (mDisplayLabelStyle == DisplayLabelStyle.Right || mDisplayLabelStyle == DisplayLabelStyle.Both))
            {
                // Right captions start two pixels past the last slider: ten sliders after a
                // 28-pixel column end at 248, so the captions go at 250.
                intLabelWidth = intLastRightLabelLocation + 2;
                lblGainRight.Location = new System.Drawing.Point(intLabelWidth, lblGainLeft.Location.Y);
                lblGainRight.Visible = true;

                lblMaxRight.Location = new System.Drawing.Point(intLabelWidth, lblMaxLeft.Location.Y);
                lblMaxRight.Visible = true;

                lblMinRight.Location = new System.Drawing.Point(intLabelWidth, lblMinLeft.Location.Y);
                lblMinRight.Visible = true;

                lblXRight.Location = new System.Drawing.Point(intLabelWidth, lblXLeft.Location.Y);
                lblXRight.Visible = true;
            }

            if(RedrawSliders)
            {
                // Width adds the widest right caption plus one pixel and height adds four to the
                // slider bottom, so the example above gives 279 by 190.
                this.Size = new System.Drawing.Size(intLabelWidth + GetWidestRightLable() + 1, intBottomSliderEdgeMax + 4);
            }

        }

        /// <summary>
        /// Rebuilds the whole row of blank sliders from mNumberOfSliders and the label style, then
        /// sizes the control; the layout matches the rebuild path of AddDataSource, but without
        /// data and with tab order set.
        /// </summary>
        private void AddSliderControls()
        {
            int intLabelWidth = 0;
            int intLastRightLabelLocation = 0;
            int intLastLeftLabelLocation = 0;
            int intBottomSliderEdgeMax = 0;

            lblGainLeft.Visible = false;
            lblMaxLeft.Visible = false;
            lblMinLeft.Visible = false;
            lblXLeft.Visible = false;

            lblGainRight.Visible = false;
            lblMaxRight.Visible = false;
            lblMinRight.Visible = false;
            lblXRight.Visible = false;
            if (mDisplayLabelStyle == DisplayLabelStyle.Left || mDisplayLabelStyle == DisplayLabelStyle.Both)
            {
                lblGainLeft.Location = new System.Drawing.Point(-1, 2);
                lblGainLeft.Visible = true;

                lblMaxLeft.Location = new System.Drawing.Point(1, 19);
                lblMaxLeft.Visible = true;

                lblMinLeft.Location = new System.Drawing.Point(3, 149);
                lblMinLeft.Visible = true;

                lblXLeft.Location = new System.Drawing.Point(12, 167);
                lblXLeft.Visible = true;

                intLastLeftLabelLocation = GetWidestLeftLable();
            }

            RemoveSliders();

            for (int Index = 0; Index < mNumberOfSliders; Index++)
            {
                this.Controls.Add(new ucSlider(Index));
                
                ucSlider usSliderP = (ucSlider)this.Controls["ucSlider" + Index.ToString()];
                usSliderP.Location = new System.Drawing.Point(intLastLeftLabelLocation + (Index * usSliderP.Size.Width), 0);
                usSliderP.ValueChanged += new ucSlider.ValueChangedEventHandler(SliderValueChanged);
                usSliderP.SetAsSelected(false);
                // Tab order follows the slider index, so Tab moves from left to right.
                usSliderP.TabIndex = Index;
                intLastRightLabelLocation = usSliderP.Location.X + usSliderP.Width;
                intBottomSliderEdgeMax = usSliderP.Location.Y + usSliderP.Size.Height;
            }

            intLabelWidth = intLastRightLabelLocation;
            if (mDisplayLabelStyle == DisplayLabelStyle.Right || mDisplayLabelStyle == DisplayLabelStyle.Both)
            {
                intLabelWidth = intLastRightLabelLocation + 2;
                lblGainRight.Location = new System.Drawing.Point(intLabelWidth, lblGainLeft.Location.Y);
                lblGainRight.Visible = true;

                lblMaxRight.Location = new System.Drawing.Point(intLabelWidth, lblMaxLeft.Location.Y);
                lblMaxRight.Visible = true;

                lblMinRight.Location = new System.Drawing.Point(intLabelWidth, lblMinLeft.Location.Y);
                lblMinRight.Visible = true;

                lblXRight.Location = new System.Drawing.Point(intLabelWidth, lblXLeft.Location.Y);
                lblXRight.Visible = true;
            }
            // No extra pixel is added here, so ten sliders with both caption columns give 278 by
            // 190.
            this.Size = new System.Drawing.Size(intLabelWidth + GetWidestRightLable(), intBottomSliderEdgeMax+4);
        }

        /// <summary>
        /// Copies each slider's change into the panel's own argument type and raises it again,
        /// unless forwarding is switched off or nothing is subscribed.
        /// </summary>
        private void SliderValueChanged(ucSlider.ValueChangedEventArgs ea)
        {
            if (mIgnoreValueChangedEvent == false && EqValueChanged != null)
            {
                EqValueChanged(new EqValueChangedEventArgs(ea.XOutput, ea.YOutput, ea.DeltaValue, ea.DataPointIndex));
            }
        }

        private void RemoveSliders()
        {
            ucSlider usSliderP;
            // Walks backwards so that RemoveAt does not shift controls still to be checked; only
            // ucSlider children are removed and the caption labels stay.
            for (int Index = this.Controls.Count - 1; Index >= 0; Index--)
            {
                usSliderP = this.Controls[Index] as ucSlider;
                if(usSliderP != null)
                {
                    this.Controls.RemoveAt(Index);
                    usSliderP.Dispose();
                }
            }
            mSelectedSliderDataIndex = -1;
        }


        /// <summary>
        /// Returns the widest of the four left captions, which becomes the x offset of the first
        /// slider.
        /// </summary>
        private int GetWidestLeftLable()
        {
            int intWidth = 0;
            intWidth = lblGainLeft.Size.Width;
            if (lblMaxLeft.Size.Width > intWidth)
            {
                intWidth = lblMaxLeft.Size.Width;
            }

            if (lblMinLeft.Size.Width > intWidth)
            {
                intWidth = lblMinLeft.Size.Width;
            }

            if (lblXLeft.Size.Width > intWidth)
            {
                intWidth = lblXLeft.Size.Width;
            }

            return intWidth;
        }

        /// <summary>
        /// Works like GetWidestLeftLable for the right column; its result is added to the control's
        /// width even while these labels are hidden.
        /// </summary>
        private int GetWidestRightLable()
        {
            int intWidth = 0;

            intWidth = lblGainRight.Size.Width;

            if (lblMaxRight.Size.Width > intWidth)
            {
                intWidth = lblMaxRight.Size.Width;
            }

            if (lblMinRight.Size.Width > intWidth)
            {
                intWidth = lblMinRight.Size.Width;
            }

            if (lblXRight.Size.Width > intWidth)
            {
                intWidth = lblXRight.Size.Width;
            }

            return intWidth;
        }

        /// <summary>
        /// Carries the data of EqValueChanged; ControlName uses the prefix usSlider, so index 2
        /// gives usSlider2, unlike the ucSlider names the panel's lookups use.
        /// </summary>
        public class EqValueChangedEventArgs : EventArgs
        {
            public Int32 DeltaValue = 0;
            public Int32 XOutput = 0;
            public Int32 YOutput = 0;
            public Int32 DataPointIndex = 0;
            public string ControlName = "";
            public EqValueChangedEventArgs()
            {
            }
            public EqValueChangedEventArgs(Int32 X_Output, Int32 Y_Output, Int32 Delta, Int32 DataPoint)
            {
                XOutput = X_Output;
                YOutput = Y_Output;
                DeltaValue = Delta;
                DataPointIndex = DataPoint;
                ControlName = "usSlider" + DataPointIndex.ToString();
            }

        }

        

    }
}
