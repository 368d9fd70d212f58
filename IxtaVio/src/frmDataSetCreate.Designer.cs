namespace IxtaVio
{
    partial class frmDataSetCreate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtCurveSetName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbCurveTypes = new System.Windows.Forms.ComboBox();
            this.gbCurve1 = new System.Windows.Forms.GroupBox();
            this.nudPfw1 = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.nudDampFactor1 = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.nudGainPotScaler1 = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints1 = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCurveName1 = new System.Windows.Forms.TextBox();
            this.gbCurves = new System.Windows.Forms.GroupBox();
            this.gbCurve5 = new System.Windows.Forms.GroupBox();
            this.nudPfw5 = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.nudDampFactor5 = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.nudGainPotScaler5 = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints5 = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtCurveName5 = new System.Windows.Forms.TextBox();
            this.gbCurve4 = new System.Windows.Forms.GroupBox();
            this.nudPfw4 = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.nudDampFactor4 = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.nudGainPotScaler4 = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints4 = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtCurveName4 = new System.Windows.Forms.TextBox();
            this.gbCurve3 = new System.Windows.Forms.GroupBox();
            this.nudPfw3 = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.nudDampFactor3 = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.nudGainPotScaler3 = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints3 = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtCurveName3 = new System.Windows.Forms.TextBox();
            this.gbCurve2 = new System.Windows.Forms.GroupBox();
            this.nudPfw2 = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.nudDampFactor2 = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.nudGainPotScaler2 = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudNumCurvePoints2 = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtCurveName2 = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbCurve1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints1)).BeginInit();
            this.gbCurves.SuspendLayout();
            this.gbCurve5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints5)).BeginInit();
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
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(234, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Curve Set Name:";
            // 
            // txtCurveSetName
            // 
            this.txtCurveSetName.Location = new System.Drawing.Point(328, 19);
            this.txtCurveSetName.Name = "txtCurveSetName";
            this.txtCurveSetName.Size = new System.Drawing.Size(156, 20);
            this.txtCurveSetName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(22, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Curve Type";
            // 
            // cmbCurveTypes
            // 
            this.cmbCurveTypes.FormattingEnabled = true;
            this.cmbCurveTypes.Location = new System.Drawing.Point(90, 18);
            this.cmbCurveTypes.Name = "cmbCurveTypes";
            this.cmbCurveTypes.Size = new System.Drawing.Size(138, 21);
            this.cmbCurveTypes.TabIndex = 3;
            this.cmbCurveTypes.SelectedIndexChanged += new System.EventHandler(this.cmbCurveTypes_SelectedIndexChanged);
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
            this.gbCurve1.Controls.Add(this.label3);
            this.gbCurve1.Controls.Add(this.txtCurveName1);
            this.gbCurve1.Location = new System.Drawing.Point(14, 23);
            this.gbCurve1.Name = "gbCurve1";
            this.gbCurve1.Size = new System.Drawing.Size(857, 50);
            this.gbCurve1.TabIndex = 4;
            this.gbCurve1.TabStop = false;
            this.gbCurve1.Text = "Track";
            // 
            // nudPfw1
            // 
            this.nudPfw1.Location = new System.Drawing.Point(799, 19);
            this.nudPfw1.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw1.Name = "nudPfw1";
            this.nudPfw1.Size = new System.Drawing.Size(33, 20);
            this.nudPfw1.TabIndex = 11;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(712, 23);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(84, 13);
            this.label23.TabIndex = 10;
            this.label23.Text = "Post Filter Width";
            // 
            // nudDampFactor1
            // 
            this.nudDampFactor1.DecimalPlaces = 3;
            this.nudDampFactor1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudDampFactor1.Location = new System.Drawing.Point(650, 19);
            this.nudDampFactor1.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDampFactor1.Name = "nudDampFactor1";
            this.nudDampFactor1.Size = new System.Drawing.Size(53, 20);
            this.nudDampFactor1.TabIndex = 9;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(557, 22);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(90, 13);
            this.label18.TabIndex = 8;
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
            this.nudGainPotScaler1.Location = new System.Drawing.Point(492, 20);
            this.nudGainPotScaler1.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler1.Name = "nudGainPotScaler1";
            this.nudGainPotScaler1.Size = new System.Drawing.Size(57, 20);
            this.nudGainPotScaler1.TabIndex = 7;
            this.nudGainPotScaler1.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(410, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(81, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints1
            // 
            this.nudNumCurvePoints1.Location = new System.Drawing.Point(363, 19);
            this.nudNumCurvePoints1.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints1.Name = "nudNumCurvePoints1";
            this.nudNumCurvePoints1.Size = new System.Drawing.Size(40, 20);
            this.nudNumCurvePoints1.TabIndex = 5;
            this.nudNumCurvePoints1.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(243, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Number of Curve Points";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Curve Name:";
            // 
            // txtCurveName1
            // 
            this.txtCurveName1.Location = new System.Drawing.Point(80, 19);
            this.txtCurveName1.Name = "txtCurveName1";
            this.txtCurveName1.Size = new System.Drawing.Size(156, 20);
            this.txtCurveName1.TabIndex = 3;
            // 
            // gbCurves
            // 
            this.gbCurves.Controls.Add(this.gbCurve5);
            this.gbCurves.Controls.Add(this.gbCurve4);
            this.gbCurves.Controls.Add(this.gbCurve3);
            this.gbCurves.Controls.Add(this.gbCurve2);
            this.gbCurves.Controls.Add(this.gbCurve1);
            this.gbCurves.Location = new System.Drawing.Point(15, 45);
            this.gbCurves.Name = "gbCurves";
            this.gbCurves.Size = new System.Drawing.Size(891, 316);
            this.gbCurves.TabIndex = 5;
            this.gbCurves.TabStop = false;
            this.gbCurves.Text = "Curve Settings";
            // 
            // gbCurve5
            // 
            this.gbCurve5.Controls.Add(this.nudPfw5);
            this.gbCurve5.Controls.Add(this.label27);
            this.gbCurve5.Controls.Add(this.nudDampFactor5);
            this.gbCurve5.Controls.Add(this.label22);
            this.gbCurve5.Controls.Add(this.nudGainPotScaler5);
            this.gbCurve5.Controls.Add(this.label15);
            this.gbCurve5.Controls.Add(this.nudNumCurvePoints5);
            this.gbCurve5.Controls.Add(this.label16);
            this.gbCurve5.Controls.Add(this.label17);
            this.gbCurve5.Controls.Add(this.txtCurveName5);
            this.gbCurve5.Enabled = false;
            this.gbCurve5.Location = new System.Drawing.Point(15, 246);
            this.gbCurve5.Name = "gbCurve5";
            this.gbCurve5.Size = new System.Drawing.Size(856, 50);
            this.gbCurve5.TabIndex = 8;
            this.gbCurve5.TabStop = false;
            this.gbCurve5.Text = "Stock";
            // 
            // nudPfw5
            // 
            this.nudPfw5.Location = new System.Drawing.Point(798, 19);
            this.nudPfw5.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw5.Name = "nudPfw5";
            this.nudPfw5.Size = new System.Drawing.Size(33, 20);
            this.nudPfw5.TabIndex = 13;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(711, 23);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(84, 13);
            this.label27.TabIndex = 12;
            this.label27.Text = "Post Filter Width";
            // 
            // nudDampFactor5
            // 
            this.nudDampFactor5.DecimalPlaces = 3;
            this.nudDampFactor5.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudDampFactor5.Location = new System.Drawing.Point(649, 19);
            this.nudDampFactor5.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDampFactor5.Name = "nudDampFactor5";
            this.nudDampFactor5.Size = new System.Drawing.Size(53, 20);
            this.nudDampFactor5.TabIndex = 11;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(556, 22);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(90, 13);
            this.label22.TabIndex = 10;
            this.label22.Text = "Dampening Factor";
            // 
            // nudGainPotScaler5
            // 
            this.nudGainPotScaler5.Cursor = System.Windows.Forms.Cursors.Default;
            this.nudGainPotScaler5.DecimalPlaces = 2;
            this.nudGainPotScaler5.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudGainPotScaler5.Location = new System.Drawing.Point(491, 19);
            this.nudGainPotScaler5.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler5.Name = "nudGainPotScaler5";
            this.nudGainPotScaler5.Size = new System.Drawing.Size(57, 20);
            this.nudGainPotScaler5.TabIndex = 7;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(409, 22);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(81, 13);
            this.label15.TabIndex = 6;
            this.label15.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints5
            // 
            this.nudNumCurvePoints5.Location = new System.Drawing.Point(363, 19);
            this.nudNumCurvePoints5.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints5.Name = "nudNumCurvePoints5";
            this.nudNumCurvePoints5.Size = new System.Drawing.Size(40, 20);
            this.nudNumCurvePoints5.TabIndex = 5;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(243, 22);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(119, 13);
            this.label16.TabIndex = 4;
            this.label16.Text = "Number of Curve Points";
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
            this.txtCurveName5.Location = new System.Drawing.Point(80, 19);
            this.txtCurveName5.Name = "txtCurveName5";
            this.txtCurveName5.Size = new System.Drawing.Size(156, 20);
            this.txtCurveName5.TabIndex = 3;
            this.txtCurveName5.Text = "Stock";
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
            this.gbCurve4.Controls.Add(this.label14);
            this.gbCurve4.Controls.Add(this.txtCurveName4);
            this.gbCurve4.Location = new System.Drawing.Point(15, 190);
            this.gbCurve4.Name = "gbCurve4";
            this.gbCurve4.Size = new System.Drawing.Size(856, 50);
            this.gbCurve4.TabIndex = 7;
            this.gbCurve4.TabStop = false;
            this.gbCurve4.Text = "Econ";
            // 
            // nudPfw4
            // 
            this.nudPfw4.Location = new System.Drawing.Point(798, 19);
            this.nudPfw4.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw4.Name = "nudPfw4";
            this.nudPfw4.Size = new System.Drawing.Size(33, 20);
            this.nudPfw4.TabIndex = 13;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(711, 23);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(84, 13);
            this.label26.TabIndex = 12;
            this.label26.Text = "Post Filter Width";
            // 
            // nudDampFactor4
            // 
            this.nudDampFactor4.DecimalPlaces = 3;
            this.nudDampFactor4.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudDampFactor4.Location = new System.Drawing.Point(649, 19);
            this.nudDampFactor4.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDampFactor4.Name = "nudDampFactor4";
            this.nudDampFactor4.Size = new System.Drawing.Size(53, 20);
            this.nudDampFactor4.TabIndex = 11;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(556, 22);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(90, 13);
            this.label21.TabIndex = 10;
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
            this.nudGainPotScaler4.Location = new System.Drawing.Point(491, 19);
            this.nudGainPotScaler4.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler4.Name = "nudGainPotScaler4";
            this.nudGainPotScaler4.Size = new System.Drawing.Size(57, 20);
            this.nudGainPotScaler4.TabIndex = 7;
            this.nudGainPotScaler4.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(409, 22);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(81, 13);
            this.label12.TabIndex = 6;
            this.label12.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints4
            // 
            this.nudNumCurvePoints4.Location = new System.Drawing.Point(363, 19);
            this.nudNumCurvePoints4.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints4.Name = "nudNumCurvePoints4";
            this.nudNumCurvePoints4.Size = new System.Drawing.Size(40, 20);
            this.nudNumCurvePoints4.TabIndex = 5;
            this.nudNumCurvePoints4.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(243, 22);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(119, 13);
            this.label13.TabIndex = 4;
            this.label13.Text = "Number of Curve Points";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(5, 22);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(69, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "Curve Name:";
            // 
            // txtCurveName4
            // 
            this.txtCurveName4.Location = new System.Drawing.Point(80, 19);
            this.txtCurveName4.Name = "txtCurveName4";
            this.txtCurveName4.Size = new System.Drawing.Size(156, 20);
            this.txtCurveName4.TabIndex = 3;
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
            this.gbCurve3.Controls.Add(this.label11);
            this.gbCurve3.Controls.Add(this.txtCurveName3);
            this.gbCurve3.Location = new System.Drawing.Point(15, 134);
            this.gbCurve3.Name = "gbCurve3";
            this.gbCurve3.Size = new System.Drawing.Size(856, 50);
            this.gbCurve3.TabIndex = 6;
            this.gbCurve3.TabStop = false;
            this.gbCurve3.Text = "Street";
            // 
            // nudPfw3
            // 
            this.nudPfw3.Location = new System.Drawing.Point(798, 19);
            this.nudPfw3.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw3.Name = "nudPfw3";
            this.nudPfw3.Size = new System.Drawing.Size(33, 20);
            this.nudPfw3.TabIndex = 13;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(711, 23);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(84, 13);
            this.label25.TabIndex = 12;
            this.label25.Text = "Post Filter Width";
            // 
            // nudDampFactor3
            // 
            this.nudDampFactor3.DecimalPlaces = 3;
            this.nudDampFactor3.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudDampFactor3.Location = new System.Drawing.Point(649, 19);
            this.nudDampFactor3.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDampFactor3.Name = "nudDampFactor3";
            this.nudDampFactor3.Size = new System.Drawing.Size(53, 20);
            this.nudDampFactor3.TabIndex = 11;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(556, 22);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(90, 13);
            this.label20.TabIndex = 10;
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
            this.nudGainPotScaler3.Location = new System.Drawing.Point(491, 19);
            this.nudGainPotScaler3.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler3.Name = "nudGainPotScaler3";
            this.nudGainPotScaler3.Size = new System.Drawing.Size(57, 20);
            this.nudGainPotScaler3.TabIndex = 7;
            this.nudGainPotScaler3.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(409, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(81, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints3
            // 
            this.nudNumCurvePoints3.Location = new System.Drawing.Point(363, 19);
            this.nudNumCurvePoints3.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints3.Name = "nudNumCurvePoints3";
            this.nudNumCurvePoints3.Size = new System.Drawing.Size(40, 20);
            this.nudNumCurvePoints3.TabIndex = 5;
            this.nudNumCurvePoints3.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(243, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(119, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "Number of Curve Points";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(5, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(69, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "Curve Name:";
            // 
            // txtCurveName3
            // 
            this.txtCurveName3.Location = new System.Drawing.Point(80, 19);
            this.txtCurveName3.Name = "txtCurveName3";
            this.txtCurveName3.Size = new System.Drawing.Size(156, 20);
            this.txtCurveName3.TabIndex = 3;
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
            this.gbCurve2.Controls.Add(this.label8);
            this.gbCurve2.Controls.Add(this.txtCurveName2);
            this.gbCurve2.Location = new System.Drawing.Point(15, 78);
            this.gbCurve2.Name = "gbCurve2";
            this.gbCurve2.Size = new System.Drawing.Size(856, 50);
            this.gbCurve2.TabIndex = 5;
            this.gbCurve2.TabStop = false;
            this.gbCurve2.Text = "Sport";
            // 
            // nudPfw2
            // 
            this.nudPfw2.Location = new System.Drawing.Point(798, 19);
            this.nudPfw2.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudPfw2.Name = "nudPfw2";
            this.nudPfw2.Size = new System.Drawing.Size(33, 20);
            this.nudPfw2.TabIndex = 13;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(711, 23);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(84, 13);
            this.label24.TabIndex = 12;
            this.label24.Text = "Post Filter Width";
            // 
            // nudDampFactor2
            // 
            this.nudDampFactor2.DecimalPlaces = 3;
            this.nudDampFactor2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudDampFactor2.Location = new System.Drawing.Point(649, 19);
            this.nudDampFactor2.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDampFactor2.Name = "nudDampFactor2";
            this.nudDampFactor2.Size = new System.Drawing.Size(53, 20);
            this.nudDampFactor2.TabIndex = 11;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(556, 22);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(90, 13);
            this.label19.TabIndex = 10;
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
            this.nudGainPotScaler2.Location = new System.Drawing.Point(491, 19);
            this.nudGainPotScaler2.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudGainPotScaler2.Name = "nudGainPotScaler2";
            this.nudGainPotScaler2.Size = new System.Drawing.Size(57, 20);
            this.nudGainPotScaler2.TabIndex = 7;
            this.nudGainPotScaler2.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(409, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(81, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Gain Pot Scaler";
            // 
            // nudNumCurvePoints2
            // 
            this.nudNumCurvePoints2.Location = new System.Drawing.Point(363, 19);
            this.nudNumCurvePoints2.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.nudNumCurvePoints2.Name = "nudNumCurvePoints2";
            this.nudNumCurvePoints2.Size = new System.Drawing.Size(40, 20);
            this.nudNumCurvePoints2.TabIndex = 5;
            this.nudNumCurvePoints2.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(243, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(119, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Number of Curve Points";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(5, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(69, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Curve Name:";
            // 
            // txtCurveName2
            // 
            this.txtCurveName2.Location = new System.Drawing.Point(80, 19);
            this.txtCurveName2.Name = "txtCurveName2";
            this.txtCurveName2.Size = new System.Drawing.Size(156, 20);
            this.txtCurveName2.TabIndex = 3;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmbCurveTypes);
            this.groupBox3.Controls.Add(this.gbCurves);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.txtCurveSetName);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Location = new System.Drawing.Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(927, 381);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Curve Set Settings";
            this.groupBox3.Enter += new System.EventHandler(this.groupBox3_Enter);
            // 
            // btnOk
            // 
            this.btnOk.AllowDrop = true;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(12, 396);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(93, 396);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmDataSetCreate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 435);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmDataSetCreate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create New Curve Set";
            this.gbCurve1.ResumeLayout(false);
            this.gbCurve1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints1)).EndInit();
            this.gbCurves.ResumeLayout(false);
            this.gbCurve5.ResumeLayout(false);
            this.gbCurve5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPfw5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDampFactor5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainPotScaler5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCurvePoints5)).EndInit();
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
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCurveSetName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbCurveTypes;
        private System.Windows.Forms.GroupBox gbCurve1;
        private System.Windows.Forms.GroupBox gbCurves;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCurveName1;
        private System.Windows.Forms.GroupBox gbCurve2;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtCurveName2;
        private System.Windows.Forms.GroupBox gbCurve3;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtCurveName3;
        private System.Windows.Forms.GroupBox gbCurve5;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler5;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints5;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtCurveName5;
        private System.Windows.Forms.GroupBox gbCurve4;
        private System.Windows.Forms.NumericUpDown nudGainPotScaler4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudNumCurvePoints4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtCurveName4;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.NumericUpDown nudDampFactor1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown nudDampFactor5;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.NumericUpDown nudDampFactor4;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.NumericUpDown nudDampFactor3;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown nudDampFactor2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown nudPfw1;
        private System.Windows.Forms.NumericUpDown nudPfw5;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.NumericUpDown nudPfw4;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.NumericUpDown nudPfw3;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown nudPfw2;
        private System.Windows.Forms.Label label24;
    }
}
