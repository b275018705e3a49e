/*
 * A bare UserControl: its setup only creates a component container and selects font-based
 * auto-scaling, and Dispose releases that container before the base control when disposing is
 * true.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace FancyControls
{
    public class FancyListBox : UserControl
    {
        #region Constructors

        public FancyListBox()
            : base()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Private Data

        private System.ComponentModel.IContainer components;
        
        #endregion
        
        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
