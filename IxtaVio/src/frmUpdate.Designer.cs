namespace IxtaVio
{
    partial class frmUpdate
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
            this.tsPbar = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.tsStatusLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tsPbar
            // 
            this.tsPbar.Location = new System.Drawing.Point(12, 25);
            this.tsPbar.Name = "tsPbar";
            this.tsPbar.Size = new System.Drawing.Size(562, 23);
            this.tsPbar.TabIndex = 0;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 9);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(88, 13);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "Download Status";
            // 
            // tsStatusLabel
            // 
            this.tsStatusLabel.AutoSize = true;
            this.tsStatusLabel.Location = new System.Drawing.Point(15, 55);
            this.tsStatusLabel.Name = "tsStatusLabel";
            this.tsStatusLabel.Size = new System.Drawing.Size(0, 13);
            this.tsStatusLabel.TabIndex = 2;
            // 
            // frmUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(586, 73);
            this.ControlBox = false;
            this.Controls.Add(this.tsStatusLabel);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.tsPbar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Downloading Prirovik Loader Tools Updates";
            this.Load += new System.EventHandler(this.frmUpdate_Load);
            this.Shown += new System.EventHandler(this.frmUpdate_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar tsPbar;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label tsStatusLabel;
    }
}
