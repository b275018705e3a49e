using System.Windows.Forms;
using MiscLib;

namespace SelectCommPort
{
    public partial class frmSelectCommPort : Form
    {
        public delegate void Delegate_UpdatePortName(string PortName);
        Delegate_UpdatePortName callbackUpdatePortName;

        /// <summary>
        /// Constructor to create the dialog
        /// </summary>
        /// <param name="portName">The port shown selected</param>
        /// <param name="callbackUpdatePortName">Receives the chosen port on OK</param>
        public frmSelectCommPort(string portName, Delegate_UpdatePortName callbackUpdatePortName)
        {
            InitializeComponent();
            this.callbackUpdatePortName = callbackUpdatePortName;

            // The port list is filled once, while the dialog is being constructed.
            MiscForm.FillComboWithPortNames(cboCommPorts.Items);
            MiscForm.ShowSelectedPort(cboCommPorts, portName);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            callbackUpdatePortName(Misc.Word(cboCommPorts.Text));
        }
    }
}
