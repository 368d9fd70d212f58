namespace IxtaVio
{
	partial class ucSlider
	{
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private XComponent.SliderBar.MACTrackBar tbar;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.TextBox txtDataPointPosition;
		private System.Windows.Forms.TextBox txtMaxValue;
		private System.Windows.Forms.TextBox txtMinValue;
		private System.Windows.Forms.ToolTip toolTip1;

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
			this.components = new System.ComponentModel.Container();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.tbar = new XComponent.SliderBar.MACTrackBar();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.txtDataPointPosition = new System.Windows.Forms.TextBox();
			this.txtMaxValue = new System.Windows.Forms.TextBox();
			this.txtMinValue = new System.Windows.Forms.TextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			//
			// notifyIcon1
			//
			this.notifyIcon1.Text = "notifyIcon1";
			this.notifyIcon1.Visible = true;
			//
			// tbar
			//
			this.tbar.BackColor = System.Drawing.Color.Transparent;
			this.tbar.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.tbar.Cursor = System.Windows.Forms.Cursors.Hand;
			this.tbar.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(125)))), ((int)(((byte)(123)))));
			this.tbar.IndentHeight = 6;
			this.tbar.Location = new System.Drawing.Point(-3, 30);
			this.tbar.Margin = new System.Windows.Forms.Padding(0);
			this.tbar.Maximum = 3;
			this.tbar.Minimum = 0;
			this.tbar.Name = "tbar";
			this.tbar.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.tbar.Size = new System.Drawing.Size(25, 120);
			this.tbar.TabIndex = 1;
			this.tbar.TextTickStyle = System.Windows.Forms.TickStyle.None;
			this.tbar.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.tbar.TickFrequency = 2;
			this.tbar.TickHeight = 3;
			this.tbar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbar.TrackerColor = System.Drawing.Color.Black;
			this.tbar.TrackerSize = new System.Drawing.Size(9, 13);
			this.tbar.TrackLineColor = System.Drawing.Color.Black;
			this.tbar.TrackLineHeight = 2;
			this.tbar.Value = 0;
			this.tbar.ValueChanged += new XComponent.SliderBar.ValueChangedHandler(this.tbar_ValueChanged);
			this.tbar.Enter += new System.EventHandler(this.tbar_Enter);
			this.tbar.Leave += new System.EventHandler(this.tbar_Leave);
			this.tbar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbar_MouseDown);
			//
			// txtValue
			//
			this.txtValue.BackColor = System.Drawing.Color.White;
			this.txtValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtValue.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtValue.Location = new System.Drawing.Point(0, 0);
			this.txtValue.Name = "txtValue";
			this.txtValue.ReadOnly = true;
			this.txtValue.Size = new System.Drawing.Size(23, 14);
			this.txtValue.TabIndex = 8;
			this.txtValue.TabStop = false;
			this.txtValue.Text = "-100";
			this.txtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip1.SetToolTip(this.txtValue, "Gain Value Applied\r\nDisplay Only");
			this.txtValue.WordWrap = false;
			//
			// txtDataPointPosition
			//
			this.txtDataPointPosition.BackColor = System.Drawing.Color.White;
			this.txtDataPointPosition.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtDataPointPosition.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDataPointPosition.Location = new System.Drawing.Point(-1, 166);
			this.txtDataPointPosition.Name = "txtDataPointPosition";
			this.txtDataPointPosition.ReadOnly = true;
			this.txtDataPointPosition.Size = new System.Drawing.Size(23, 14);
			this.txtDataPointPosition.TabIndex = 9;
			this.txtDataPointPosition.Text = "-100";
			this.txtDataPointPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip1.SetToolTip(this.txtDataPointPosition, "X axis - Throttle Input %\r\nDisplay Only");
			this.txtDataPointPosition.WordWrap = false;
			//
			// txtMaxValue
			//
			this.txtMaxValue.BackColor = System.Drawing.SystemColors.Control;
			this.txtMaxValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtMaxValue.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMaxValue.Location = new System.Drawing.Point(0, 18);
			this.txtMaxValue.Name = "txtMaxValue";
			this.txtMaxValue.ReadOnly = true;
			this.txtMaxValue.Size = new System.Drawing.Size(23, 14);
			this.txtMaxValue.TabIndex = 10;
			this.txtMaxValue.TabStop = false;
			this.txtMaxValue.Text = "-100";
			this.txtMaxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip1.SetToolTip(this.txtMaxValue, "Maximum Gain Value\r\nDisplay Only");
			this.txtMaxValue.WordWrap = false;
			//
			// txtMinValue
			//
			this.txtMinValue.BackColor = System.Drawing.SystemColors.Control;
			this.txtMinValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtMinValue.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMinValue.Location = new System.Drawing.Point(-1, 148);
			this.txtMinValue.Name = "txtMinValue";
			this.txtMinValue.ReadOnly = true;
			this.txtMinValue.Size = new System.Drawing.Size(23, 14);
			this.txtMinValue.TabIndex = 11;
			this.txtMinValue.Text = "-100";
			this.txtMinValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip1.SetToolTip(this.txtMinValue, "Minimum Gain Value\r\nDisplay Only");
			this.txtMinValue.WordWrap = false;
			//
			// toolTip1
			//
			this.toolTip1.AutoPopDelay = 3500;
			this.toolTip1.InitialDelay = 1000;
			this.toolTip1.ReshowDelay = 100;
			//
			// ucSlider
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this.txtMinValue);
			this.Controls.Add(this.txtMaxValue);
			this.Controls.Add(this.txtDataPointPosition);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.tbar);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ucSlider";
			this.Size = new System.Drawing.Size(22, 186);
			this.Enter += new System.EventHandler(this.ucSlider_Enter);
			this.Leave += new System.EventHandler(this.ucSlider_Leave);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
