/*
 * A DataGridView subclass that adds only a component container. The container is created in
 * InitializeComponent and disposed with the grid, and painting is left entirely to the base
 * control.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ReactDataManager
{
    public class ccDatagrid : System.Windows.Forms.DataGridView
    {
        private System.ComponentModel.IContainer components = null;

        public ccDatagrid()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {            
            base.OnPaint(pe);
        }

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
        }
    }
}
