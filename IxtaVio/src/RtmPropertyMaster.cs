/*
 * Defines the objects the curve set grid displays, together with the editors and converters it
 * uses. RtmPropertyMaster is the root. Its properties hold nested setting objects, each marked
 * with ExpandableObjectConverter and returning an empty ToString, so each node opens into child
 * rows under a blank summary. At run time, visibility, read-only state, row labels and the
 * Selected Curve choices are changed by fetching an attribute from TypeDescriptor for the class
 * and overwriting its non-public field or property through reflection, so the change is made on
 * the class's attribute and not on one object. The UITypeEditor classes show NumericUpDown or
 * ListBox drop-downs with fixed ranges, and the converters turn enums, booleans and curve names
 * into the text shown.
 */
using System;
using System.Data;
using System.Drawing.Design;
using System.Reflection;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Globalization;

using ReactDataManager;

namespace IxtaVio
{
    public partial class ucReactCurveSetPropertyGrid : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Finds the non-public field that holds an attribute's value: under .NET by its name
        /// (looked up ignoring case), under Mono, whose attributes keep the value in the backing
        /// field of their property, by that backing field.
        /// </summary>
        private static FieldInfo GetAttributeField(Type AttributeType, string FieldName)
        {
            FieldInfo fi = AttributeType.GetField(FieldName, BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi == null)
            {
                fi = AttributeType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(f => f.Name.EndsWith(">k__BackingField"));
            }
            return fi;
        }

        /// <summary>
        /// The root object bound to pgCurveSet. Each property is a node in the grid, grouped by
        /// Category. The control overwrites the child values after construction, so the field
        /// initializers only matter before SetPropertyGrid runs.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmPropertyMaster
        {
            /// <summary>
            /// The child objects are created with the master and can be swapped through the public
            /// setters; the control only assigns their members.
            /// </summary>
            RtmCurveSetProperties mCurveSetProp = new RtmCurveSetProperties();
            RtmGraphDataLabelProperties mGraphDataLabelProperties = new RtmGraphDataLabelProperties();
            RtmGraphModeGainSettings mGraphsModeGainProp = new RtmGraphModeGainSettings();
            RtmCurveProperties mCurveProp = new RtmCurveProperties();
            RtmGraphViewCurveSettings mViewCurveSettings = new RtmGraphViewCurveSettings();

            public enum UserModes { Standard, Advanced };
            private UserModes mUserMode = UserModes.Standard;
            private bool mUsePlusMinusForDataEntry = false;

            /// <summary>
            /// SetPropertyGrid hides this node when advanced mode is off.
            /// </summary>
            [Browsable(true),
               Category("Curve Data Set"),
             DisplayName("Curve Set Properties"), ReadOnly(false) ]
            public RtmCurveSetProperties CurveSet
            {
                get { return mCurveSetProp; }
                set { mCurveSetProp = value; }
            }

            [Browsable(true),
               Category("Curve Properties"),
               DisplayName("Selected Curve Properties"), ReadOnly(false)]
            public RtmCurveProperties CurveProperties
            {
                get { return mCurveProp; }
                set { mCurveProp = value; }
            }

            /// <summary>
            /// Hidden from the grid, yet SetPropertyGrid still fills it from the
            /// ShowDataPointLabels setting.
            /// </summary>
            [Browsable(false),
              Category("View\\Graph Settings"),
              DisplayName("Graph Data Label Settings"), ReadOnly(false)]
            public RtmGraphDataLabelProperties GraphLabels
            {
                get { return mGraphDataLabelProperties; }
                set { mGraphDataLabelProperties = value; }
            }

            /// <summary>
            /// Its ModeGainValueToShow row is hidden when advanced mode is off.
            /// </summary>
            [Browsable(true),
              Category("View\\Graph Settings"),
              DisplayName("Graph Mode Gain Settings"), ReadOnly(false)]
            public RtmGraphModeGainSettings GraphModeGainSettings
            {
                get { return mGraphsModeGainProp; }
                set { mGraphsModeGainProp = value; }
            }

            /// <summary>
            /// This node and its three rows are hidden together when advanced mode is off.
            /// </summary>
            [Browsable(true),
              Category("View\\Graph Settings"),
              DisplayName("View Non-Selected Curves"), ReadOnly(false)]
            public RtmGraphViewCurveSettings GraphCurveViewSettings
            {
                get { return mViewCurveSettings; }
                set { mViewCurveSettings = value; }
            }

            /// <summary>
            /// Hidden. When shown, DataEntryConverter displays the two entry mode texts in place of
            /// True and False.
            /// </summary>
            [Browsable(false),
              Category("Data Entry Settings"),
              DisplayName("Entry Mode"), ReadOnly(false),
              TypeConverter(typeof(DataEntryConverter))]
            public bool UsePlusMinusForDataEntry
            {
                get { return mUsePlusMinusForDataEntry; }
                set { mUsePlusMinusForDataEntry = value; }
            }



            /// <summary>
            /// Only records the mode. Which rows show is decided by the EnableBrowseableForProperty
            /// calls.
            /// </summary>
            public void SetUserModeControls(UserModes UserMode)
            {
                mUserMode = UserMode;
            }

            /// <summary>
            /// Sets the ReadOnly attribute of one of this class's own properties. PropertyName must
            /// name a property of RtmPropertyMaster; otherwise the descriptor lookup returns null
            /// and the next access throws.
            /// </summary>
            public void EnableReadOnlyForProperty(string PropertyName, bool IsReadOnly)
            {
                this.SetReadOnlyProperty(this, PropertyName, IsReadOnly);
            }
            
            /// <summary>
            /// Gets the ReadOnlyAttribute of property strPropertyName from T's type descriptors and
            /// overwrites its non-public IsReadOnly field, which is looked up ignoring case. The
            /// new value applies to every object of type T.
            /// </summary>
            private void SetReadOnlyProperty<T>(string strPropertyName, bool IsReadOnly)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                ReadOnlyAttribute attrib = (ReadOnlyAttribute)(pd.Attributes[typeof(ReadOnlyAttribute)]);
                FieldInfo isReadOnly = GetAttributeField(attrib.GetType(), "IsReadOnly");
                isReadOnly.SetValue(attrib, IsReadOnly);
            }

            /// <summary>
            /// The obj argument only lets the compiler infer T; its value is never read.
            /// </summary>
            private void SetReadOnlyProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetReadOnlyProperty<T>(strPropertyName, bIsBrowsable);
            }

            /// <summary>
            /// Same pattern for Browsable. SetPropertyGrid hides the CurveSet and
            /// GraphCurveViewSettings nodes this way when advanced mode is off.
            /// </summary>
            public void EnableBrowseableForProperty(string PropertyName, bool IsBrowsable)
            {
                this.SetBrowsableProperty(this, PropertyName, IsBrowsable);
            }

            /// <summary>
            /// Overwrites the non-public Browsable field of the property's BrowsableAttribute. A
            /// property name not found on T makes pd null, and the following access throws.
            /// </summary>
            private void SetBrowsableProperty<T>(string strPropertyName, bool bIsBrowsable)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                BrowsableAttribute attrib = (BrowsableAttribute)(pd.Attributes[typeof(BrowsableAttribute)]);
                FieldInfo isBrowsable = GetAttributeField(attrib.GetType(), "Browsable");
                isBrowsable.SetValue(attrib, bIsBrowsable);
            }

            private void SetBrowsableProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetBrowsableProperty<T>(strPropertyName, bIsBrowsable);
            }
        }

        /// <summary>
        /// Smoothing settings of the selected curve. They are copied in from the curve table's
        /// DampiningFactor and PostFilterWidth, and the change handler writes them back.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmCurveSmoothingAdjustmentProperties
        {
            private ushort mSmoothingTime = 1;
            private float mSmoothingFactor = 0;

            /// <summary>
            /// Returning empty text keeps the collapsed node's value cell blank instead of showing
            /// the class name. The other setting classes do the same.
            /// </summary>
            public override string ToString()
            {
                return "";
            }

            /// <summary>
            /// Edited through UpDownSmoothingFactorEditor, limited to 0 to 1 in steps of 0.001.
            /// </summary>
            [Browsable(true),
            Category("Curve Set Information"),
            DisplayName("Smoothing Factor"),
            Description("This is used to smooth the throttle response when you move the " +
            "accelerator pedal quickly (i.e. rough terrain, full throttle take-off, etc.)."+
            "  This value adjust the strength of the pedal smoothing.  Values range "+
            "from 0 to 1, with the higher values proving stronger smoothing. Suggested " +
            "value near 0.5."),
            DefaultValue(0),
            ReadOnly(false),
            Editor(typeof(UpDownSmoothingFactorEditor), typeof(UITypeEditor))]
            public float SmoothiingFactor
            {
                get 
                {
                    return mSmoothingFactor;
                }
                set { mSmoothingFactor = value; }
            }
            /// <summary>
            /// Edited through SmoothingTimeSelection, which offers 0 to 3. SetPropertyGrid caps the
            /// loaded value at 3 to match.
            /// </summary>
            [Browsable(true),
            Category("Curve Set Information"),
            DisplayName("Smoothing Time"),
            Description("This value broadens the effect of the Smoothing Factor by taking "+
                        "in more samples to smooth over. The higher the number, the broader "+
                        "the smoothing window is applied over. These values range from 0 to 3 "+
                        "with suggested settings being 1 to 2."),
            DefaultValue(0),
            ReadOnly(false),
            Editor(typeof(SmoothingTimeSelection), typeof(UITypeEditor))]
            public ushort SmoothiingTime
            {
                get { return mSmoothingTime; }
                set 
                {
                    mSmoothingTime = value; 
                }
            }

            public void EnableBrowseableForProperty(string PropertyName, bool IsBrowsable)
            {
                this.SetBrowsableProperty(this, PropertyName, IsBrowsable);
            }

            private void SetBrowsableProperty<T>(string strPropertyName, bool bIsBrowsable)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                BrowsableAttribute attrib = (BrowsableAttribute)(pd.Attributes[typeof(BrowsableAttribute)]);
                FieldInfo isBrowsable = GetAttributeField(attrib.GetType(), "Browsable");
                isBrowsable.SetValue(attrib, bIsBrowsable);
            }

            private void SetBrowsableProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetBrowsableProperty<T>(strPropertyName, bIsBrowsable);
            }
        }

        /// <summary>
        /// The point count, the knob step size and the nested smoothing settings of the selected
        /// curve.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmCurveAdjustmentProperties
        {
            RtmCurveSmoothingAdjustmentProperties mSmoothingAdj = new RtmCurveSmoothingAdjustmentProperties();
            UInt32 mDataPointCount = 35;
            Single mGainPotScalare = 0.7F;

            public override string ToString()
            {
                return "";
            }

            /// <summary>
            /// Hidden and read-only. The count is filled from the curve table, and the change
            /// handler only reports edits of it without writing them back.
            /// </summary>
            [Browsable(false),
            Category("Curve Set Information"),
            DisplayName("Number of Data Points"),
            DefaultValue(35),
            ReadOnly(true),
            Editor(typeof(UpDownCurvePointCountEditor), typeof(UITypeEditor))]
            public UInt32 DataPointCount
            {
                get { return mDataPointCount; }
                set { mDataPointCount = value; }
            }

            /// <summary>
            /// The knob step size row. Values come from UpDownGainPotScalarEditor, which allows 0
            /// to 5 in steps of 0.1.
            /// </summary>
            [Browsable(true),
            Category("Curve Set Information"),
            DisplayName("Knob Step Size"),
            Description("This sets the amplification level between each step when" +
                        " turning the rotary knob for more or less response.  Values" +
                        " can range from 0 to 5 with suggested settings being near 1.0." +
                        "  You can see the effect by changing the Display Mode Gains " +
                        "on Graph below to TRUE."),
            DefaultValue(0.7),
            ReadOnly(false),
            Editor(typeof(UpDownGainPotScalarEditor), typeof(UITypeEditor))]
            public float GainPotScalar
            {
                get { return mGainPotScalare; }
                set
                {
                    // Rounds to one decimal with halves going away from zero. The value passes
                    // through decimal, so the rounding is decided on the decimal value and not on
                    // the float's binary form: 0.75 becomes 0.8 and 0.74 becomes 0.7. Values
                    // loaded from the data manager go through this too, so a stored 0.75 appears
                    // as 0.8 in the grid.
                    mGainPotScalare = (float)decimal.Round((decimal)value, 1, MidpointRounding.AwayFromZero);
                }
            }

            /// <summary>
            /// Nested node holding SmoothiingFactor and SmoothiingTime. The change handler sees
            /// those inner property names, not SmoothingAdjustments.
            /// </summary>
            [Browsable(true),
            Category("Curve Set Information"),
            DisplayName("Smoothing Adjustments"), ReadOnly(false)]
            public RtmCurveSmoothingAdjustmentProperties SmoothingAdjustments
            {
                get { return mSmoothingAdj; }
                set { mSmoothingAdj = value; }
            }


            public void EnableBrowseableForProperty(string PropertyName, bool IsBrowsable)
            {
                this.SetBrowsableProperty(this, PropertyName, IsBrowsable);
            }

            private void SetBrowsableProperty<T>(string strPropertyName, bool bIsBrowsable)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                BrowsableAttribute attrib = (BrowsableAttribute)(pd.Attributes[typeof(BrowsableAttribute)]);
                FieldInfo isBrowsable = GetAttributeField(attrib.GetType(), "Browsable");
                isBrowsable.SetValue(attrib, bIsBrowsable);
            }

            private void SetBrowsableProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetBrowsableProperty<T>(strPropertyName, bIsBrowsable);
            }
        }

        /// <summary>
        /// The selected curve's name, notes and nested settings.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmCurveProperties
        {
            private string mCurveName = "Mud/Sand";
            private string mCustomNotes = "";

            RtmCurveAdjustmentProperties mCurveAdjProp = new RtmCurveAdjustmentProperties();

            public override string ToString()
            {
                return "";
            }

            /// <summary>
            /// Shown read-only. SetPropertyGrid and SetCurve fill it from SelectedDefaultCurveName.
            /// </summary>
            [Browsable(true),
            Category("Curve Set Information"),
            DisplayName("Curve Name"),
            ReadOnly(true)]
            public string CurveName
            {
                get { return mCurveName; }
                set { mCurveName = value; }
            }
            [Browsable(true),
            Category("Curve Set Information"),
            DisplayName("Curve Notes"),
            ReadOnly(false),
            Description("Use this field to add notes about the selected curve. " +
                        "A maximum of 16 characters can be used.")]
            public string CurveNotes
            {
                get { return mCustomNotes; }
                set
                {
                    // Keeps at most 16 characters, so an 18-character entry loses its last 2. The
                    // change handler then copies the shortened text into the curve table's Name.
                    if (value.Length > 16)
                    {
                        value = value.Remove(16);
                    }
                    mCustomNotes = value;
                }
            }

            [Browsable(true),
            Category("Curve Set Information"),
           DisplayName("Curve Settings\\Adjustments"),
           ReadOnly(false)]
            public RtmCurveAdjustmentProperties CurveSettings
            {
                get { return mCurveAdjProp; }
                set { mCurveAdjProp = value; }
            }

            public void EnableBrowseableForProperty(string PropertyName, bool IsBrowsable)
            {
                this.SetBrowsableProperty(this, PropertyName, IsBrowsable);
            }

            private void SetBrowsableProperty<T>(string strPropertyName, bool bIsBrowsable)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                BrowsableAttribute attrib = (BrowsableAttribute)(pd.Attributes[typeof(BrowsableAttribute)]);
                FieldInfo isBrowsable = GetAttributeField(attrib.GetType(), "Browsable");
                isBrowsable.SetValue(attrib, bIsBrowsable);
            }

            private void SetBrowsableProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetBrowsableProperty<T>(strPropertyName, bIsBrowsable);
            }
        }

        /// <summary>
        /// The curve set's type name, its notes and the selected-curve choice.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmCurveSetProperties
        {
            private string mCurveSetTypeName = "Performance";
            private string mCurveSetNotes = "Performance";
            private string mCurveSelected = "Mode1";
            
            RtmCurveProperties mCurveProp = new RtmCurveProperties();

            public override string ToString()
            {
                return "";
            }

            [Browsable(true),
              Category("Curve Set Information"),
             DisplayName("Curve Set Name\\Personality Type"), ReadOnly(true)]
            public string CurveSetTypeName
            {
                get { return mCurveSetTypeName; }
                set { mCurveSetTypeName = value; }
            }
            [Browsable(true),
              Category("Curve Set Information"),
             DisplayName("Curve Set Notes"), ReadOnly(false)]
            public string CurveSetNotes
            {
                get { return mCurveSetNotes; }
                set { mCurveSetNotes = value; }
            }

            /// <summary>
            /// CurveNameConverter builds the drop-down list from the ArgumentsAttribute on this
            /// property. The four names given here are the list only until UpdateArrayProperty
            /// replaces it.
            /// </summary>
            [Category("Curve Set Information"),
             DisplayName("Selected Curve - Click to change"), 
             TypeConverter(typeof(CurveNameConverter)),
             CurveNameConverter.ArgumentsAttribute(new string[] { "Mode1", "Mode2", "Mode3", "Mode4" })]
            public string CurveSelected
            {
                get { return mCurveSelected; }
                set { mCurveSelected = value; }
            }

            /// <summary>
            /// Replaces the drop-down list for CurveSelected with the given names. The list lives
            /// on the class's attribute, so it changes for every RtmCurveSetProperties object.
            /// </summary>
            public void UpdateArrayProperty(string[] curves)
            {
                this.SetArrayProperty(this, "CurveSelected", curves);
            }

            /// <summary>
            /// Finds this property's ArgumentsAttribute and writes Property1 through PropertyInfo,
            /// since that property's setter is private. The parameter named IsReadOnly is the array
            /// of names.
            /// </summary>
            private void SetArrayProperty<T>(string strPropertyName, string[] IsReadOnly)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                CurveNameConverter.ArgumentsAttribute attrib = (CurveNameConverter.ArgumentsAttribute)(pd.Attributes[typeof(CurveNameConverter.ArgumentsAttribute)]);
                PropertyInfo prop = attrib.GetType().GetProperty("Property1", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                prop.SetValue(attrib, IsReadOnly, null);
            }

            private void SetArrayProperty<T>(T obj, string strPropertyName, string[] bIsBrowsable)
            {
                this.SetArrayProperty<T>(strPropertyName, bIsBrowsable);
            }
        }

        /// <summary>
        /// Holds the data point label flag. SetPropertyGrid loads it from the ShowDataPointLabels
        /// setting, and its node is hidden in the master.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmGraphDataLabelProperties
        {
            private bool mShowDataPointLabels = false;

            public override string ToString()
            {
                return "";
            }

            [Browsable(true),
             Category("Data Label"),
             DisplayName("Display Data Point Labels"),
             ReadOnly(true),
             DefaultValue(false),
             Description("When set to true, the data point label for the selected data point "+
                         "in the data grid will be displayed on the graph.")]
            public bool ShowDataPointLabelsOnGraph
            {
                get { return mShowDataPointLabels; }
                set { mShowDataPointLabels = value; }
            }
        }

        /// <summary>
        /// Mode gain display options: whether gains are drawn and which knob step to draw.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmGraphModeGainSettings
        {
            private bool mShowModeGains = true;
            private ModeGains mModeGain = ModeGains.GainAll;

            public override string ToString()
            {
                return "";
            }

            [Browsable(true),
             Category("Graph Settings"),
             DisplayName("Display Mode Gains On Graph"),
             ReadOnly (false),
             DefaultValue(false),
             Description("When set to true, the effective gains for each mode (knob steps) "+
                         "will be displayed on the graph.")]
            public bool ShowModeGainsOnGraph
            {
                get { return mShowModeGains; }
                set 
                {
                    mShowModeGains = value;
                    // Turning the display off makes ModeGainValueToShow read-only, and turning it
                    // on makes it editable again. The setter also runs when SetPropertyGrid loads
                    // the saved flag, so the row's state follows the setting from the start.
                    this.SetAllToReadyOnly(!value);
                }
            }
            /// <summary>
            /// Shown through KnobStepSelectorForGraphing, so the row lists the Description text of
            /// each ModeGains member that has one.
            /// </summary>
            [Browsable(true),
             Category("Graph Settings"),
             DisplayName("Knob Step(s) to Display"), ReadOnly(false),
             Description("Selects the individual knob step gain or All steps to "+
                         "be displayed on the graph."),
             TypeConverter(typeof(KnobStepSelectorForGraphing))]
            public ModeGains ModeGainValueToShow
            {
                get { return mModeGain; }
                set { mModeGain = value; }
            }

            /// <summary>
            /// Changes the ReadOnly flag of ModeGainValueToShow only.
            /// </summary>
            public void SetAllToReadyOnly(bool IsReadOnly)
            {
                this.SetReadOnlyProperty(this, "ModeGainValueToShow", IsReadOnly);
            }

            private void SetReadOnlyProperty<T>(string strPropertyName, bool IsReadOnly)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                ReadOnlyAttribute attrib = (ReadOnlyAttribute)(pd.Attributes[typeof(ReadOnlyAttribute)]);
                FieldInfo isReadOnly = GetAttributeField(attrib.GetType(), "IsReadOnly");
                isReadOnly.SetValue(attrib, IsReadOnly);
            }

            private void SetReadOnlyProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetReadOnlyProperty<T>(strPropertyName, bIsBrowsable);
            }

            public void EnableBrowseableForProperty(string PropertyName, bool IsBrowsable)
            {
                this.SetBrowsableProperty(this, PropertyName, IsBrowsable);
            }

            private void SetBrowsableProperty<T>(string strPropertyName, bool bIsBrowsable)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                BrowsableAttribute attrib = (BrowsableAttribute)(pd.Attributes[typeof(BrowsableAttribute)]);
                FieldInfo isBrowsable = GetAttributeField(attrib.GetType(), "Browsable");
                isBrowsable.SetValue(attrib, bIsBrowsable);
            }

            private void SetBrowsableProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetBrowsableProperty<T>(strPropertyName, bIsBrowsable);
            }
        }

        /// <summary>
        /// Three checkbox rows for drawing other curves of the set on the graph. Each slot pairs a
        /// show flag with the RtcDataTableIndex of its curve, and the row's label is rewritten to
        /// include that curve's name.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmGraphViewCurveSettings
        {
            private bool mShowCurve1 = false;
            /// <summary>
            /// A value of -1 marks a slot with no curve. GetCurveId returns it unchanged, and the
            /// change handler reports it as the curve id.
            /// </summary>
            private int mCurve1TuneId = -1;
            private bool mShowCurve2 = false;
            private int mCurve2TuneId = -1;
            private bool mShowCurve3 = false;
            private int mCurve3TuneId = -1;

            public enum ViewCurve { Curve1, Curve2, Curve3 };

            public override string ToString()
            {
                return "";
            }

            [Browsable(true),
             Category("Graph Settings"),
             DisplayName("Display Curve 1 On Graph"),
             ReadOnly (false),
             DefaultValue(false),
             Description("When set to true the curve will be displayed as read only on the graph.")]
            public bool ShowCurve_1_OnGraph
            {
                get { return mShowCurve1; }
                set { mShowCurve1 = value; }
            }
            [Browsable(true),
             Category("Graph Settings"),
             DisplayName("Display Curve 2 On Graph"),
             ReadOnly (false),
             DefaultValue(false),
             Description("When set to true the curve will be displayed as read only on the graph.")]
            public bool ShowCurve_2_OnGraph
            {
                get { return mShowCurve2; }
                set { mShowCurve2 = value; }
            }
            [Browsable(true),
             Category("Graph Settings"),
             DisplayName("Display Curve 3 On Graph"),
             ReadOnly(false),
             DefaultValue(false),
             Description("When set to true the curve will be displayed as read only on the graph.")]
            public bool ShowCurve_3_OnGraph
            {
                get { return mShowCurve3; }
                set { mShowCurve3 = value; }
            }

            // Reads the ID stored for the given view curve, or -1 if none is set.
            public int GetCurveId(ViewCurve Curve)
            {
                int curveId = -1;

                if (Curve == ViewCurve.Curve1)
                {
                    curveId = mCurve1TuneId;
                }
                else if (Curve == ViewCurve.Curve2)
                {
                    curveId = mCurve2TuneId;
                }
                else if (Curve == ViewCurve.Curve3)
                {
                    curveId = mCurve3TuneId;
                }
                else { curveId = -1; }

                return curveId;
            }

            /// <summary>
            /// Walks the curve set table in row order, skipping rows whose Name is stock or equals
            /// SelectedCurveName, ignoring case. The first three remaining rows fill slots 1 to 3
            /// with their RtcDataTableIndex and a "Show &lt;name&gt; on Graph" label; later rows
            /// only advance the counter. For rows Stock, A, B, C, D with B selected, slot 1 gets A,
            /// slot 2 gets C and slot 3 gets D. RtcDataTableIndex must hold boxed int values for
            /// the cast to succeed.
            /// </summary>
            public void SetupCurves(DataTable DtCurves, string SelectedCurveName)
            {
                // Populate the the remaining 3 non-default curves here
                int curveCounter = 1;
                for (int i = 0; i < DtCurves.Rows.Count; i++)
                {
                    // SelectedCurveName must not be null, since ToLower is called on it for every
                    // row.
                    if (DtCurves.Rows[i]["Name"].ToString().ToLower() != "stock" && DtCurves.Rows[i]["Name"].ToString().ToLower() != SelectedCurveName.ToLower())
                    {
                        if (curveCounter == 1)
                        {
                            this.mCurve1TuneId = (int)DtCurves.Rows[i]["RtcDataTableIndex"];
                            this.SetCurveName(this, "ShowCurve_1_OnGraph", "Show " + DtCurves.Rows[i]["Name"].ToString() + " on Graph");
                        }
                        else if (curveCounter == 2)
                        {
                            this.mCurve2TuneId = (int)DtCurves.Rows[i]["RtcDataTableIndex"];
                            this.SetCurveName(this, "ShowCurve_2_OnGraph", "Show " + DtCurves.Rows[i]["Name"].ToString() + " on Graph");
                        }
                        else if (curveCounter == 3)
                        {
                            this.mCurve3TuneId = (int)DtCurves.Rows[i]["RtcDataTableIndex"];   
                            this.SetCurveName(this, "ShowCurve_3_OnGraph", "Show " + DtCurves.Rows[i]["Name"].ToString() + " on Graph");
                        }   
                        curveCounter++;
                    }
                }
            }

            /// <summary>
            /// Fills one slot directly with the given id and label, without reading the table. An
            /// enum value outside the three slots changes nothing.
            /// </summary>
            public void SetupCurve(ViewCurve Curve, string DisplayText, int CurveId)
            {
                if (Curve == ViewCurve.Curve1)
                {
                    this.mCurve1TuneId = CurveId;
                    this.SetCurveName(this, "ShowCurve_1_OnGraph", DisplayText);
                }
                else if (Curve == ViewCurve.Curve2)
                {
                    this.mCurve2TuneId = CurveId;
                    this.SetCurveName(this, "ShowCurve_2_OnGraph", DisplayText);
                }
                else if (Curve == ViewCurve.Curve3)
                {
                    this.mCurve3TuneId = CurveId;
                    this.SetCurveName(this, "ShowCurve_3_OnGraph", DisplayText);
                }
            }

            /// <summary>
            /// Overwrites the non-public _DisplayName field of the property's DisplayNameAttribute,
            /// looked up ignoring case, so the row text changes for every object of this class.
            /// </summary>
            private void SetCurveName<T>(string strPropertyName, string DisplayText)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                DisplayNameAttribute attrib = (DisplayNameAttribute)(pd.Attributes[typeof(DisplayNameAttribute)]);
                FieldInfo displayName = GetAttributeField(attrib.GetType(), "_DisplayName");
                displayName.SetValue(attrib, DisplayText);
            }

            private void SetCurveName<T>(T obj, string strPropertyName, string DisplayText)
            {
                this.SetCurveName<T>(strPropertyName, DisplayText);
            }

            /// <summary>
            /// Sets the ReadOnly flag of all three show rows together.
            /// </summary>
            public void SetAllToReadyOnly(bool IsReadOnly)
            {
                this.SetReadOnlyProperty(this, "ShowCurve_1_OnGraph", IsReadOnly);
                this.SetReadOnlyProperty(this, "ShowCurve_2_OnGraph", IsReadOnly);
                this.SetReadOnlyProperty(this, "ShowCurve_3_OnGraph", IsReadOnly);
            }

            private void SetReadOnlyProperty<T>(string strPropertyName, bool IsReadOnly)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                ReadOnlyAttribute attrib = (ReadOnlyAttribute)(pd.Attributes[typeof(ReadOnlyAttribute)]);
                FieldInfo isReadOnly = GetAttributeField(attrib.GetType(), "IsReadOnly");
                isReadOnly.SetValue(attrib, IsReadOnly);
            }

            private void SetReadOnlyProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetReadOnlyProperty<T>(strPropertyName, bIsBrowsable);
            }

            public void EnableBrowseableForProperty(string PropertyName, bool IsBrowsable)
            {
                this.SetBrowsableProperty(this, PropertyName, IsBrowsable);
            }

            private void SetBrowsableProperty<T>(string strPropertyName, bool bIsBrowsable)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                BrowsableAttribute attrib = (BrowsableAttribute)(pd.Attributes[typeof(BrowsableAttribute)]);
                FieldInfo isBrowsable = GetAttributeField(attrib.GetType(), "Browsable");
                isBrowsable.SetValue(attrib, bIsBrowsable);
            }

            private void SetBrowsableProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetBrowsableProperty<T>(strPropertyName, bIsBrowsable);
            }
        }

        /// <summary>
        /// A standalone holder for the knob step choice, with the same read-only switch as
        /// RtmGraphModeGainSettings. Its DefaultValue is 5.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RtmGraphModeGainProperties
        {
            private ModeGains mModeGain = ModeGains.GainAll;

            public override string ToString()
            {
                return "";
            }

            [Browsable(true),
             Category("Graph Settings"),
             DisplayName("Knob Step(s) to Display"), ReadOnly(false),
             Description("Selects the individual knob step gain or All steps to "+
                         "be displayed on the graph."),
             DefaultValue(5),
             TypeConverter(typeof(KnobStepSelectorForGraphing))]
            public ModeGains ModeGainValueToShow
            {
                get { return mModeGain; }
                set { mModeGain = value; }
            }

            /// <summary>
            /// Toggles ReadOnly on this class's own ModeGainValueToShow attribute. This is a
            /// separate attribute from the one on RtmGraphModeGainSettings, because each class has
            /// its own property descriptors.
            /// </summary>
            public void SetAllToReadyOnly(bool IsReadOnly)
            {
                this.SetReadOnlyProperty(this, "ModeGainValueToShow", IsReadOnly);
            }

            private void SetReadOnlyProperty<T>(string strPropertyName, bool IsReadOnly)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
                ReadOnlyAttribute attrib = (ReadOnlyAttribute)(pd.Attributes[typeof(ReadOnlyAttribute)]);
                FieldInfo isReadOnly = GetAttributeField(attrib.GetType(), "IsReadOnly");
                isReadOnly.SetValue(attrib, IsReadOnly);
            }

            private void SetReadOnlyProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
            {
                this.SetReadOnlyProperty<T>(strPropertyName, bIsBrowsable);
            }

        }

        /// <summary>
        /// Displays enum members by their DescriptionAttribute text and turns that text back into
        /// the member.
        /// </summary>
        private class KnobStepSelectorForGraphing : EnumConverter
        {
            private Type _enumType;
            /// <summary>
            /// The grid creates this converter with the property's enum type, which is kept for the
            /// field lookups below.
            /// </summary>
            public KnobStepSelectorForGraphing(Type type)
                : base(type)
            {
                _enumType = type;
            }

            /// <summary>
            /// Only string conversions are offered, so the row shows and accepts the texts.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
            {
                return destType == typeof(string);
            }

            /// <summary>
            /// Uses the member's name to find its field. The value must be a defined member,
            /// because Enum.GetName gives null otherwise and GetField then throws. A member without
            /// a Description shows its name.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
            {
                FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value));
                DescriptionAttribute dna =
                    (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if (dna != null)
                    return dna.Description;
                else
                    return value.ToString();
            }
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
            {
                return srcType == typeof(string);
            }

            /// <summary>
            /// First checks every public field of the enum for a matching Description, then falls
            /// back to parsing the text as a member name. Enum.Parse throws ArgumentException when
            /// nothing matches.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                foreach (FieldInfo fi in _enumType.GetFields())
                {
                    DescriptionAttribute dna =
                        (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                    if ((dna != null) && ((string)value == dna.Description))
                        return Enum.Parse(_enumType, fi.Name);
                }
                return Enum.Parse(_enumType, (string)value);
            }
        }

        /// <summary>
        /// Drop-down spinner for the point count, 3 to 35 in whole steps. The incoming value must
        /// be a boxed UInt32 within that range, because NumericUpDown rejects a Value outside
        /// Minimum and Maximum. The chosen number is returned as an int.
        /// </summary>
        public class UpDownCurvePointCountEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IWindowsFormsEditorService editorService = null;

                // GetService supplies the grid's drop-down host. Without it, the value comes back
                // unchanged.
                if (provider != null)
                {
                    editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                      as IWindowsFormsEditorService;
                }

                if (editorService != null)
                {
                    NumericUpDown upDown = new NumericUpDown();
                    upDown.DecimalPlaces = 0;
                    upDown.Minimum = 3;
                    upDown.Maximum = 35;
                    upDown.Increment = 1;
                    upDown.Value = (int)((UInt32)value);
                    // DropDownControl returns only when the drop-down closes, so the next line
                    // reads the user's final choice.
                    editorService.DropDownControl(upDown);
                    value = (int)upDown.Value;
                }
                return value;
            }
        }
        /// <summary>
        /// The same spinner for whole numbers 1 to 9. The value must be a boxed int.
        /// </summary>
        public class UpDownModeGainEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IWindowsFormsEditorService editorService = null;

                if (provider != null)
                {
                    editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                      as IWindowsFormsEditorService;
                }

                if (editorService != null)
                {
                    NumericUpDown upDown = new NumericUpDown();
                    upDown.DecimalPlaces = 0;
                    upDown.Minimum = 1;
                    upDown.Maximum = 9;
                    upDown.Increment = 1;
                    upDown.Value = (int)value;
                    editorService.DropDownControl(upDown);
                    value = (int)upDown.Value;
                }
                return value;
            }
        }
        /// <summary>
        /// Spinner for the knob step size: 0.0 to 5.0, one decimal, in steps of 0.1.
        /// </summary>
        public class UpDownGainPotScalarEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IWindowsFormsEditorService editorService = null;

                if (provider != null)
                {
                    editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                      as IWindowsFormsEditorService;
                }

                if (editorService != null)
                {
                    NumericUpDown upDown = new NumericUpDown();
                    upDown.DecimalPlaces = 1;
                    upDown.Minimum = 0.0M;
                    upDown.Maximum = 5.0M;
                    upDown.Increment = 0.1M;
                    // The float passes through decimal, so 0.7f shows as 0.7.
                    upDown.Value = (decimal)((float)value);
                    editorService.DropDownControl(upDown);
                    // Rounded to one decimal with halves away from zero, matching the
                    // GainPotScalar setter that receives the value.
                    value = (float)Math.Round(upDown.Value, 1, MidpointRounding.AwayFromZero);
                    upDown.Dispose();
                }
                return value;
            }
        }
        /// <summary>
        /// Spinner for whole numbers 0 to 4. The value must be a boxed int.
        /// </summary>
        public class UpDownSmoothingTimeEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IWindowsFormsEditorService editorService = null;

                if (provider != null)
                {
                    editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                      as IWindowsFormsEditorService;
                }

                if (editorService != null)
                {
                    NumericUpDown upDown = new NumericUpDown();
                    upDown.DecimalPlaces = 0;
                    upDown.Minimum = 0;
                    upDown.Maximum = 4;
                    upDown.Increment = 1;
                    upDown.Value = (int)value;
                    editorService.DropDownControl(upDown);
                    value = (int)upDown.Value;
                }
                return value;
            }
        }
        /// <summary>
        /// Spinner for the smoothing factor: 0 to 1 with three decimals, in steps of 0.001,
        /// returned as a float. The stored factor must already lie within 0 to 1, or the Value
        /// assignment throws.
        /// </summary>
        public class UpDownSmoothingFactorEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IWindowsFormsEditorService editorService = null;

                if (provider != null)
                {
                    editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                      as IWindowsFormsEditorService;
                }

                if (editorService != null)
                {
                    NumericUpDown upDown = new NumericUpDown();
                    upDown.DecimalPlaces = 3;
                    upDown.Minimum = 0.0M;
                    upDown.Maximum = 1.0M;
                    upDown.Increment = 0.001M;
                    upDown.Value = (decimal)((float)value);
                    editorService.DropDownControl(upDown);
                    value = (float)upDown.Value;
                }
                return value;
            }
        }

        /// <summary>
        /// List drop-down for the smoothing time, offering 0, 1, 2 and 3 as ushort items. The
        /// current value must be a boxed ushort and is preselected. A value with no matching item,
        /// such as 5, preselects 0.
        /// </summary>
        public class SmoothingTimeSelection : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IWindowsFormsEditorService editorService = null;

                if (provider != null)
                {
                    editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                      as IWindowsFormsEditorService;
                }

                if (editorService != null)
                {
                    ushort index = 0;
                    ListBox listbox = new ListBox();
                    listbox.Items.Clear();
                    // The height is fixed at 80 pixels; the width stays at the ListBox default.
                    listbox.Size = new Size(listbox.Size.Width, 80);
                    for (ushort i = 0; i < 4; i++)
                    {
                        listbox.Items.Add(i);
                        if ((ushort)value == i)
                        {
                            index = i;
                        }
                    }
                    listbox.SelectedIndex = index;
                    editorService.DropDownControl(listbox);
                    // Reads the selection after the drop-down closes. If the user closes it
                    // without clicking, the preselected item is returned.
                    value = (ushort)listbox.Items[listbox.SelectedIndex];
                }
                return value;
            }
        }

        /// <summary>
        /// List drop-down of whole numbers from 4 down to -4: nine items in that order, 121 pixels
        /// tall. The preselected row is the item's position, not its number. For a value of -2 the
        /// items run 4, 3, 2, 1, 0, -1, -2, so index 6 is selected. An unmatched value selects the
        /// first item, 4.
        /// </summary>
        public class KnobStepSelection : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IWindowsFormsEditorService editorService = null;

                if (provider != null)
                {
                    editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                      as IWindowsFormsEditorService;
                }

                if (editorService != null)
                {
                    int index = 0;
                    ListBox listbox = new ListBox();
                    listbox.Items.Clear();
                    listbox.Size = new Size(listbox.Size.Width, 11 * 11);
                    // Counts down from 4 while above -5, so -4 is the last item.
                    for (int i = 4; i > -5; i-- )
                    {
                        listbox.Items.Add(i);
                        if ((int)value == i)
                        {
                            index = listbox.Items.Count-1;
                        }
                    }
                    listbox.SelectedIndex = index;
                    editorService.DropDownControl(listbox);
                    value = (int)listbox.Items[listbox.SelectedIndex];
                }
                return value;
            }
        }

        /// <summary>
        /// Offers a list of curve names for a string property. GetStandardValues reads the
        /// ArgumentsAttribute on the property being edited and, when there is one, stores and
        /// returns its array. Otherwise it returns the last list stored.
        /// </summary>
        public class CurveNameConverter : StringConverter
        {
            /// <summary>
            /// The attribute that carries the list. Property1 has a private setter, so after
            /// construction it changes only through reflection, as in UpdateArrayProperty.
            /// </summary>
            public class ArgumentsAttribute : Attribute
            {
                public string[] Property1 { get; private set; }

                public ArgumentsAttribute(string[] prop1)
                {
                    this.Property1 = prop1;
                }
            }

            /// <summary>
            /// The starting list, used only until a property carrying an ArgumentsAttribute is
            /// edited. After that, the field holds that attribute's array.
            /// </summary>
            private string[] mCurves = { "Track", "Sport", "street", "Economy" };

            /// <summary>
            /// Returning true makes the grid show a drop-down of the standard values.
            /// </summary>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                string[] curves = new string[0];

                var attribs = context.PropertyDescriptor.Attributes.OfType<ArgumentsAttribute>();
                // Only the first ArgumentsAttribute is used. The context must carry a
                // PropertyDescriptor.
                if (attribs.Count() > 0)
                {
                    var att = attribs.First();
                    curves = att.Property1;
                    mCurves = curves;
                }

                return new StandardValuesCollection(mCurves); 
            }
        }

        /// <summary>
        /// Shows the entry mode flag as one of two texts, ignoring culture and destination type.
        /// When reading back, only the exact DIRECT_ENRTY_MODE text gives false. Any other string,
        /// including PLUSMINUS_ENRTY_MODE, gives true.
        /// </summary>
        public class DataEntryConverter : BooleanConverter
        {
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
            {
                return ((bool)value == true) ? PLUSMINUS_ENRTY_MODE : DIRECT_ENRTY_MODE;
            }
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                return ((string)value == DIRECT_ENRTY_MODE) ? false : true;
            }
        }

        /// <summary>
        /// Int32 counterpart of CurveNameConverter. Its standard values come from its own
        /// ArgumentsAttribute on the property, or else from the last stored list, which starts as 1
        /// to 4.
        /// </summary>
        public class IntegerConverter : Int32Converter
        {
            public class ArgumentsAttribute : Attribute
            {
                public int[] Property1 { get; private set; }

                public ArgumentsAttribute(int[] prop1)
                {
                    this.Property1 = prop1;
                }
            }

            private int[] mCurves = { 1, 2, 3, 4 };

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                int[] curves = new int[0];

                // This looks for IntegerConverter.ArgumentsAttribute, a different type from
                // CurveNameConverter's attribute, so the two lists never mix.
                var attribs = context.PropertyDescriptor.Attributes.OfType<ArgumentsAttribute>();
                if (attribs.Count() > 0)
                {
                    var att = attribs.First();
                    curves = att.Property1;
                    mCurves = curves;
                }

                return new StandardValuesCollection(mCurves);
            }
        }
    }
}
