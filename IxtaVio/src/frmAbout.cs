/*
 * Shows an About dialog with the assembly's title, file version and the user code passed to the
 * constructor. The code is only stored at construction; the labels are filled in on Load, after
 * the designer has set its default texts.
 */
namespace IxtaVio
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    public partial class frmAbout : Form
    {
        private string mUserCode;

        public frmAbout(string processorIdUserCode)
        {
            mUserCode = processorIdUserCode;
            InitializeComponent();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            // Name and version come from the same assembly attributes the main form reads.
            Assembly asm = Assembly.GetExecutingAssembly();
            object[] title = asm.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            object[] version = asm.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

            // Fixed texts stand in when the title or file version attribute is absent, and the
            // window caption is built from the name label's final text.
            lblName.Text = title.Length == 0 ? "RendaNex Optimizer" : ((AssemblyTitleAttribute)title[0]).Title;
            lblVersion.Text = "Version " + (version.Length == 0 ? "?.?.?.?" : ((AssemblyFileVersionAttribute)version[0]).Version);
            lblUserCode.Text = "User Code: " + mUserCode;
            this.Text = "About " + lblName.Text;
        }
    }
}
