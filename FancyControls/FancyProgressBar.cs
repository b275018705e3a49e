/*
 * A self-painted progress bar that also records progress over time and estimates the time left.
 * Between Start and Stop, every Value assignment feeds ProgressSoFar, which keeps the time-left
 * text current, and then appends a timestamped point to ProgressPoints; progressPointsIndex counts
 * the valid points. The Paint handler, hooked up in InitializeComponent, draws either a two-part
 * gradient bar with centered text (Normal) or a scatter of the recorded points (History).
 * TextToShow picks the caption according to TextMode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FancyControls
{
    public class FancyProgressBar : UserControl
    {
        public struct ProgressPoint
        {
            public float Fraction;
            public DateTime TimeStamp;
        }

        public enum ProgressBarViewMode
        {
            Normal = 0,
            History = 1
        }

        public enum ProgressBarTextMode
        {
            Percent = 0,
            Timeleft = 1,
            None = 2
        }

        public struct Progress
        {
            public DateTime ProgressPegTime;
            public float ProgressPegPercent;
            public DateTime FloatingPegTime;
            public float FloatingPegPercent;
            public DateTime StartTime;
            public DateTime LastPercentUpdate;
            public DateTime LastProgressUpdate;
            public int lastsecs;
            public bool enabled;
        }

        /// <summary>
        /// Grows in steps of 128 and is not cleared by Start; only the first progressPointsIndex
        /// entries are current.
        /// </summary>
        public FancyProgressBar.ProgressPoint[] ProgressPoints;

        public int progressPointsIndex;

        private FancyProgressBar.Progress progress;
        private string textProgressTimeLeft = "";
        private string text = "Text";
        private float percentProgress = 0.25f;

        private FancyProgressBar.ProgressBarViewMode viewMode;
        private FancyProgressBar.ProgressBarTextMode textMode;

        private bool inhibitInvalidateOnValueChange = false;
        private bool running = false;

        private System.ComponentModel.IContainer components;

        public FancyProgressBar()
        {
            InitializeComponent();
            ProgressPoints = new FancyProgressBar.ProgressPoint[0];
            viewMode = ProgressBarViewMode.Normal;
        }

        public override string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
                this.Invalidate();
            }
        }

        [Description("Range 0.0 to 1.0")]
        public float Value {
            get { return this.percentProgress; }

            set {
                this.percentProgress = value;

                // While stopped, Value only stores the number and repaints; no estimate or history
                // point is produced.
                if (this.running)
                {
                    // Called before the point is appended, so the first Value after Start sees an
                    // index of 0 and ProgressSoFar resets its pegs.
                    this.ProgressSoFar(value);

                    // The array is full when the index reaches its length: with 0 slots and index
                    // 0 it grows to 128, and at index 128 it grows to 256.
                    if (ProgressPoints.Length < (progressPointsIndex+1))
                    {
                        Array.Resize<FancyControls.FancyProgressBar.ProgressPoint>(ref ProgressPoints, ProgressPoints.Length + 128);
                    }

                    ProgressPoints[progressPointsIndex].Fraction = value;
                    ProgressPoints[progressPointsIndex].TimeStamp = DateTime.Now;
                    progressPointsIndex += 1;
                }

                if( !this.inhibitInvalidateOnValueChange)
                {
                    this.Invalidate();
                }
            }
        }

        public ProgressBarViewMode ViewMode
        {
            get
            {
                return this.viewMode;
            }
            set
            {
                this.viewMode = value;
                this.Invalidate();
            }
        }

        public ProgressBarTextMode TextMode
        {
            get
            {
                return this.textMode;
            }
            set
            {
                this.textMode = value;
                this.Invalidate();
            }
        }

        private String TextToShow()
        {
            switch (textMode) {
                case ProgressBarTextMode.None:
                    return this.Text;
                case ProgressBarTextMode.Percent:
                    // Rounded to whole percent: a Value of 0.25 shows as 25%.
                    return String.Format("{0:f0}%", Value * 100);
                case ProgressBarTextMode.Timeleft:
                    // Until ProgressSoFar has produced an estimate, the time-left mode falls back
                    // to the percentage.
                    if (textProgressTimeLeft == "")
                    {
                        return String.Format("{0:f0}%", Value * 100);
                    }
                    return textProgressTimeLeft;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Estimates the time left from the progress made since a peg, a past time and fraction
        /// pair that is moved forward so the estimate follows recent speed. A floating peg is set
        /// once the main peg is over 2 s old. It is promoted to main peg when the main peg is over
        /// 4 s old and the floating one is over 2 s old.
        /// </summary>
        public void ProgressSoFar( float PercentComplete)
        {
            if (!this.running)
            {
                return;
            }

            DateTime Now = System.DateTime.Now;
            this.percentProgress = PercentComplete;
            // Index 0 means no point has been recorded since Start, so all pegs restart at the
            // current moment and the old estimate is cleared.
            if (progressPointsIndex == 0)
            {
                this.textProgressTimeLeft = "";
                progress.ProgressPegTime = Now;
                progress.ProgressPegPercent = PercentComplete;
                progress.FloatingPegTime = Now;
                progress.FloatingPegPercent = PercentComplete;
                progress.StartTime = Now;
                progress.LastProgressUpdate = Now;
            }
            TimeSpan interval = Now - progress.ProgressPegTime;
            // A FloatingPegTime equal to StartTime marks that no floating peg is set.
            if ((progress.FloatingPegTime == progress.StartTime) && (interval > new TimeSpan(0, 0, 2)))
            {
                progress.FloatingPegTime = Now;
                progress.FloatingPegPercent = PercentComplete;
            }

            // With calls every 0.5 s from Start, the floating peg is set at 2.5 s and promoted at
            // 5 s, then set again at 5.5 s and promoted at 8 s, so speed is measured over a window
            // of about 2.5 to 5 s.
            if ((interval > new TimeSpan(0, 0, 4)) && ((Now - progress.FloatingPegTime) > new TimeSpan(0, 0, 2)))
            {
                progress.ProgressPegTime = progress.FloatingPegTime;
                progress.ProgressPegPercent = progress.FloatingPegPercent;
                progress.FloatingPegTime = progress.StartTime;
                interval = Now - progress.ProgressPegTime;
            }
            // A baseline under 2 s is too short to estimate from; the previous text is kept, and
            // that text is empty right after a reset.
            if (interval < new TimeSpan(0, 0, 2))
            {
                return;
            }
            double secPassed = interval.TotalSeconds;
            // This is the progress gained since the peg, as a fraction, not a rate per second.
            float pctSpeed = PercentComplete - progress.ProgressPegPercent;
            if (pctSpeed > 0.0f)
            {
                // Seconds spent per unit of fraction, times the fraction remaining, rounded: going
                // from 0.20 to 0.30 in 5 s gives 0.5 + 5 / 0.1 * 0.7, so about 35 s, shown as
                // 00:00:35.
                int secsLeft = (int)(0.5 + secPassed / pctSpeed * (1 - PercentComplete));
                TimeSpan ti = new TimeSpan(0, 0, secsLeft);
                // Compares only the seconds field of the clock, so the text changes only when that
                // field differs from the one at the last update.
                if (progress.LastProgressUpdate.Second != Now.Second)
                {
                    textProgressTimeLeft = ti.ToString();
                    progress.lastsecs = secsLeft;
                    progress.LastProgressUpdate = Now;
                }
            }
        }

        /// <summary>
        /// Does not clear ProgressPoints or the text; zeroing the index makes the next Value
        /// restart both the history and the pegs.
        /// </summary>
        public void Start()
        {
            this.running = true;
            this.progressPointsIndex = 0;
        }

        public void Stop()
        {
            // Recorded points stay in place, so History mode still plots them after stopping.
            this.running = false;
        }

        private void FancyProgressBar_Paint(object sender, PaintEventArgs e)
        {
            int x0 = 0;
            int y0 = 0;
            int width = Width;
            int height = Height;

            // border drawing, common to the two presentation modes
            Pen border = System.Drawing.Pens.Black;
            Graphics g = e.Graphics;

            switch (this.viewMode)
            {
                case ProgressBarViewMode.Normal:        // normal progress bar presentation
                    int w = (int)MeasureStringWidthWithoutBias(g, TextToShow(), this.Font);   // string width
                    // The height of two lines minus that of one gives a single line's advance
                    // without the measurement padding.
                    SizeF stringDims = g.MeasureString("A\r\nA", this.Font);
                    int h = (int)(stringDims.Height - g.MeasureString("A", this.Font).Height);   // string height

                    // Clamps only above 1; values over 1 draw a full bar.
                    float percentProgress_clamped = Math.Min(percentProgress, 1);

                    if (width > 2)
                    {
                        // The inner width is split by the clamped value: at the default 343 px and
                        // 0.25, the lit part is (int)(341 * 0.25) = 85 px and the dark part is 256
                        // px.
                        int progressLength = (int)((width - 2) * percentProgress_clamped);
                        int emptyLength = (width - 2) - progressLength;

                        g.DrawRectangle(border, x0, y0, width - 1, height - 1);
                        int progress_maxheight = height - 2;

                        // Each part is drawn only when its length is positive, so a value of 0 or
                        // 1 leaves one gradient out.
                        if (progressLength > 0)
                        {
                            DrawFilledRectangleMetalGradient(g, x0 + 1, y0 + 1, progressLength, progress_maxheight,
                                Color.Lime, Color.Green,
                                0.54f);
                        }

                        if (emptyLength > 0)
                        {
                            DrawFilledRectangleMetalGradient(g, x0 + 1 + progressLength, y0 + 1, emptyLength, progress_maxheight,
                                Color.Gray, Color.Black,
                                0.54f);
                        }

                        // this if test is just to avoid a runtime exception if the string is too unreasonably long
                        if (w < width)
                        {
                            // text
                            g.DrawString(this.TextToShow(), this.Font, Brushes.White, new Point(x0 + (width - w) / 2, (int)(y0 + (height - h - 0.9f) / 2)));
                        }

                    }
                    break;
                case ProgressBarViewMode.History:                     // history presentation
                    // History mode draws its caption at the top-left corner over a pink field,
                    // then one black pixel for each recorded point.
                    g.FillRectangle(Brushes.DeepPink, x0, y0, width, height);
                    g.DrawRectangle(border, x0, y0, width - 1, height - 1);
                    g.DrawString(this.TextToShow(), this.Font, Brushes.White, new Point(0, 0));
                    if (progressPointsIndex > 0)
                    {
                        TimeSpan t = ProgressPoints[progressPointsIndex - 1].TimeStamp - ProgressPoints[0].TimeStamp;
                        double secs = t.TotalSeconds;
                        double fractionProgress = ProgressPoints[progressPointsIndex - 1].Fraction;
                        // Both spans must be positive because they divide the coordinates below.
                        if ((secs > 0) && (fractionProgress > 0))
                        {
                            for (int pi = 0; pi < progressPointsIndex; pi++)
                            {
                                t = ProgressPoints[pi].TimeStamp - ProgressPoints[0].TimeStamp;
                                double ps = t.TotalSeconds;
                                double lp = ProgressPoints[pi].Fraction;
                                // x scales the fraction against the last point's fraction, and y
                                // puts time upward from the bottom. In a 343 by 32 control, with
                                // the last point at 10 s and 0.5, a point at 5 s and 0.25 lands at
                                // (171, 15).
                                g.FillRectangle(Brushes.Black, (int)(width * (lp / fractionProgress)), (int)(height - 1 - (height - 1) * ps / secs), 1, 1);
                            }
                        }
                    }
                    break;
            }
        }

        private void DrawFilledRectangleGradient(Graphics g, int x, int y, int w, int h, Color color1, Color color2 )
        {
            // The brush rectangle starts one pixel above the filled area and is one pixel taller,
            // so the filled rows lie inside the gradient's span.
            Rectangle rect = new Rectangle(x, y-1, w, h+1);
            LinearGradientBrush lgb = new LinearGradientBrush(rect, color1, color2, LinearGradientMode.Vertical);
            g.FillRectangle(lgb, x, y, w, h);
            lgb.Dispose();
        }

        /// <summary>
        /// Splits the height into two vertical gradients that meet at mixed colors. For Lime and
        /// Green with f 0.54, the top runs from Lime to green 197 and the bottom from green 186 to
        /// Green.
        /// </summary>
        private void DrawFilledRectangleMetalGradient(Graphics g, int x, int y, int w, int h, Color color1, Color color2, float f )
        {
            int halfheight = h / 2;
            Color color1mix = ColorMix(color1, color2, f);
            Color color2mix = ColorMix(color2, color1, f);
            DrawFilledRectangleGradient(g, x, y, w, halfheight, color1, color1mix);
            DrawFilledRectangleGradient(g, x, y + halfheight, w, h - halfheight, color2mix, color2);
        }

        /// <summary>
        /// Weights color1 by f1 and color2 by 1 - f1 in each channel, and the added 0.5 rounds to
        /// nearest; an f1 of 1 returns color1.
        /// </summary>
        private Color ColorMix(Color color1, Color color2, float f1)
        {
            float f2 = 1 - f1;
            return Color.FromArgb((int)(f1 * color1.A + f2 * color2.A + .5f),
                                    (int)(f1 * color1.R + f2 * color2.R + .5f),
                                    (int)(f1 * color1.G + f2 * color2.G + .5f),
                                    (int)(f1 * color1.B + f2 * color2.B + .5f));
        }


        private float MeasureStringWidthWithoutBias(Graphics g, string text, Font font)
        {
            SizeF s1 = g.MeasureString( text + ".", font);
            SizeF s2 = g.MeasureString(".", font);
            return s1.Width - s2.Width;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks up the Paint handler; the control draws its bar only through this subscription.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FancyProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FancyProgressBar";
            this.Size = new System.Drawing.Size(343, 32);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FancyProgressBar_Paint);
            this.ResumeLayout(false);
        }
    }
}
