/*
 * Draws a rounded, glossy button on a UserControl and restyles it from the mouse events. The
 * constructor derives a lighter hover color and a darker pressed color from CornflowerBlue with
 * FancyUtils.ColorShift, and creates one border Pen. The enter, down, up and leave overrides then
 * set BackColor and recolor that shared pen. OnPaint clips the control to a rounded region, adds a
 * translucent highlight, draws the border and centers BtnText, and the pen lives until Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace FancyControls
{
    public class FancyButton : UserControl
    {
        #region Properties

        [Description("The text associated with the control"), Category("Appearance")]
        public string BtnText
        {
            get { return this.text; }
            set { this.text = value; this.Invalidate(); }
        }

        #endregion

        #region Private Data

        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn(int leftRect, int topRect, int rightRect,
        int bottomRect, int wEllipse, int hEllipse);

        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        private System.Drawing.Color backgroundNormal;
        private System.Drawing.Color backgroundHover;
        private System.Drawing.Color backgroundDown;
        private System.Drawing.Color borderNormal;
        private System.Drawing.Color borderHover;
        private System.Drawing.Pen p;

        private string text;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructors

        public FancyButton()
            : base()
        {
            this.InitializeComponent();
            this.backgroundNormal = Color.CornflowerBlue;
            // Each channel moves by 30 and is clamped: CornflowerBlue (100,149,237) becomes
            // (130,179,255) for hover and (70,119,207) for pressed.
            this.backgroundHover = FancyUtils.ColorShift(this.backgroundNormal, 30);
            this.backgroundDown = FancyUtils.ColorShift(this.backgroundNormal, -30);
            // The border colors are swapped relative to the fills: at rest the border takes the
            // lighter hover shade, and on hover it takes the base color.
            this.borderNormal = this.backgroundHover;
            this.borderHover = this.backgroundNormal;
            this.p = new Pen(this.borderNormal);
            this.BtnText = "Text";
            // Must come after the Pen is created because NormalStyle writes p.Color; it also
            // replaces the designer's SteelBlue BackColor.
            this.NormalStyle();
        }

        #endregion

        #region Private Methods 

        protected void onMouseEnter()
        {
            this.p.Color = this.borderHover;
            this.BackColor = this.backgroundHover;
            this.Invalidate();
        }

        /// <summary>
        /// Only the fill changes when pressed; the border keeps the hover color set on entry.
        /// </summary>
        protected void onMouseDown()
        {
            this.BackColor = this.backgroundDown;
            this.Invalidate();
        }

        protected void NormalStyle()
        {
            this.p.Color = this.borderNormal;
            this.BackColor = this.backgroundNormal;
            this.Invalidate();
        }

        #endregion

        #region Protected Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // set our class region to a round rectangle; the region handle and the old region are
            // released
            IntPtr hrgn = CreateRoundRectRgn(0, 0, this.Width + 1, this.Height + 1, 3, 3);
            Region oldRegion = Region;
            Region = Region.FromHrgn(hrgn);
            DeleteObject(hrgn);
            if (oldRegion != null) oldRegion.Dispose();
            // White fades from alpha 150 at the top to alpha 50 and is filled only into the upper
            // half, inset by 2 px: at the default 99 by 20 size that is a 93 by 7 strip at (2,2).
            LinearGradientBrush br1 = new LinearGradientBrush(new Rectangle(0, 0, Width, Height),
                Color.FromArgb(150, Color.White),
                Color.FromArgb(50, Color.White),
                LinearGradientMode.Vertical);
            g.FillRectangle(br1, 2, 2, Width - 6, Height / 2 - 3);
            br1.Dispose();
            g.DrawRectangle(p, 0, 0, Width - 3, Height - 3);
            int w = (int)MeasureStringWidthWithoutBias(g, this.BtnText, this.Font);
            int h = (int)g.MeasureString("A", this.Font).Height;
            // The text is centered horizontally and then moved 2 px left; for a 99 px wide button
            // and 25 px of text, x = (99 - 25) / 2 - 2 = 35. Disabled buttons draw gray text.
            g.DrawString(BtnText, this.Font, this.Enabled ? Brushes.Black : Brushes.Gray, new Point((Width - w) / 2 - 2, (Height - h) / 2));
        }

        /// <summary>
        /// The padding MeasureString adds to every string appears in both measurements and cancels
        /// in the difference, and the trailing dot keeps any trailing spaces of text in the
        /// measured width.
        /// </summary>
        private float MeasureStringWidthWithoutBias(Graphics g, string text, Font font)
        {
            SizeF s1 = g.MeasureString(text + ".", font);
            SizeF s2 = g.MeasureString(".", font);
            return s1.Width - s2.Width;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Repaint on resize so OnPaint rebuilds the rounded region for the new size.
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.onMouseEnter();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.NormalStyle();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.onMouseDown();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing the button returns to the hover look rather than the resting one.
            this.onMouseEnter();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing) p.Dispose();
            base.Dispose(disposing);
        }

        #endregion 

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FancyButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FancyButton";
            this.Size = new System.Drawing.Size(99, 20);
            this.ResumeLayout(false);
        }
    }
}
