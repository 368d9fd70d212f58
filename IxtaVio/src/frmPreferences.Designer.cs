namespace IxtaVio
{
    partial class frmPreferences
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDefaultCurveSetPath = new System.Windows.Forms.TextBox();
            this.lnkCHangeCurveSetPath = new System.Windows.Forms.LinkLabel();
            this.lnkCHangeCurvePath = new System.Windows.Forms.LinkLabel();
            this.txtDefaultCurePath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.nudViewRecentFileCOunt = new System.Windows.Forms.NumericUpDown();
            this.gbCurve4 = new System.Windows.Forms.GroupBox();
            this.nudPfw4 = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.nudDampFactor4 = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.nudGainPotScaler4 = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints4 = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.gbCurve3 = new System.Windows.Forms.GroupBox();
            this.nudPfw3 = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.nudDampFactor3 = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.nudGainPotScaler3 = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints3 = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.gbCurve2 = new System.Windows.Forms.GroupBox();
            this.nudPfw2 = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.nudDampFactor2 = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.nudGainPotScaler2 = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints2 = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.gbCurve1 = new System.Windows.Forms.GroupBox();
            this.nudPfw1 = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.nudDampFactor1 = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.nudGainPotScaler1 = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints1 = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkAutoReadCurveDataOnConnect = new System.Windows.Forms.CheckBox();
            this.chkAutoCheckForModuleUpdates = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.chkFirstTimeUse = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbAdvancedMode = new System.Windows.Forms.RadioButton();
            this.rbBasicMode = new System.Windows.Forms.RadioButton();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.nudViewRecentFileCOunt)).BeginInit();
            this.gbCurve4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints4)).BeginInit();
            this.gbCurve3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints3)).BeginInit();
            this.gbCurve2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints2)).BeginInit();
            this.gbCurve1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(7, 247);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(97, 247);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(146, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Default Folder For Curve Sets";
            // 
            // txtDefaultCurveSetPath
            // 
            this.txtDefaultCurveSetPath.BackColor = System.Drawing.Color.White;
            this.txtDefaultCurveSetPath.Location = new System.Drawing.Point(9, 38);
            this.txtDefaultCurveSetPath.Name = "txtDefaultCurveSetPath";
            this.txtDefaultCurveSetPath.ReadOnly = true;
            this.txtDefaultCurveSetPath.Size = new System.Drawing.Size(448, 20);
            this.txtDefaultCurveSetPath.TabIndex = 3;
            this.txtDefaultCurveSetPath.TextChanged += new System.EventHandler(this.txtDefaultCurveSetPath_TextChanged);
            // 
            // lnkCHangeCurveSetPath
            // 
            this.lnkCHangeCurveSetPath.AutoSize = true;
            this.lnkCHangeCurveSetPath.Location = new System.Drawing.Point(463, 41);
            this.lnkCHangeCurveSetPath.Name = "lnkCHangeCurveSetPath";
            this.lnkCHangeCurveSetPath.Size = new System.Drawing.Size(44, 13);
            this.lnkCHangeCurveSetPath.TabIndex = 4;
            this.lnkCHangeCurveSetPath.TabStop = true;
            this.lnkCHangeCurveSetPath.Text = "Change";
            this.lnkCHangeCurveSetPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCHangeCurveSetPath_LinkClicked);
            // 
            // lnkCHangeCurvePath
            // 
            this.lnkCHangeCurvePath.AutoSize = true;
            this.lnkCHangeCurvePath.Location = new System.Drawing.Point(463, 87);
            this.lnkCHangeCurvePath.Name = "lnkCHangeCurvePath";
            this.lnkCHangeCurvePath.Size = new System.Drawing.Size(44, 13);
            this.lnkCHangeCurvePath.TabIndex = 7;
            this.lnkCHangeCurvePath.TabStop = true;
            this.lnkCHangeCurvePath.Text = "Change";
            this.lnkCHangeCurvePath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCHangeCurvePath_LinkClicked);
            // 
            // txtDefaultCurePath
            // 
            this.txtDefaultCurePath.BackColor = System.Drawing.Color.White;
            this.txtDefaultCurePath.Location = new System.Drawing.Point(9, 84);
            this.txtDefaultCurePath.Name = "txtDefaultCurePath";
            this.txtDefaultCurePath.ReadOnly = true;
            this.txtDefaultCurePath.Size = new System.Drawing.Size(448, 20);
            this.txtDefaultCurePath.TabIndex = 6;
            this.txtDefaultCurePath.TextChanged += new System.EventHandler(this.txtDefaultCurePath_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(175, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Default Folder For Individual Curves";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(214, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Number Of Recently Opened Files To Show";
            // 
            // nudViewRecentFileCOunt
            // 
            this.nudViewRecentFileCOunt.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudViewRecentFileCOunt.Location = new System.Drawing.Point(9, 140);
            this.nudViewRecentFileCOunt.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudViewRecentFileCOunt.Name = "nudViewRecentFileCOunt";
            this.nudViewRecentFileCOunt.Size = new System.Drawing.Size(53, 20);
            this.nudViewRecentFileCOunt.TabIndex = 9;
            this.nudViewRecentFileCOunt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudViewRecentFileCOunt.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudViewRecentFileCOunt.ValueChanged += new System.EventHandler(this.nudViewRecentFileCOunt_ValueChanged);
            // 
            // gbCurve4
            // 
            this.gbCurve4.Controls.Add(this.nudPfw4);
            this.gbCurve4.Controls.Add(this.label26);
            this.gbCurve4.Controls.Add(this.nudDampFactor4);
            this.gbCurve4.Controls.Add(this.label21);
            this.gbCurve4.Controls.Add(this.nudGainPotScaler4);
            this.gbCurve4.Controls.Add(this.label12);
            this.gbCurve4.Controls.Add(this.nudNumCurvePoints4);
            this.gbCurve4.Controls.Add(this.label13);
            this.gbCurve4.Location = new System.Drawing.Point(10, 188);
            this.gbCurve4.Name = "gbCurve4";
            this.gbCurve4.Size = new System.Drawing.Size(612, 50);
            this.gbCurve4.TabIndex = 13;
            this.gbCurve4.TabStop = false;
            this.gbCurve4.Text = "Mode 4";
            // 
            // nudPfw4
            // 
            this.nudPfw4.Location = new System.Drawing.Point(563, 20);
            this.nudPfw4.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw4.Name = "nudPfw4";
            this.nudPfw4.Size = new System.Drawing.Size(33, 20);
            this.nudPfw4.TabIndex = 15;
            this.nudPfw4.ValueChanged += new System.EventHandler(this.nudPfw4_ValueChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(476, 24);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(84, 13);
            this.label26.TabIndex = 14;
            this.label26.Text = "Post Filter Width";
            // 
            // nudDampFactor4
            // 
            this.nudDampFactor4.Location = new System.Drawing.Point(416, 19);
            this.nudDampFactor4.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudDampFactor4.Name = "nudDampFactor4";
            this.nudDampFactor4.Size = new System.Drawing.Size(43, 20);
            this.nudDampFactor4.TabIndex = 13;
            this.nudDampFactor4.ValueChanged += new System.EventHandler(this.nudDampFactor4_ValueChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(323, 22);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(94, 13);
            this.label21.TabIndex = 12;
            this.label21.Text = "Dampening Factor";
            // 
            // nudGainPotScaler4
            // 
            this.nudGainPotScaler4.Cursor = System.Windows.Forms.Cursors.Default;
            this.nudGainPotScaler4.DecimalPlaces = 2;
            this.nudGainPotScaler4.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudGainPotScaler4.Location = new System.Drawing.Point(262, 19);
            this.nudGainPotScaler4.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler4.Name = "nudGainPotScaler4";
            this.nudGainPotScaler4.Size = new System.Drawing.Size(55, 20);
            this.nudGainPotScaler4.TabIndex = 7;
            this.nudGainPotScaler4.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.nudGainPotScaler4.ValueChanged += new System.EventHandler(this.nudGainPotScaler4_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(180, 22);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(81, 13);
            this.label12.TabIndex = 6;
            this.label12.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints4
            // 
            this.nudNumCurvePoints4.Location = new System.Drawing.Point(130, 19);
            this.nudNumCurvePoints4.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints4.Name = "nudNumCurvePoints4";
            this.nudNumCurvePoints4.Size = new System.Drawing.Size(44, 20);
            this.nudNumCurvePoints4.TabIndex = 5;
            this.nudNumCurvePoints4.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints4.ValueChanged += new System.EventHandler(this.nudNumCurvePoints4_ValueChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 22);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(119, 13);
            this.label13.TabIndex = 4;
            this.label13.Text = "Number of Curve Points";
            // 
            // gbCurve3
            // 
            this.gbCurve3.Controls.Add(this.nudPfw3);
            this.gbCurve3.Controls.Add(this.label25);
            this.gbCurve3.Controls.Add(this.nudDampFactor3);
            this.gbCurve3.Controls.Add(this.label20);
            this.gbCurve3.Controls.Add(this.nudGainPotScaler3);
            this.gbCurve3.Controls.Add(this.label9);
            this.gbCurve3.Controls.Add(this.nudNumCurvePoints3);
            this.gbCurve3.Controls.Add(this.label10);
            this.gbCurve3.Location = new System.Drawing.Point(10, 132);
            this.gbCurve3.Name = "gbCurve3";
            this.gbCurve3.Size = new System.Drawing.Size(612, 50);
            this.gbCurve3.TabIndex = 12;
            this.gbCurve3.TabStop = false;
            this.gbCurve3.Text = "Mode 3";
            // 
            // nudPfw3
            // 
            this.nudPfw3.Location = new System.Drawing.Point(563, 19);
            this.nudPfw3.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw3.Name = "nudPfw3";
            this.nudPfw3.Size = new System.Drawing.Size(33, 20);
            this.nudPfw3.TabIndex = 15;
            this.nudPfw3.ValueChanged += new System.EventHandler(this.nudPfw3_ValueChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(476, 23);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(84, 13);
            this.label25.TabIndex = 14;
            this.label25.Text = "Post Filter Width";
            // 
            // nudDampFactor3
            // 
            this.nudDampFactor3.Location = new System.Drawing.Point(416, 19);
            this.nudDampFactor3.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudDampFactor3.Name = "nudDampFactor3";
            this.nudDampFactor3.Size = new System.Drawing.Size(43, 20);
            this.nudDampFactor3.TabIndex = 13;
            this.nudDampFactor3.ValueChanged += new System.EventHandler(this.nudDampFactor3_ValueChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(323, 22);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(94, 13);
            this.label20.TabIndex = 12;
            this.label20.Text = "Dampening Factor";
            // 
            // nudGainPotScaler3
            // 
            this.nudGainPotScaler3.Cursor = System.Windows.Forms.Cursors.Default;
            this.nudGainPotScaler3.DecimalPlaces = 2;
            this.nudGainPotScaler3.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudGainPotScaler3.Location = new System.Drawing.Point(262, 19);
            this.nudGainPotScaler3.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler3.Name = "nudGainPotScaler3";
            this.nudGainPotScaler3.Size = new System.Drawing.Size(55, 20);
            this.nudGainPotScaler3.TabIndex = 7;
            this.nudGainPotScaler3.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.nudGainPotScaler3.ValueChanged += new System.EventHandler(this.nudGainPotScaler3_ValueChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(180, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(81, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints3
            // 
            this.nudNumCurvePoints3.Location = new System.Drawing.Point(130, 19);
            this.nudNumCurvePoints3.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints3.Name = "nudNumCurvePoints3";
            this.nudNumCurvePoints3.Size = new System.Drawing.Size(44, 20);
            this.nudNumCurvePoints3.TabIndex = 5;
            this.nudNumCurvePoints3.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints3.ValueChanged += new System.EventHandler(this.nudNumCurvePoints3_ValueChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(119, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "Number of Curve Points";
            // 
            // gbCurve2
            // 
            this.gbCurve2.Controls.Add(this.nudPfw2);
            this.gbCurve2.Controls.Add(this.label24);
            this.gbCurve2.Controls.Add(this.nudDampFactor2);
            this.gbCurve2.Controls.Add(this.label19);
            this.gbCurve2.Controls.Add(this.nudGainPotScaler2);
            this.gbCurve2.Controls.Add(this.label6);
            this.gbCurve2.Controls.Add(this.nudNumCurvePoints2);
            this.gbCurve2.Controls.Add(this.label7);
            this.gbCurve2.Location = new System.Drawing.Point(10, 76);
            this.gbCurve2.Name = "gbCurve2";
            this.gbCurve2.Size = new System.Drawing.Size(612, 50);
            this.gbCurve2.TabIndex = 11;
            this.gbCurve2.TabStop = false;
            this.gbCurve2.Text = "Mode 2";
            this.gbCurve2.Enter += new System.EventHandler(this.gbCurve2_Enter);
            // 
            // nudPfw2
            // 
            this.nudPfw2.Location = new System.Drawing.Point(563, 19);
            this.nudPfw2.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw2.Name = "nudPfw2";
            this.nudPfw2.Size = new System.Drawing.Size(33, 20);
            this.nudPfw2.TabIndex = 15;
            this.nudPfw2.ValueChanged += new System.EventHandler(this.nudPfw2_ValueChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(476, 23);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(84, 13);
            this.label24.TabIndex = 14;
            this.label24.Text = "Post Filter Width";
            // 
            // nudDampFactor2
            // 
            this.nudDampFactor2.Location = new System.Drawing.Point(416, 19);
            this.nudDampFactor2.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudDampFactor2.Name = "nudDampFactor2";
            this.nudDampFactor2.Size = new System.Drawing.Size(43, 20);
            this.nudDampFactor2.TabIndex = 13;
            this.nudDampFactor2.ValueChanged += new System.EventHandler(this.nudDampFactor2_ValueChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(323, 22);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(94, 13);
            this.label19.TabIndex = 12;
            this.label19.Text = "Dampening Factor";
            // 
            // nudGainPotScaler2
            // 
            this.nudGainPotScaler2.Cursor = System.Windows.Forms.Cursors.Default;
            this.nudGainPotScaler2.DecimalPlaces = 2;
            this.nudGainPotScaler2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudGainPotScaler2.Location = new System.Drawing.Point(262, 19);
            this.nudGainPotScaler2.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler2.Name = "nudGainPotScaler2";
            this.nudGainPotScaler2.Size = new System.Drawing.Size(55, 20);
            this.nudGainPotScaler2.TabIndex = 7;
            this.nudGainPotScaler2.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.nudGainPotScaler2.ValueChanged += new System.EventHandler(this.nudGainPotScaler2_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(180, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(81, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints2
            // 
            this.nudNumCurvePoints2.Location = new System.Drawing.Point(130, 19);
            this.nudNumCurvePoints2.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints2.Name = "nudNumCurvePoints2";
            this.nudNumCurvePoints2.Size = new System.Drawing.Size(44, 20);
            this.nudNumCurvePoints2.TabIndex = 5;
            this.nudNumCurvePoints2.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints2.ValueChanged += new System.EventHandler(this.nudNumCurvePoints2_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(119, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Number of Curve Points";
            // 
            // gbCurve1
            // 
            this.gbCurve1.Controls.Add(this.nudPfw1);
            this.gbCurve1.Controls.Add(this.label23);
            this.gbCurve1.Controls.Add(this.nudDampFactor1);
            this.gbCurve1.Controls.Add(this.label18);
            this.gbCurve1.Controls.Add(this.nudGainPotScaler1);
            this.gbCurve1.Controls.Add(this.label5);
            this.gbCurve1.Controls.Add(this.nudNumCurvePoints1);
            this.gbCurve1.Controls.Add(this.label4);
            this.gbCurve1.Location = new System.Drawing.Point(10, 23);
            this.gbCurve1.Name = "gbCurve1";
            this.gbCurve1.Size = new System.Drawing.Size(612, 50);
            this.gbCurve1.TabIndex = 10;
            this.gbCurve1.TabStop = false;
            this.gbCurve1.Text = "Mode 1";
            // 
            // nudPfw1
            // 
            this.nudPfw1.Location = new System.Drawing.Point(563, 20);
            this.nudPfw1.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw1.Name = "nudPfw1";
            this.nudPfw1.Size = new System.Drawing.Size(33, 20);
            this.nudPfw1.TabIndex = 13;
            this.nudPfw1.ValueChanged += new System.EventHandler(this.nudPfw1_ValueChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(476, 24);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(84, 13);
            this.label23.TabIndex = 12;
            this.label23.Text = "Post Filter Width";
            // 
            // nudDampFactor1
            // 
            this.nudDampFactor1.Location = new System.Drawing.Point(416, 20);
            this.nudDampFactor1.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudDampFactor1.Name = "nudDampFactor1";
            this.nudDampFactor1.Size = new System.Drawing.Size(43, 20);
            this.nudDampFactor1.TabIndex = 11;
            this.nudDampFactor1.ValueChanged += new System.EventHandler(this.nudDampFactor1_ValueChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(323, 23);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(94, 13);
            this.label18.TabIndex = 10;
            this.label18.Text = "Dampening Factor";
            // 
            // nudGainPotScaler1
            // 
            this.nudGainPotScaler1.Cursor = System.Windows.Forms.Cursors.Default;
            this.nudGainPotScaler1.DecimalPlaces = 2;
            this.nudGainPotScaler1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudGainPotScaler1.Location = new System.Drawing.Point(262, 20);
            this.nudGainPotScaler1.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler1.Name = "nudGainPotScaler1";
            this.nudGainPotScaler1.Size = new System.Drawing.Size(55, 20);
            this.nudGainPotScaler1.TabIndex = 7;
            this.nudGainPotScaler1.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.nudGainPotScaler1.ValueChanged += new System.EventHandler(this.nudGainPotScaler1_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(180, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(81, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints1
            // 
            this.nudNumCurvePoints1.Location = new System.Drawing.Point(130, 19);
            this.nudNumCurvePoints1.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints1.Name = "nudNumCurvePoints1";
            this.nudNumCurvePoints1.Size = new System.Drawing.Size(44, 20);
            this.nudNumCurvePoints1.TabIndex = 5;
            this.nudNumCurvePoints1.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints1.ValueChanged += new System.EventHandler(this.nudNumCurvePoints1_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Number of Curve Points";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.gbCurve1);
            this.groupBox1.Controls.Add(this.gbCurve4);
            this.groupBox1.Controls.Add(this.gbCurve2);
            this.groupBox1.Controls.Add(this.gbCurve3);
            this.groupBox1.Location = new System.Drawing.Point(396, 233);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(121, 15);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Curve Defaults";
            this.groupBox1.Visible = false;
            // 
            // chkAutoReadCurveDataOnConnect
            // 
            this.chkAutoReadCurveDataOnConnect.AutoSize = true;
            this.chkAutoReadCurveDataOnConnect.Location = new System.Drawing.Point(6, 23);
            this.chkAutoReadCurveDataOnConnect.Name = "chkAutoReadCurveDataOnConnect";
            this.chkAutoReadCurveDataOnConnect.Size = new System.Drawing.Size(298, 17);
            this.chkAutoReadCurveDataOnConnect.TabIndex = 15;
            this.chkAutoReadCurveDataOnConnect.Text = "Automatically Read Curve Data From Module On Connect";
            this.chkAutoReadCurveDataOnConnect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoReadCurveDataOnConnect.ThreeState = true;
            this.chkAutoReadCurveDataOnConnect.UseVisualStyleBackColor = true;
            this.chkAutoReadCurveDataOnConnect.CheckedChanged += new System.EventHandler(this.chkAutoReadCurveDataOnConnect_CheckedChanged);
            // 
            // chkAutoCheckForModuleUpdates
            // 
            this.chkAutoCheckForModuleUpdates.AutoSize = true;
            this.chkAutoCheckForModuleUpdates.Location = new System.Drawing.Point(6, 59);
            this.chkAutoCheckForModuleUpdates.Name = "chkAutoCheckForModuleUpdates";
            this.chkAutoCheckForModuleUpdates.Size = new System.Drawing.Size(278, 17);
            this.chkAutoCheckForModuleUpdates.TabIndex = 16;
            this.chkAutoCheckForModuleUpdates.Text = "Automatically Check for Module Updates On Connect";
            this.chkAutoCheckForModuleUpdates.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoCheckForModuleUpdates.ThreeState = true;
            this.chkAutoCheckForModuleUpdates.UseVisualStyleBackColor = true;
            this.chkAutoCheckForModuleUpdates.CheckedChanged += new System.EventHandler(this.chkAutoCheckForModuleUpdates_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(7, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(518, 224);
            this.tabControl1.TabIndex = 17;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.chkFirstTimeUse);
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(510, 198);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "General";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // chkFirstTimeUse
            // 
            this.chkFirstTimeUse.AutoSize = true;
            this.chkFirstTimeUse.Location = new System.Drawing.Point(6, 78);
            this.chkFirstTimeUse.Name = "chkFirstTimeUse";
            this.chkFirstTimeUse.Size = new System.Drawing.Size(93, 17);
            this.chkFirstTimeUse.TabIndex = 1;
            this.chkFirstTimeUse.Text = "First Time Use";
            this.chkFirstTimeUse.UseVisualStyleBackColor = true;
            this.chkFirstTimeUse.Visible = false;
            this.chkFirstTimeUse.CheckedChanged += new System.EventHandler(this.chkFirstTimeUse_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbAdvancedMode);
            this.groupBox2.Controls.Add(this.rbBasicMode);
            this.groupBox2.Location = new System.Drawing.Point(6, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(247, 52);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "User Level ";
            // 
            // rbAdvancedMode
            // 
            this.rbAdvancedMode.AutoSize = true;
            this.rbAdvancedMode.Location = new System.Drawing.Point(121, 20);
            this.rbAdvancedMode.Name = "rbAdvancedMode";
            this.rbAdvancedMode.Size = new System.Drawing.Size(104, 17);
            this.rbAdvancedMode.TabIndex = 1;
            this.rbAdvancedMode.Text = "Advanced Mode";
            this.rbAdvancedMode.UseVisualStyleBackColor = true;
            this.rbAdvancedMode.CheckedChanged += new System.EventHandler(this.rbAdvancedMode_CheckedChanged);
            // 
            // rbBasicMode
            // 
            this.rbBasicMode.AutoSize = true;
            this.rbBasicMode.Checked = true;
            this.rbBasicMode.Location = new System.Drawing.Point(19, 20);
            this.rbBasicMode.Name = "rbBasicMode";
            this.rbBasicMode.Size = new System.Drawing.Size(81, 17);
            this.rbBasicMode.TabIndex = 0;
            this.rbBasicMode.TabStop = true;
            this.rbBasicMode.Text = "Basic Mode";
            this.rbBasicMode.UseVisualStyleBackColor = true;
            this.rbBasicMode.CheckedChanged += new System.EventHandler(this.rbBasicMode_CheckedChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.txtDefaultCurveSetPath);
            this.tabPage1.Controls.Add(this.lnkCHangeCurveSetPath);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.nudViewRecentFileCOunt);
            this.tabPage1.Controls.Add(this.txtDefaultCurePath);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.lnkCHangeCurvePath);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(510, 198);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "File Settings";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.chkAutoReadCurveDataOnConnect);
            this.tabPage2.Controls.Add(this.chkAutoCheckForModuleUpdates);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(510, 198);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "On Module Connect";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // frmPreferences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 286);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmPreferences";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.frmPreferences_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudViewRecentFileCOunt)).EndInit();
            this.gbCurve4.ResumeLayout(false);
            this.gbCurve4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints4)).EndInit();
            this.gbCurve3.ResumeLayout(false);
            this.gbCurve3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints3)).EndInit();
            this.gbCurve2.ResumeLayout(false);
            this.gbCurve2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints2)).EndInit();
            this.gbCurve1.ResumeLayout(false);
            this.gbCurve1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDefaultCurveSetPath;
        private System.Windows.Forms.LinkLabel lnkCHangeCurveSetPath;
        private System.Windows.Forms.LinkLabel lnkCHangeCurvePath;
        private System.Windows.Forms.TextBox txtDefaultCurePath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudViewRecentFileCOunt;
        private System.Windows.Forms.GroupBox gbCurve4;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox gbCurve3;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox gbCurve2;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox gbCurve1;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkAutoReadCurveDataOnConnect;
        private System.Windows.Forms.NumericUpDown nudDampFactor1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown nudDampFactor2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown nudDampFactor3;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown nudDampFactor4;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.NumericUpDown nudPfw1;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown nudPfw2;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown nudPfw3;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown nudPfw4;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.CheckBox chkAutoCheckForModuleUpdates;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbAdvancedMode;
        private System.Windows.Forms.RadioButton rbBasicMode;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox chkFirstTimeUse;
    }
}
