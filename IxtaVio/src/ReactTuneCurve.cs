/*
 * A fixed-size user control whose constructor builds a chart with two straight line series from
 * (0,0) to (100,100) on 0–100 axes, beside a data grid, name box and buttons.
 */
using System;
using System.Windows.Forms;

namespace IxtaVio
{
    public partial class ReactTuneCurve : UserControl
    {
        public ReactTuneCurve()
        {
            InitializeComponent();
        }

        private void ReactTuneCurve_Load(object sender, EventArgs e)
        {

        }

        private void InitControls()
        {

        }
        private void InitChart()
        {

        }

        private void btnSaveRtc_Click(object sender, EventArgs e)
        {

        }


    }
}
