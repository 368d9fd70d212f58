namespace IxtaVio
{
    partial class frmModuleInfo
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
            this.lvModuleInfo = new System.Windows.Forms.ListView();
            this.chField = new System.Windows.Forms.ColumnHeader();
            this.chValue = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvModuleInfo
            // 
            this.lvModuleInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chField,
            this.chValue});
            this.lvModuleInfo.FullRowSelect = true;
            this.lvModuleInfo.GridLines = true;
            this.lvModuleInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvModuleInfo.Location = new System.Drawing.Point(12, 12);
            this.lvModuleInfo.MultiSelect = false;
            this.lvModuleInfo.Name = "lvModuleInfo";
            this.lvModuleInfo.Size = new System.Drawing.Size(410, 232);
            this.lvModuleInfo.TabIndex = 0;
            this.lvModuleInfo.UseCompatibleStateImageBehavior = false;
            this.lvModuleInfo.View = System.Windows.Forms.View.Details;
            // 
            // chField
            // 
            this.chField.Text = "Field";
            this.chField.Width = 140;
            // 
            // chValue
            // 
            this.chValue.Text = "Value";
            this.chValue.Width = 245;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(347, 254);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // frmModuleInfo
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 289);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lvModuleInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmModuleInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connected Module Information";
            this.Load += new System.EventHandler(this.frmModuleInfo_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListView lvModuleInfo;
        private System.Windows.Forms.ColumnHeader chField;
        private System.Windows.Forms.ColumnHeader chValue;
        private System.Windows.Forms.Button btnOK;
    }
}
