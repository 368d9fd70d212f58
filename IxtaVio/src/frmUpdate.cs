/*
 * Downloads each source URL in turn into memory and writes it into an Updates folder next to the
 * executable, using the destination name at the same index. The Shown handler drives everything:
 * for each file it starts an asynchronous WebClient download, then pumps messages with
 * Application.DoEvents until the completed handler sets mDownLoadComplete. The completed handler
 * passes the bytes back through tmpBuffer, which the loop writes out and then clears. If fewer
 * files were saved than requested, a warning appears and DialogResult becomes Abort; the form
 * closes either way.
 */
namespace IxtaVio
{
     using System;
     using System.IO;
     using System.Linq;
     using System.Net;
     using System.Net.Cache;
     using System.Windows.Forms;

    public partial class frmUpdate : Form
    {
        /// <summary>
        /// Paired by index with mfileDest, so the destination array needs at least as many entries
        /// as this one.
        /// </summary>
        private string[] mfileSource;
        /// <summary>
        /// Each entry is a file name resolved against the Updates folder, not an absolute path.
        /// </summary>
        private string[] mfileDest;
        /// <summary>
        /// Cleared before each download and set by the completed handler; the download loop spins
        /// on it.
        /// </summary>
        private bool mDownLoadComplete = false;
        /// <summary>
        /// Bytes of the last finished download, or null if it failed or was cancelled; cleared
        /// after each file so a failure never reuses earlier bytes.
        /// </summary>
        private byte[] tmpBuffer;


        public frmUpdate(string[] fileSource, string[] fileDestination)
        {
            mfileDest = fileDestination;
            mfileSource = fileSource;
            InitializeComponent();
        }

        private void frmUpdate_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Returns true only when every source was saved; with three sources and one failure,
        /// tmpCount ends at 2 and the result is false.
        /// </summary>
        bool DownloadFileFromUpdateServer()
        {
            try
            {
                int tmpCount = 0;
                string fileDest = Path.GetDirectoryName(Application.ExecutablePath) + "\\Updates";
                WebClient client = new WebClient();
                Uri uri;

                // Bypass cache when downloading file...
                RequestCachePolicy rcp = new RequestCachePolicy(RequestCacheLevel.Reload);
                // Reload makes each request go to the server instead of returning a cached copy.
                client.CachePolicy = rcp;

                // Download all files in the loop...
                for (int i = 0; i < mfileSource.Length; i++)
                {                    
                    // Shows a one-based position, so i = 0 of three files reads "1 of 3".
                    lblStatus.Text = "Download Status - downloading file " + (i + 1).ToString() + " of " + mfileSource.Length.ToString();

                    uri = new Uri(mfileSource[i]);
                    tsPbar.Visible = true;
                    tsPbar.Maximum = 100;
                    tsPbar.Value = 0;

                    // Add file progress event
                    client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                    // Handlers are attached per file and detached after it, so one WebClient never
                    // fires duplicate callbacks.
                    client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(client_DownloadDataCompleted);

                    // Set download complete flag
                    mDownLoadComplete = false;

                    // Start the actual file download...
                    client.DownloadDataAsync(uri);

                    // Wait until complete...
                    while (!mDownLoadComplete)
                        Application.DoEvents();

                    // OK, file download is complete...
                    // Let's remove progress events...
                    client.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                    client.DownloadDataCompleted -= new DownloadDataCompletedEventHandler(client_DownloadDataCompleted);

                    tsStatusLabel.Text = "";
                    lblStatus.Text = "Saving file " + (i + 1).ToString() + " of " + mfileSource.Length.ToString();

                    // NOw, lets check if we have buffer...
                    if (tmpBuffer != null && IsInsideFolder(fileDest, mfileDest[i]))
                    {
                        // Check if we have directory, else create it...
                        if (!Directory.Exists(fileDest))
                            Directory.CreateDirectory(fileDest);

                        // Create local file
                        FileStream fs = new FileStream(Path.GetFullPath(Path.Combine(fileDest, mfileDest[i])), FileMode.Create, FileAccess.ReadWrite);

                        // Save received file from server...
                        fs.Write(tmpBuffer, 0, tmpBuffer.Length);

                        // Flush and close...
                        fs.Flush();
                        fs.Close();

                        // Buffer not needed...
                        tmpBuffer = null;

                        // Increment counter...
                        tmpCount++;
                    }
                    else
                    {
                        // A failed download or a name that resolves outside Updates is skipped and
                        // not counted, which makes the result false.
                        tmpBuffer = null;
                    }
                }

                // Check if we downloaded all files...
                if (tmpCount == mfileSource.Length)
                {
                    // yees
                    return true;
                }
                else
                {
                    // nooo..
                    return false;
                }
            }
            catch (Exception e)
            {
                string msg = e.Message;
                // The form closes before the exception propagates to the Shown handler.
                this.Close();
                throw e;
            }
        }

        /// <summary>
        /// The trailing separator stops a sibling such as "Updates2" from matching "Updates", and
        /// "..\\x.dll" resolves above the folder, so it returns false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string fileName)
        {
            string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(folder, fileName));
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private void client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                // Result is read only when the download neither failed nor was cancelled.
                if (!e.Cancelled & e.Error == null)
                {
                    tmpBuffer = new byte[e.Result.Length];
                    tmpBuffer = e.Result;
                }
                else
                {
                    tmpBuffer = null;
                }
            }
            finally
            {
                // Set in finally so the waiting loop is released even if copying the result
                // throws.
                mDownLoadComplete = true;
            }
        }

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs 0–100, matching the bar's Maximum.
            tsPbar.Value = e.ProgressPercentage;
            // Converts to kilobytes; 153600 bytes shows as 150.0.
            float recieve = e.BytesReceived / 1024f;
            float totrecieve = e.TotalBytesToReceive / 1024f;
            tsStatusLabel.Text = "Downloaded " + recieve.ToString("F1") + " of " + totrecieve.ToString("F1") + " KB";
            Application.DoEvents();
        }

        private void frmUpdate_Shown(object sender, EventArgs e)
        {
            // Runs from Shown so the dialog is already visible while downloads proceed.
            if (!DownloadFileFromUpdateServer())
            {
                MessageBox.Show(this, "The update could not be completed. Not all files were downloaded.", "Update", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Abort lets the caller of ShowDialog detect the failed update.
                this.DialogResult = DialogResult.Abort;
            }
            this.Close();
        }
    }
}
