/*
 * A Panel that creates an empty component container and then enables DoubleBuffered, so its
 * painting goes through an off-screen buffer; Dispose releases that container before the base
 * panel.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace FancyControls
{
    public class DoubleBufferedPanel : Panel
    {
        private IContainer components;

        public DoubleBufferedPanel()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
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
