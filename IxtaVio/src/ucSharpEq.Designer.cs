namespace IxtaVio
{
	partial class ucSharpEq
    {
        private System.Windows.Forms.Label lblXLeft;
        private System.Windows.Forms.Label lblMinLeft;
        private System.Windows.Forms.Label lblMaxLeft;
        private System.Windows.Forms.Label lblGainLeft;
        private System.Windows.Forms.Label lblXRight;
        private System.Windows.Forms.Label lblMinRight;
        private System.Windows.Forms.Label lblMaxRight;
        private System.Windows.Forms.Label lblGainRight;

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
            this.lblXLeft = new System.Windows.Forms.Label();
            this.lblMinLeft = new System.Windows.Forms.Label();
            this.lblMaxLeft = new System.Windows.Forms.Label();
            this.lblGainLeft = new System.Windows.Forms.Label();
            this.lblXRight = new System.Windows.Forms.Label();
            this.lblMinRight = new System.Windows.Forms.Label();
            this.lblMaxRight = new System.Windows.Forms.Label();
            this.lblGainRight = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblXLeft
            // 
            this.lblXLeft.AutoSize = true;
            this.lblXLeft.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblXLeft.Location = new System.Drawing.Point(12, 167);
            this.lblXLeft.Name = "lblXLeft";
            this.lblXLeft.Size = new System.Drawing.Size(13, 13);
            this.lblXLeft.TabIndex = 8;
            this.lblXLeft.Text = "X";
            this.lblXLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMinLeft
            // 
            this.lblMinLeft.AutoSize = true;
            this.lblMinLeft.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinLeft.Location = new System.Drawing.Point(3, 149);
            this.lblMinLeft.Name = "lblMinLeft";
            this.lblMinLeft.Size = new System.Drawing.Size(23, 13);
            this.lblMinLeft.TabIndex = 7;
            this.lblMinLeft.Text = "Min";
            this.lblMinLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxLeft
            // 
            this.lblMaxLeft.AutoSize = true;
            this.lblMaxLeft.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxLeft.Location = new System.Drawing.Point(0, 19);
            this.lblMaxLeft.Name = "lblMaxLeft";
            this.lblMaxLeft.Size = new System.Drawing.Size(27, 13);
            this.lblMaxLeft.TabIndex = 6;
            this.lblMaxLeft.Text = "Max";
            this.lblMaxLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblGainLeft
            // 
            this.lblGainLeft.AutoSize = true;
            this.lblGainLeft.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGainLeft.Location = new System.Drawing.Point(-1, 2);
            this.lblGainLeft.Margin = new System.Windows.Forms.Padding(0);
            this.lblGainLeft.Name = "lblGainLeft";
            this.lblGainLeft.Size = new System.Drawing.Size(28, 13);
            this.lblGainLeft.TabIndex = 5;
            this.lblGainLeft.Text = "Gain";
            this.lblGainLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblXRight
            // 
            this.lblXRight.AutoSize = true;
            this.lblXRight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblXRight.Location = new System.Drawing.Point(153, 168);
            this.lblXRight.Name = "lblXRight";
            this.lblXRight.Size = new System.Drawing.Size(13, 13);
            this.lblXRight.TabIndex = 46;
            this.lblXRight.Text = "X";
            this.lblXRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMinRight
            // 
            this.lblMinRight.AutoSize = true;
            this.lblMinRight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinRight.Location = new System.Drawing.Point(152, 152);
            this.lblMinRight.Name = "lblMinRight";
            this.lblMinRight.Size = new System.Drawing.Size(23, 13);
            this.lblMinRight.TabIndex = 45;
            this.lblMinRight.Text = "Min";
            this.lblMinRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxRight
            // 
            this.lblMaxRight.AutoSize = true;
            this.lblMaxRight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxRight.Location = new System.Drawing.Point(151, 20);
            this.lblMaxRight.Name = "lblMaxRight";
            this.lblMaxRight.Size = new System.Drawing.Size(27, 13);
            this.lblMaxRight.TabIndex = 44;
            this.lblMaxRight.Text = "Max";
            this.lblMaxRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblGainRight
            // 
            this.lblGainRight.AutoSize = true;
            this.lblGainRight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGainRight.Location = new System.Drawing.Point(149, 3);
            this.lblGainRight.Margin = new System.Windows.Forms.Padding(0);
            this.lblGainRight.Name = "lblGainRight";
            this.lblGainRight.Size = new System.Drawing.Size(28, 13);
            this.lblGainRight.TabIndex = 43;
            this.lblGainRight.Text = "Gain";
            this.lblGainRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucSharpEq
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.lblXRight);
            this.Controls.Add(this.lblMinRight);
            this.Controls.Add(this.lblMaxRight);
            this.Controls.Add(this.lblGainRight);
            this.Controls.Add(this.lblXLeft);
            this.Controls.Add(this.lblMinLeft);
            this.Controls.Add(this.lblMaxLeft);
            this.Controls.Add(this.lblGainLeft);
            this.Name = "ucSharpEq";
            this.Size = new System.Drawing.Size(233, 188);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
