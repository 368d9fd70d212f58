namespace IxtaVio
{
    partial class frmMedia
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
            this.lblInfo = new System.Windows.Forms.Label();
            this.lnkVideo = new System.Windows.Forms.LinkLabel();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(300, 13);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Click the link to watch the instructional video in your web browser:";
            // 
            // lnkVideo
            // 
            this.lnkVideo.AutoEllipsis = true;
            this.lnkVideo.Location = new System.Drawing.Point(12, 36);
            this.lnkVideo.Name = "lnkVideo";
            this.lnkVideo.Size = new System.Drawing.Size(430, 20);
            this.lnkVideo.TabIndex = 1;
            this.lnkVideo.TabStop = true;
            this.lnkVideo.Text = "http://";
            this.lnkVideo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkVideo_LinkClicked);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(367, 62);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmMedia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(454, 97);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lnkVideo);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMedia";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Instructional Video";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.LinkLabel lnkVideo;
        private System.Windows.Forms.Button btnClose;
    }
}
