namespace IxtaVio
{
    partial class ReactTuneCurve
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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint1 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint2 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(100D, 100D);
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint3 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint4 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(100D, 100D);
            this.chrtTuneCurve = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.dgvDataPoints = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.txtRtcName = new System.Windows.Forms.TextBox();
            this.btnCreateNewRtc = new System.Windows.Forms.Button();
            this.btnResetDataPoints = new System.Windows.Forms.Button();
            this.btnSaveRtc = new System.Windows.Forms.Button();
            this.btnOpenExistingRtc = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.chrtTuneCurve)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // chrtTuneCurve
            // 
            chartArea1.AxisX.Interval = 10D;
            chartArea1.AxisX.MajorGrid.Interval = 10D;
            chartArea1.AxisX.Maximum = 100D;
            chartArea1.AxisX.Minimum = 0D;
            chartArea1.AxisX.MinorGrid.Interval = 5D;
            chartArea1.AxisX.MinorTickMark.Enabled = true;
            chartArea1.AxisX.MinorTickMark.Interval = 1D;
            chartArea1.AxisY.Interval = 10D;
            chartArea1.AxisY.MajorGrid.Interval = 10D;
            chartArea1.AxisY.Maximum = 100D;
            chartArea1.AxisY.Minimum = 0D;
            chartArea1.AxisY.MinorGrid.Interval = 5D;
            chartArea1.AxisY.MinorTickMark.Enabled = true;
            chartArea1.AxisY.MinorTickMark.Interval = 1D;
            chartArea1.Name = "ChartArea1";
            this.chrtTuneCurve.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chrtTuneCurve.Legends.Add(legend1);
            this.chrtTuneCurve.Location = new System.Drawing.Point(8, 11);
            this.chrtTuneCurve.Name = "chrtTuneCurve";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Legend = "Legend1";
            series1.LegendText = "Input Curve";
            series1.Name = "Input Curve";
            series1.Points.Add(dataPoint1);
            series1.Points.Add(dataPoint2);
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series2.Legend = "Legend1";
            series2.Name = "Output Curve";
            series2.Points.Add(dataPoint3);
            series2.Points.Add(dataPoint4);
            this.chrtTuneCurve.Series.Add(series1);
            this.chrtTuneCurve.Series.Add(series2);
            this.chrtTuneCurve.Size = new System.Drawing.Size(830, 567);
            this.chrtTuneCurve.TabIndex = 0;
            this.chrtTuneCurve.Text = "chart1";
            // 
            // dgvDataPoints
            // 
            this.dgvDataPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDataPoints.Location = new System.Drawing.Point(844, 11);
            this.dgvDataPoints.Name = "dgvDataPoints";
            this.dgvDataPoints.Size = new System.Drawing.Size(378, 770);
            this.dgvDataPoints.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(377, 592);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Name:";
            // 
            // txtRtcName
            // 
            this.txtRtcName.Location = new System.Drawing.Point(421, 589);
            this.txtRtcName.Name = "txtRtcName";
            this.txtRtcName.Size = new System.Drawing.Size(100, 20);
            this.txtRtcName.TabIndex = 3;
            this.txtRtcName.Text = "Default Curve";
            // 
            // btnCreateNewRtc
            // 
            this.btnCreateNewRtc.Location = new System.Drawing.Point(116, 586);
            this.btnCreateNewRtc.Name = "btnCreateNewRtc";
            this.btnCreateNewRtc.Size = new System.Drawing.Size(87, 23);
            this.btnCreateNewRtc.TabIndex = 4;
            this.btnCreateNewRtc.Text = "Create New";
            this.btnCreateNewRtc.UseVisualStyleBackColor = true;
            // 
            // btnResetDataPoints
            // 
            this.btnResetDataPoints.Location = new System.Drawing.Point(713, 592);
            this.btnResetDataPoints.Name = "btnResetDataPoints";
            this.btnResetDataPoints.Size = new System.Drawing.Size(87, 23);
            this.btnResetDataPoints.TabIndex = 5;
            this.btnResetDataPoints.Text = "Reset";
            this.btnResetDataPoints.UseVisualStyleBackColor = true;
            // 
            // btnSaveRtc
            // 
            this.btnSaveRtc.Location = new System.Drawing.Point(230, 586);
            this.btnSaveRtc.Name = "btnSaveRtc";
            this.btnSaveRtc.Size = new System.Drawing.Size(87, 23);
            this.btnSaveRtc.TabIndex = 6;
            this.btnSaveRtc.Text = "Save";
            this.btnSaveRtc.UseVisualStyleBackColor = true;
            this.btnSaveRtc.Click += new System.EventHandler(this.btnSaveRtc_Click);
            // 
            // btnOpenExistingRtc
            // 
            this.btnOpenExistingRtc.Location = new System.Drawing.Point(11, 586);
            this.btnOpenExistingRtc.Name = "btnOpenExistingRtc";
            this.btnOpenExistingRtc.Size = new System.Drawing.Size(87, 23);
            this.btnOpenExistingRtc.TabIndex = 7;
            this.btnOpenExistingRtc.Text = "Open Existing Curve";
            this.btnOpenExistingRtc.UseVisualStyleBackColor = true;
            // 
            // ReactTuneCurve
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnOpenExistingRtc);
            this.Controls.Add(this.btnSaveRtc);
            this.Controls.Add(this.btnResetDataPoints);
            this.Controls.Add(this.btnCreateNewRtc);
            this.Controls.Add(this.txtRtcName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgvDataPoints);
            this.Controls.Add(this.chrtTuneCurve);
            this.MaximumSize = new System.Drawing.Size(1228, 798);
            this.MinimumSize = new System.Drawing.Size(1228, 798);
            this.Name = "ReactTuneCurve";
            this.Size = new System.Drawing.Size(1226, 796);
            this.Load += new System.EventHandler(this.ReactTuneCurve_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chrtTuneCurve)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataPoints)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataVisualization.Charting.Chart chrtTuneCurve;
        private System.Windows.Forms.DataGridView dgvDataPoints;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtRtcName;
        private System.Windows.Forms.Button btnCreateNewRtc;
        private System.Windows.Forms.Button btnResetDataPoints;
        private System.Windows.Forms.Button btnSaveRtc;
        private System.Windows.Forms.Button btnOpenExistingRtc;
    }
}
