using System.Windows.Forms;

namespace EcoWatch_Lite
{
    public partial class AboutEcoWatchLite : Form
    {
        /// <summary>
        /// Shows the product name, its version and the release type ("IDE" when not deployed).
        /// </summary>
        public AboutEcoWatchLite(string releaseType)
        {
            InitializeComponent();
            Text = "About " + Application.ProductName;
            lblProductName.Text = Application.ProductName;
            lblVersion.Text = "Version " + Application.ProductVersion;
            lblReleaseType.Text = "Release type: " + releaseType;
        }
    }
}
