/*
 * A dialog that builds a new curve set on a shared RtcDataManager. The user picks a curve type
 * from a combo box, and each change of selection rebuilds the form through
 * SetupControlsForDataSet. Any entry other than the first asks the manager to create a data set
 * for that type, then copies its curve titles and names into five group boxes. On OK the typed set
 * name and curve names are written back and every curve table is rebuilt. The caller then reads
 * the same manager through RtcDataMangerOut.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ReactSharedObjects;
using ReactDataManager;

using IxtaVio.Properties;


namespace IxtaVio
{
  /// <summary>
  /// Holds no curve data of its own; every read and write goes through mRtcDataManagerPtr.
  /// </summary>
  public class frmCreateNewCurveSet_Simple : System.Windows.Forms.Form
  {
    /// <summary>
    /// Shared with the caller, so data sets created here stay on the caller's manager after the
    /// dialog closes.
    /// </summary>
    private ReactDataManager.RtcDataManager mRtcDataManagerPtr;

    /// <summary>
    /// InitializeComponent has to run first, because InitControls sets up controls that it creates.
    /// </summary>
    public frmCreateNewCurveSet_Simple(ref RtcDataManager RtcDataManagerPtr)
    {
      InitializeComponent();
      mRtcDataManagerPtr = RtcDataManagerPtr;

      InitControls();
    }

    /// <summary>
    /// Returns the manager passed to the constructor, holding whatever data set the dialog last
    /// created or rebuilt.
    /// </summary>
    public ReactDataManager.RtcDataManager RtcDataMangerOut
    {
      get { return mRtcDataManagerPtr; }
    }

    #region Private Methods

    /// <summary>
    /// Binds the combo box to the personality curve sets and picks a starting entry. When
    /// connected, it picks the device's personality; otherwise it picks the first, blank entry.
    /// </summary>
    private void InitControls()
    {
      cmbCurveTypes.Items.Clear();

      gbCurve1.Enabled = false;
      gbCurve2.Enabled = false;
      gbCurve3.Enabled = false;
      gbCurve4.Enabled = false;
      gbCurve5.Enabled = false;

      // Items come from the binding; the Clear above only empties any items added directly.
      cmbCurveTypes.DataSource = CurveSetTypes.PersonalityCurveSets();
      cmbCurveTypes.DisplayMember = "PersonalityCurveSetName";
      cmbCurveTypes.ValueMember = "PersonalityCurveSetId";

      if (mRtcDataManagerPtr.IsConnectedToDevice == true)
      {
        cmbCurveTypes.SelectedValue = mRtcDataManagerPtr.ConnectedDeviceInfo.Personality;
      }
      else
      {
        cmbCurveTypes.SelectedIndex = 0;
      }
    }
        
    /// <summary>
    /// Runs on every selection change, so moving between types calls CreateNewDataSet again each
    /// time.
    /// </summary>
    private void SetupControlsForDataSet()
    {
      // Index 0 is taken to be the blank entry; the controls stay locked and show default names.
      if (cmbCurveTypes.SelectedIndex == 0) //Blank Curves
      {
        gbCurve1.Enabled = false;
        gbCurve2.Enabled = false;
        gbCurve3.Enabled = false;
        gbCurve4.Enabled = false;
        gbCurve5.Enabled = false;

        txtCurveSetName.Enabled = false;
         
        SetCurveControlsToDefault();
      }
      else
      {
        gbCurve1.Enabled = true;
        gbCurve2.Enabled = true;
        gbCurve3.Enabled = true;
        gbCurve4.Enabled = true;
        gbCurve5.Enabled = true;

        txtCurveSetName.Enabled = true;

        // SelectedValue is unboxed straight to ushort, so PersonalityCurveSetId has to be a boxed
        // ushort or the cast throws InvalidCastException. The new set replaces the manager's data
        // set right away, so Cancel later does not restore the previous one.
        mRtcDataManagerPtr.CreateNewDataSet((ushort)cmbCurveTypes.SelectedValue);

        SetControlsForSelectedCurveType();
      }
    }

    /// <summary>
    /// Needs at least five rows in CurveSetInfoDataTable and five CurveDataTables; with fewer, the
    /// indexers throw. Row i sets the title of group box i+1, and table i sets the name in text box
    /// i+1.
    /// </summary>
    private void SetControlsForSelectedCurveType()
    {
      gbCurve1.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[0]["Name"].ToString();
      gbCurve2.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[1]["Name"].ToString();
      gbCurve3.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[2]["Name"].ToString();
      gbCurve4.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[3]["Name"].ToString();
      gbCurve5.Text = mRtcDataManagerPtr.CurveDataSet.CurveSetInfoDataTable.Rows[4]["Name"].ToString();
     

      txtCurveSetName.Text = mRtcDataManagerPtr.CurveDataSet.Name;
            
      txtCurveName1.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[0].Name;
      txtCurveName2.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[1].Name;
      txtCurveName3.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[2].Name;
      txtCurveName4.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[3].Name;
      txtCurveName5.Text = mRtcDataManagerPtr.CurveDataSet.CurveDataTables[4].Name;
    }

    /// <summary>
    /// Puts back placeholder titles and names and clears the set name while the blank type is
    /// selected.
    /// </summary>
    private void SetCurveControlsToDefault()
    {
      gbCurve1.Text = "Curve 1";
      gbCurve2.Text = "Curve 2";
      gbCurve3.Text = "Curve 3";
      gbCurve4.Text = "Curve 4";
      gbCurve5.Text = "Curve 5";
      txtCurveSetName.Text="";
      txtCurveName1.Text = "Curve 1";
      txtCurveName2.Text = "Curve 2";
      txtCurveName3.Text = "Curve 3";
      txtCurveName4.Text = "Curve 4";
      txtCurveName5.Text = "Curve 5";
    }
        
    /// <summary>
    /// Writes the set name first, then rebuilds all five curve tables under the typed names. All
    /// five get the same mode-1 gain scaler, point count, damp factor and post-filter width from
    /// Settings, so only the names differ between curves.
    /// </summary>
    private void SetCurveSetFromControls()
    {
      mRtcDataManagerPtr.CurveDataSet.Name = txtCurveSetName.Text;

      mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(0, txtCurveName1.Text, (float)Settings.Default.DefaultModeGainScalerForMode1, Settings.Default.DefualtDataPointCountForMode1, (float)Settings.Default.DefaultDampFactor1, Settings.Default.DefaultPostFilterWidth1);
      mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(1, txtCurveName2.Text, (float)Settings.Default.DefaultModeGainScalerForMode1, Settings.Default.DefualtDataPointCountForMode1, (float)Settings.Default.DefaultDampFactor1, Settings.Default.DefaultPostFilterWidth1);
      mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(2, txtCurveName3.Text, (float)Settings.Default.DefaultModeGainScalerForMode1, Settings.Default.DefualtDataPointCountForMode1, (float)Settings.Default.DefaultDampFactor1, Settings.Default.DefaultPostFilterWidth1);
      mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(3, txtCurveName4.Text, (float)Settings.Default.DefaultModeGainScalerForMode1, Settings.Default.DefualtDataPointCountForMode1, (float)Settings.Default.DefaultDampFactor1, Settings.Default.DefaultPostFilterWidth1);
      mRtcDataManagerPtr.CurveDataSet.RebuildDataTable(4, txtCurveName5.Text, (float)Settings.Default.DefaultModeGainScalerForMode1, Settings.Default.DefualtDataPointCountForMode1, (float)Settings.Default.DefaultDampFactor1, Settings.Default.DefaultPostFilterWidth1);
    }

    #endregion

    #region Events

    private void cmbCurveTypes_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      SetupControlsForDataSet();
    }

    /// <summary>
    /// btnOk's DialogResult is OK, so the caller sees OK after the tables are rebuilt.
    /// </summary>
    private void btnOk_Click(object sender, System.EventArgs e)
    {
      if (cmbCurveTypes.SelectedIndex != 0)
      {
        SetCurveSetFromControls();
      }

      this.Close(); 
    }

    /// <summary>
    /// Closes with DialogResult Cancel and writes no names, but any data set created on a selection
    /// change stays on the manager.
    /// </summary>
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      this.Close(); 
    }
    
    #endregion


    #region Windows Form Designer generated code

    private IContainer components = null;
    private Button btnOk;
    private GroupBox groupBox3;
    private GroupBox gbCurve5;
    private Label label17;
    private TextBox txtCurveName5;
    private GroupBox gbCurve4;
    private Label label14;
    private TextBox txtCurveName4;
    private GroupBox gbCurve3;
    private Label label11;
    private TextBox txtCurveName3;
    private GroupBox gbCurve2;
    private Label label8;
    private TextBox txtCurveName2;
    private GroupBox gbCurve1;
    private Label label3;
    private TextBox txtCurveName1;
    private ComboBox cmbCurveTypes;
    private Label label1;
    private TextBox txtCurveSetName;
    private Label label2;
    private Button btnCancel;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// gbCurve5 starts both disabled and hidden. Code later enables it, but it is never made
    /// visible, so the fifth curve's name is filled in and used without being shown.
    /// </summary>
    private void InitializeComponent()
    {
      this.btnOk = new System.Windows.Forms.Button();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.cmbCurveTypes = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.txtCurveSetName = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.btnCancel = new System.Windows.Forms.Button();
      this.label8 = new System.Windows.Forms.Label();
      this.gbCurve5 = new System.Windows.Forms.GroupBox();
      this.label17 = new System.Windows.Forms.Label();
      this.txtCurveName5 = new System.Windows.Forms.TextBox();
      this.gbCurve4 = new System.Windows.Forms.GroupBox();
      this.label14 = new System.Windows.Forms.Label();
      this.txtCurveName4 = new System.Windows.Forms.TextBox();
      this.gbCurve3 = new System.Windows.Forms.GroupBox();
      this.label11 = new System.Windows.Forms.Label();
      this.txtCurveName3 = new System.Windows.Forms.TextBox();
      this.gbCurve2 = new System.Windows.Forms.GroupBox();
      this.txtCurveName2 = new System.Windows.Forms.TextBox();
      this.gbCurve1 = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.txtCurveName1 = new System.Windows.Forms.TextBox();
      this.groupBox3.SuspendLayout();
      this.gbCurve5.SuspendLayout();
      this.gbCurve4.SuspendLayout();
      this.gbCurve3.SuspendLayout();
      this.gbCurve2.SuspendLayout();
      this.gbCurve1.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnOk
      // 
      this.btnOk.AllowDrop = true;
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Location = new System.Drawing.Point(74, 315);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 10;
      this.btnOk.Text = "OK";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.gbCurve5);
      this.groupBox3.Controls.Add(this.gbCurve4);
      this.groupBox3.Controls.Add(this.gbCurve3);
      this.groupBox3.Controls.Add(this.gbCurve2);
      this.groupBox3.Controls.Add(this.gbCurve1);
      this.groupBox3.Controls.Add(this.cmbCurveTypes);
      this.groupBox3.Controls.Add(this.label1);
      this.groupBox3.Controls.Add(this.txtCurveSetName);
      this.groupBox3.Controls.Add(this.label2);
      this.groupBox3.Location = new System.Drawing.Point(12, 3);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(298, 301);
      this.groupBox3.TabIndex = 9;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Curve Set Settings";
      // 
      // cmbCurveTypes
      // 
      this.cmbCurveTypes.FormattingEnabled = true;
      this.cmbCurveTypes.Location = new System.Drawing.Point(97, 19);
      this.cmbCurveTypes.Name = "cmbCurveTypes";
      this.cmbCurveTypes.Size = new System.Drawing.Size(186, 21);
      this.cmbCurveTypes.TabIndex = 3;
      this.cmbCurveTypes.SelectedIndexChanged += new System.EventHandler(this.cmbCurveTypes_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(7, 49);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(88, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Curve Set Notes:";
      // 
      // txtCurveSetName
      // 
      this.txtCurveSetName.Location = new System.Drawing.Point(97, 46);
      this.txtCurveSetName.Name = "txtCurveSetName";
      this.txtCurveSetName.Size = new System.Drawing.Size(186, 20);
      this.txtCurveSetName.TabIndex = 1;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(33, 22);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(62, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Curve Type";
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(190, 316);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 11;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(5, 22);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(69, 13);
      this.label8.TabIndex = 2;
      this.label8.Text = "Curve Notes:";
      // 
      // gbCurve5
      // 
      this.gbCurve5.Controls.Add(this.label17);
      this.gbCurve5.Controls.Add(this.txtCurveName5);
      this.gbCurve5.Enabled = false;
      this.gbCurve5.Location = new System.Drawing.Point(11, 295);
      this.gbCurve5.Name = "gbCurve5";
      this.gbCurve5.Size = new System.Drawing.Size(272, 50);
      this.gbCurve5.TabIndex = 13;
      this.gbCurve5.TabStop = false;
      this.gbCurve5.Text = "Stock";
      this.gbCurve5.Visible = false;
      // 
      // label17
      // 
      this.label17.AutoSize = true;
      this.label17.Location = new System.Drawing.Point(5, 22);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(69, 13);
      this.label17.TabIndex = 2;
      this.label17.Text = "Curve Name:";
      // 
      // txtCurveName5
      // 
      this.txtCurveName5.Location = new System.Drawing.Point(86, 19);
      this.txtCurveName5.Name = "txtCurveName5";
      this.txtCurveName5.Size = new System.Drawing.Size(156, 20);
      this.txtCurveName5.TabIndex = 3;
      this.txtCurveName5.Text = "Stock";
      // 
      // gbCurve4
      // 
      this.gbCurve4.Controls.Add(this.label14);
      this.gbCurve4.Controls.Add(this.txtCurveName4);
      this.gbCurve4.Location = new System.Drawing.Point(11, 239);
      this.gbCurve4.Name = "gbCurve4";
      this.gbCurve4.Size = new System.Drawing.Size(272, 50);
      this.gbCurve4.TabIndex = 12;
      this.gbCurve4.TabStop = false;
      this.gbCurve4.Text = "Econ";
      // 
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Location = new System.Drawing.Point(5, 22);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(69, 13);
      this.label14.TabIndex = 2;
      this.label14.Text = "Curve Notes:";
      // 
      // txtCurveName4
      // 
      this.txtCurveName4.Location = new System.Drawing.Point(86, 19);
      this.txtCurveName4.Name = "txtCurveName4";
      this.txtCurveName4.Size = new System.Drawing.Size(156, 20);
      this.txtCurveName4.TabIndex = 3;
      // 
      // gbCurve3
      // 
      this.gbCurve3.Controls.Add(this.label11);
      this.gbCurve3.Controls.Add(this.txtCurveName3);
      this.gbCurve3.Location = new System.Drawing.Point(11, 183);
      this.gbCurve3.Name = "gbCurve3";
      this.gbCurve3.Size = new System.Drawing.Size(272, 50);
      this.gbCurve3.TabIndex = 11;
      this.gbCurve3.TabStop = false;
      this.gbCurve3.Text = "Street";
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(5, 22);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(69, 13);
      this.label11.TabIndex = 2;
      this.label11.Text = "Curve Notes:";
      // 
      // txtCurveName3
      // 
      this.txtCurveName3.Location = new System.Drawing.Point(90, 19);
      this.txtCurveName3.Name = "txtCurveName3";
      this.txtCurveName3.Size = new System.Drawing.Size(156, 20);
      this.txtCurveName3.TabIndex = 3;
      // 
      // gbCurve2
      // 
      this.gbCurve2.Controls.Add(this.label8);
      this.gbCurve2.Controls.Add(this.txtCurveName2);
      this.gbCurve2.Location = new System.Drawing.Point(11, 127);
      this.gbCurve2.Name = "gbCurve2";
      this.gbCurve2.Size = new System.Drawing.Size(272, 50);
      this.gbCurve2.TabIndex = 10;
      this.gbCurve2.TabStop = false;
      this.gbCurve2.Text = "Sport";
      // 
      // txtCurveName2
      // 
      this.txtCurveName2.Location = new System.Drawing.Point(90, 19);
      this.txtCurveName2.Name = "txtCurveName2";
      this.txtCurveName2.Size = new System.Drawing.Size(156, 20);
      this.txtCurveName2.TabIndex = 3;
      // 
      // gbCurve1
      // 
      this.gbCurve1.Controls.Add(this.label3);
      this.gbCurve1.Controls.Add(this.txtCurveName1);
      this.gbCurve1.Location = new System.Drawing.Point(10, 72);
      this.gbCurve1.Name = "gbCurve1";
      this.gbCurve1.Size = new System.Drawing.Size(273, 50);
      this.gbCurve1.TabIndex = 9;
      this.gbCurve1.TabStop = false;
      this.gbCurve1.Text = "Track";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(5, 22);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(69, 13);
      this.label3.TabIndex = 2;
      this.label3.Text = "Curve Notes:";
      // 
      // txtCurveName1
      // 
      this.txtCurveName1.Location = new System.Drawing.Point(87, 19);
      this.txtCurveName1.Name = "txtCurveName1";
      this.txtCurveName1.Size = new System.Drawing.Size(156, 20);
      this.txtCurveName1.TabIndex = 3;
      // 
      // frmCreateNewCurveSet_Simple
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(330, 351);
      this.ControlBox = false;
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.btnCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "frmCreateNewCurveSet_Simple";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Create New Curve Set";
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.gbCurve5.ResumeLayout(false);
      this.gbCurve5.PerformLayout();
      this.gbCurve4.ResumeLayout(false);
      this.gbCurve4.PerformLayout();
      this.gbCurve3.ResumeLayout(false);
      this.gbCurve3.PerformLayout();
      this.gbCurve2.ResumeLayout(false);
      this.gbCurve2.PerformLayout();
      this.gbCurve1.ResumeLayout(false);
      this.gbCurve1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
