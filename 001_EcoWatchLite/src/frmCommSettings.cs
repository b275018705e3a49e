using System.Windows.Forms;
using MiscLib;
using System.Windows.Forms.Samples;

namespace EcoWatch_Lite
{
    public partial class frmCommSettings : Form
    {
        /// <summary>
        /// Constructor to create the dialog
        /// </summary>
        /// <param name="commSettings">Communication settings to configure</param>
        public frmCommSettings(CommSettings commSettings)
        {
            InitializeComponent();

            // The port list is filled once, while the dialog is being constructed.
            MiscForm.FillComboWithPortNames(cboCommPorts.Items);
        }
    }
}
