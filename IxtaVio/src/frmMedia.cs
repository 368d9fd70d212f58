/*
 * Shows a dialog with a link to an instructional video. Clicking the link passes the constructor's
 * URL to Process.Start. Any failure is reported in a warning box that also shows the URL.
 */
namespace IxtaVio
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    public partial class frmMedia : Form
    {
        private string mUrl;

        public frmMedia(string url)
        {
            mUrl = url;
            InitializeComponent();
            // This runs after InitializeComponent, because that call sets the link text to the
            // designer's placeholder.
            lnkVideo.Text = mUrl;
        }

        private void lnkVideo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // No embedded player runs here, so the video page is handed to the system's browser.
            try
            {
                Process.Start(mUrl);
                lnkVideo.LinkVisited = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "The video could not be opened: " + ex.Message + "\r\n" + mUrl, "Instructional Video", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
