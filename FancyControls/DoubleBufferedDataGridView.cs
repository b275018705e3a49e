/*
 * A DataGridView that turns on DoubleBuffered in both constructors, so the grid renders through an
 * off-screen buffer. The container constructor adds the control to that container before
 * initializing, so the container disposes it along with its other components.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace FancyControls
{
    public class DoubleBufferedDataGridView : DataGridView
    {
        private System.ComponentModel.IContainer components;

        public DoubleBufferedDataGridView()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
        }

        public DoubleBufferedDataGridView(System.ComponentModel.IContainer container)
        {
            container.Add(this);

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
