/*
 * Shows the selected curve set and curve of the loaded tuning data in a PropertyGrid and writes
 * the user's edits back into that data. SetRtcDataManager stores the data manager reference,
 * builds a new RtmPropertyMaster from it and from the saved application settings, and binds that
 * object to the grid. SetCurve later refreshes the curve part of the same object when another
 * curve is chosen. Each grid edit arrives in pgCurveSet_PropertyValueChanged. For some properties
 * that handler first copies the new value into the data manager, and it always raises
 * CurveSetPropertyValueChanged with a CurvePropertyNames code. The master object and the manager
 * reference are shared state, so SetRtcDataManager must run with a created data set before
 * SetCurve is called.
 */
using System;
using System.Data;
using System.Drawing.Design;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;

using ReactDataManager;

namespace IxtaVio
{
    public partial class ucReactCurveSetPropertyGrid : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Carries one grid edit to the host: which setting changed as a CurvePropertyNames code,
        /// the values before and after, and the type those values are reported as. The values are
        /// boxed objects whose meaning depends on the code. For ViewCurveChanged, OldValue holds a
        /// curve id. For CurveChanged, both values are table indexes.
        /// </summary>
        public class CurveSetPropertyValueChangedEventArgs : EventArgs
        {
            private CurvePropertyNames mPropertyName = CurvePropertyNames.NotSet;
            private object mOldValue = null;
            private object mNewValue = null;
            private Type mObjectType = null;

            /// <summary>
            /// Leaves PropertyName at NotSet and all values null. The change handler raises this
            /// empty form when the edited property matches none of its cases.
            /// </summary>
            public CurveSetPropertyValueChangedEventArgs() { }

            public CurveSetPropertyValueChangedEventArgs(CurvePropertyNames PropertyName, object oldValue, object newVaue, Type ObjType)
            {
                mPropertyName = PropertyName;
                mOldValue = oldValue;
                mNewValue = newVaue;
                mObjectType = ObjType;
            }
            
            public CurvePropertyNames PropertyName { get { return mPropertyName; } }
            public object OldValue { get { return mOldValue; } }
            public object NewValue { get { return mNewValue; } }
            public Type ObjectType { get { return mObjectType; } }
        }

        public delegate void CurveSetPropertyValueChangedEventHandler(object sender, CurveSetPropertyValueChangedEventArgs ea);
        /// <summary>
        /// Raised once per completed grid edit, after any write into the data manager for that
        /// property, so a listener reading the manager sees the stored value.
        /// </summary>
        public event CurveSetPropertyValueChangedEventHandler CurveSetPropertyValueChanged;

        /// <summary>
        /// Codes sent in CurveSetPropertyValueChangedEventArgs. NotSet is 0 and the rest count up
        /// from CurveSetNotes = 1 in declaration order, so inserting a member shifts the number of
        /// every later one.
        /// </summary>
        public enum CurvePropertyNames
        {
            NotSet,
            CurveSetNotes = 1,
            CurveSetTypeName,
            CurveDefaultName,
            CurveNotes,
            CurveChanged,
            DataPointCount,
            GainPotScalar,
            DampingFactor,
            DampingPostWidth,
            ShowDataPointLabels,
            ShowModeGainsOnGraph,
            ShowAllModeGains,
            ModeGainValue,
            UsePlusMinusEntryMode,
            ViewCurveChanged,


        }

        /// <summary>
        /// The object bound to the grid. Every SetPropertyGrid call replaces it with a fresh
        /// instance, so its values come only from the data manager and the settings at that moment.
        /// </summary>
        private RtmPropertyMaster mPropertyMaster = null;
        /// <summary>
        /// The data manager passed to SetRtcDataManager. Property edits write into its selected
        /// curve table and its curve data set.
        /// </summary>
        private ReactDataManager.RtcDataManager mRtcDatManagerRef = null;
        /// <summary>
        /// Display texts for UsePlusMinusForDataEntry. DataEntryConverter shows
        /// PLUSMINUS_ENRTY_MODE for true and DIRECT_ENRTY_MODE for false, and reads back only an
        /// exact DIRECT_ENRTY_MODE as false.
        /// </summary>
        public const string DIRECT_ENRTY_MODE = "Use Numerical keys";
        public const string PLUSMINUS_ENRTY_MODE = "Use Plus & Minus keys";

        public ucReactCurveSetPropertyGrid()
        {
            InitializeComponent();
            
            // Both sizing helpers need pgCurveSet, which InitializeComponent creates. The label
            // column starts at 215 pixels and is moved to 200 once data is loaded.
            this.SetLabelColumnWidth(215);
            this.ChangeDescriptionHeight(90);

            // Keeps the grid's width and raises its height from the designer's 480 to 510 pixels.
            pgCurveSet.Size = new System.Drawing.Size(pgCurveSet.Width, 510);
            pgCurveSet.Refresh();

        }

        /// <summary>
        /// Stores the manager and rebuilds the grid at once. Nothing is shown until the manager
        /// reports DataSetCreated, and calling this again rebuilds the grid from scratch.
        /// </summary>
        public void SetRtcDataManager(ref RtcDataManager DataManagerIn)
        {
            mRtcDatManagerRef = DataManagerIn;
            SetPropertyGrid();
        }

        /// <summary>
        /// Builds a new RtmPropertyMaster from the selected curve set and curve, the saved user
        /// settings and the advanced-mode flag, then binds it to the grid and expands every row.
        /// Does nothing when no manager is set or when its data set has not been created.
        /// </summary>
        private void SetPropertyGrid()
        {
            if (mRtcDatManagerRef != null)
            {
                if (mRtcDatManagerRef.DataSetCreated)
                {
                    // The handler is detached first and attached again at the end, so repeated
                    // calls leave exactly one handler subscribed. Removing a handler that is not
                    // attached does nothing.
                    this.pgCurveSet.PropertyValueChanged -= new PropertyValueChangedEventHandler(this.pgCurveSet_PropertyValueChanged);

                    this.mPropertyMaster = new RtmPropertyMaster();

                    // Populate the DataGrid Objects
                    this.mPropertyMaster.CurveSet.CurveSetTypeName = this.mRtcDatManagerRef.CurveDataSet.CurveSetTypeName;
                    // The curve set's Name is shown as its notes, and CurveSetNotes edits are
                    // written back to Name.
                    this.mPropertyMaster.CurveSet.CurveSetNotes = this.mRtcDatManagerRef.CurveDataSet.Name;
                    // Replaces the list offered by the Selected Curve drop-down with this data
                    // set's curve names before the current choice is set.
                    this.mPropertyMaster.CurveSet.UpdateArrayProperty(this.mRtcDatManagerRef.GetCurveNamesInDataSet);
                    
                    this.mPropertyMaster.CurveSet.CurveSelected = this.mRtcDatManagerRef.SelectedDefaultCurveName;

                    this.mPropertyMaster.CurveProperties.CurveName = this.mRtcDatManagerRef.SelectedDefaultCurveName;
                    // CurveNotes edits are later written to SelectedCurveDataTable.Name. The
                    // CurveNotes setter keeps at most 16 characters of what is assigned here.
                    this.mPropertyMaster.CurveProperties.CurveNotes = this.mRtcDatManagerRef.SelectedCustomeCurveName;
                    this.mPropertyMaster.CurveProperties.CurveSettings.DataPointCount = this.mRtcDatManagerRef.SelectedCurveDataTable.DataPointCount;
                    this.mPropertyMaster.CurveProperties.CurveSettings.GainPotScalar = this.mRtcDatManagerRef.SelectedCurveDataTable.GainPotScaler;
                    this.mPropertyMaster.CurveProperties.CurveSettings.SmoothingAdjustments.SmoothiingFactor = this.mRtcDatManagerRef.SelectedCurveDataTable.DampiningFactor;

                    // Caps the stored post filter width at 3 in the data itself, matching the 0 to
                    // 3 list of SmoothingTimeSelection. For example, a stored 5 becomes 3 before
                    // it is shown.
                    if (this.mRtcDatManagerRef.SelectedCurveDataTable.PostFilterWidth > 3)
                    {
                        this.mRtcDatManagerRef.SelectedCurveDataTable.PostFilterWidth = 3;
                    }
                    this.mPropertyMaster.CurveProperties.CurveSettings.SmoothingAdjustments.SmoothiingTime = this.mRtcDatManagerRef.SelectedCurveDataTable.PostFilterWidth;

                    // The graph and entry options come from saved application settings, not from
                    // the tuning data.
                    this.mPropertyMaster.GraphLabels.ShowDataPointLabelsOnGraph = Properties.Settings.Default.ShowDataPointLabels;
                    // Assigning this also makes ModeGainValueToShow read-only when the saved flag
                    // is false.
                    this.mPropertyMaster.GraphModeGainSettings.ShowModeGainsOnGraph = Properties.Settings.Default.ShowModeGainsOnGraph;
                    this.mPropertyMaster.GraphModeGainSettings.ModeGainValueToShow = (ModeGains)Properties.Settings.Default.ModeGainSelectionValue;

                    // Fills the three view-curve slots with the other curves of the set, skipping
                    // Stock and the selected curve, and relabels their rows.
                    this.mPropertyMaster.GraphCurveViewSettings.SetupCurves(this.mRtcDatManagerRef.CurveDataSet.CurveSetInfoDataTable, this.mRtcDatManagerRef.SelectedDefaultCurveName);

                    this.mPropertyMaster.UsePlusMinusForDataEntry = Properties.Settings.Default.UsePlusMinusForDataEdit;
                    
                    // When advanced mode is off these rows are hidden: the whole Curve Set
                    // Properties node, the curve name and notes, the knob step selector and the
                    // View Non-Selected Curves node. All of this runs before SelectedObject is
                    // assigned, so the grid builds its rows with the new flags.
                    this.mPropertyMaster.EnableBrowseableForProperty("CurveSet", Properties.Settings.Default.AdvancedModeIsOn);
                    this.mPropertyMaster.CurveProperties.EnableBrowseableForProperty("CurveName", Properties.Settings.Default.AdvancedModeIsOn);
                    this.mPropertyMaster.CurveProperties.EnableBrowseableForProperty("CurveNotes", Properties.Settings.Default.AdvancedModeIsOn);
                    this.mPropertyMaster.GraphModeGainSettings.EnableBrowseableForProperty("ModeGainValueToShow", Properties.Settings.Default.AdvancedModeIsOn);

                    this.mPropertyMaster.GraphCurveViewSettings.EnableBrowseableForProperty("ShowCurve_1_OnGraph", Properties.Settings.Default.AdvancedModeIsOn);
                    this.mPropertyMaster.GraphCurveViewSettings.EnableBrowseableForProperty("ShowCurve_2_OnGraph", Properties.Settings.Default.AdvancedModeIsOn);
                    this.mPropertyMaster.GraphCurveViewSettings.EnableBrowseableForProperty("ShowCurve_3_OnGraph", Properties.Settings.Default.AdvancedModeIsOn);

                    this.mPropertyMaster.EnableBrowseableForProperty("GraphCurveViewSettings", Properties.Settings.Default.AdvancedModeIsOn);

                    // Load the Grid
                    this.pgCurveSet.SelectedObject = this.mPropertyMaster;
                    // Opens the nested expandable nodes so every setting is visible without
                    // clicking.
                    this.pgCurveSet.ExpandAllGridItems();

                    // Narrows the label column to 200 pixels now that rows exist.
                    this.SetLabelColumnWidth(200);
                    pgCurveSet.Refresh();
                    this.pgCurveSet.PropertyValueChanged += new PropertyValueChangedEventHandler(this.pgCurveSet_PropertyValueChanged);

                }
            }
        }


        /// <summary>
        /// Maps the edited property's descriptor name to a CurvePropertyNames code. For smoothing
        /// factor, smoothing time, curve set notes, curve notes and knob step size, it first copies
        /// the value from the bound object into the data manager; the other cases only report.
        /// Names are matched exactly, so renaming one of the nested properties makes its edits
        /// arrive as NotSet.
        /// </summary>
        private void pgCurveSet_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            CurveSetPropertyValueChangedEventArgs ea = new CurveSetPropertyValueChangedEventArgs();
            // ChangedItem is the grid row that was edited. Its descriptor name is the C# property
            // name, not the display name.
            var changedItem = e.ChangedItem.PropertyDescriptor.Name;
            // Only the ShowCurve cases set this. A value of -1 means SetupCurves never filled that
            // slot.
            int curveNumber = -1;
            
            switch (changedItem)
            {
                case "ShowDataPointLabelsOnGraph":
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.ShowDataPointLabels, e.OldValue, e.ChangedItem.Value, typeof(Boolean));
                    break;
                case "ShowModeGainsOnGraph":
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.ShowModeGainsOnGraph, e.OldValue, e.ChangedItem.Value, typeof(Boolean));
                    break;
                case "ModeGainValueToShow":
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.ModeGainValue, e.OldValue, e.ChangedItem.Value, typeof(Int32));
                    break;
                case "UsePlusMinusForDataEntry":
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.UsePlusMinusEntryMode, e.OldValue, e.ChangedItem.Value, typeof(Boolean));
                    break;

                // Curve Settings
                case "SmoothiingFactor":
                    this.mRtcDatManagerRef.SelectedCurveDataTable.DampiningFactor = this.mPropertyMaster.CurveProperties.CurveSettings.SmoothingAdjustments.SmoothiingFactor;
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.DampingFactor, e.OldValue, e.ChangedItem.Value, typeof(float));
                    break;
                case "SmoothiingTime":
                    this.mRtcDatManagerRef.SelectedCurveDataTable.PostFilterWidth = this.mPropertyMaster.CurveProperties.CurveSettings.SmoothingAdjustments.SmoothiingTime;
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.DampingPostWidth, e.OldValue, e.ChangedItem.Value, typeof(float));
                    break;

                // Curve Set Properties
                case "CurveSetTypeName":
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.CurveSetTypeName, e.OldValue, e.ChangedItem.Value, typeof(string));
                    break;
                case "CurveSetNotes":
                    this.mRtcDatManagerRef.CurveDataSet.Name = this.mPropertyMaster.CurveSet.CurveSetNotes;
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.CurveSetNotes, e.OldValue, e.ChangedItem.Value, typeof(string));
                    break;
                case "CurveName":
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.CurveDefaultName, e.OldValue, e.ChangedItem.Value, typeof(string));
                    break;
                case "CurveNotes":
                    this.mRtcDatManagerRef.SelectedCurveDataTable.Name = this.mPropertyMaster.CurveProperties.CurveNotes;
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.CurveNotes, e.OldValue, e.ChangedItem.Value, typeof(string));
                    break;
                case "CurveSelected":
                    // The new index comes from the chosen name, and the old one is the manager's
                    // current SelectedCurveIndex. This handler does not change the selection;
                    // SetCurve does that.
                    int newIndex = this.mRtcDatManagerRef.GetRtcDataTableIndexForCurveName(e.ChangedItem.Value.ToString());
                    // The data grid threw the change event
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.CurveChanged, this.mRtcDatManagerRef.SelectedCurveIndex, newIndex, typeof(Int32));
                    break;
                case "GainPotScalar":
                    this.mRtcDatManagerRef.SelectedCurveDataTable.GainPotScaler = this.mPropertyMaster.CurveProperties.CurveSettings.GainPotScalar;
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.GainPotScalar, e.OldValue, e.ChangedItem.Value, typeof(float));
                    break;
                case "DataPointCount":
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.DataPointCount, e.OldValue, e.ChangedItem.Value, typeof(UInt32));
                    break;
                case "ShowCurve_1_OnGraph":
                    // For view-curve toggles, OldValue carries the slot's RtcDataTableIndex
                    // instead of the previous checkbox state, and NewValue is the new state.
                    curveNumber = this.mPropertyMaster.GraphCurveViewSettings.GetCurveId(RtmGraphViewCurveSettings.ViewCurve.Curve1);
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.ViewCurveChanged, curveNumber, e.ChangedItem.Value, typeof(Boolean));
                    break;
                case "ShowCurve_2_OnGraph":
                    curveNumber = this.mPropertyMaster.GraphCurveViewSettings.GetCurveId(RtmGraphViewCurveSettings.ViewCurve.Curve2);
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.ViewCurveChanged, curveNumber, e.ChangedItem.Value, typeof(Boolean));
                    break;
                case "ShowCurve_3_OnGraph":
                    curveNumber = this.mPropertyMaster.GraphCurveViewSettings.GetCurveId(RtmGraphViewCurveSettings.ViewCurve.Curve3);
                    ea = new CurveSetPropertyValueChangedEventArgs(CurvePropertyNames.ViewCurveChanged, curveNumber, e.ChangedItem.Value, typeof(Boolean));
                    break;
                // Unmatched names keep the empty args created at the start, so the event still
                // fires with NotSet and null values.
                default:
                    break;
            }
            if (CurveSetPropertyValueChanged != null)
            {
                CurveSetPropertyValueChanged(this, ea);
            }
        }

        // Function to Repopulate the grid based on a newly seelcted curve
        // as a result of user btn selction or a function call.
        // Any changes to the curve settings will be made and the changes
        // reflected during this data refresh in all related areas.
        public void SetCurve(string NewCurveName)
        {
            // Populate the DataGrid Objects
            int id = this.mRtcDatManagerRef.GetRtcDataTableIndexForCurveName(NewCurveName);
            // A name the manager does not know gives -1, and then nothing changes.
            if (id > -1)
            {
                // The reads below go through the manager's Selected... members after the new index
                // is stored. Curve notes, the view-curve slots and the grid display are not
                // touched here.
                this.mRtcDatManagerRef.SelectedCurveIndex = id;

                this.mPropertyMaster.CurveProperties.CurveName = this.mRtcDatManagerRef.SelectedDefaultCurveName;
                this.mPropertyMaster.CurveProperties.CurveSettings.DataPointCount = this.mRtcDatManagerRef.SelectedCurveDataTable.DataPointCount;
                this.mPropertyMaster.CurveProperties.CurveSettings.GainPotScalar = this.mRtcDatManagerRef.SelectedCurveDataTable.GainPotScaler;
                this.mPropertyMaster.CurveProperties.CurveSettings.SmoothingAdjustments.SmoothiingFactor = this.mRtcDatManagerRef.SelectedCurveDataTable.DampiningFactor;
                this.mPropertyMaster.CurveProperties.CurveSettings.SmoothingAdjustments.SmoothiingTime = this.mRtcDatManagerRef.SelectedCurveDataTable.PostFilterWidth;
            }
        }

        /// <summary>
        /// Moves the grid's splitter between labels and values by invoking the non-public
        /// MoveSplitterTo method of the grid's internal gridView control. If any reflection lookup
        /// finds nothing, the method returns and the width stays as it was.
        /// </summary>
        public void SetLabelColumnWidth(int width)
        {
            if (pgCurveSet == null)
                return;

            FieldInfo fi = pgCurveSet.GetType().GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi == null)
                return;
            Control view = fi.GetValue(pgCurveSet) as Control;
            if (view == null)
                return;
            MethodInfo mi = view.GetType().GetMethod("MoveSplitterTo", BindingFlags.Instance | BindingFlags.NonPublic);
            if (mi == null)
                return;

            mi.Invoke(view, new object[] { width });

        }

        /// <summary>
        /// Sets the height of the description pane. It finds the first child control whose type
        /// name is DocComment, sets the userSized field on that control's base type to true, then
        /// sets its Height. If no such child exists, nothing happens.
        /// </summary>
        private void ChangeDescriptionHeight(int height)
        {
            if (pgCurveSet == null)
                throw new ArgumentNullException("grid");

            foreach (Control c in pgCurveSet.Controls)
            {
                if (c.GetType().Name == "DocComment")
                {
                    FieldInfo fi = c.GetType().BaseType.GetField("userSized", BindingFlags.Instance | BindingFlags.NonPublic);
                    fi.SetValue(c, true);
                    c.Height = height;

                    return;
                }
            }
        }

    }
}
