namespace IxtaVio
{
    partial class ucReactCurveSetPropertyGrid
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
            this.pgCurveSet = new System.Windows.Forms.PropertyGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pgCurveSet
            // 
            this.pgCurveSet.Location = new System.Drawing.Point(4, 20);
            this.pgCurveSet.Name = "pgCurveSet";
            this.pgCurveSet.Size = new System.Drawing.Size(323, 480);
            this.pgCurveSet.TabIndex = 0;
            this.pgCurveSet.ToolbarVisible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(198, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "React Curve Set Properties and Settings";
            // 
            // ucReactCurveSetPropertyGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pgCurveSet);
            this.Name = "ucReactCurveSetPropertyGrid";
            this.Size = new System.Drawing.Size(330, 533);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PropertyGrid pgCurveSet;
        private System.Windows.Forms.Label label1;
    }
}
