/*
 * Adds one signed shift to every RGB channel, clamping each to 0–255 and setting alpha to 255; 240
 * + 30 stays at 255.
 */
using System;
using System.Drawing;

namespace FancyControls
{
    public class FancyUtils
    {
        public static Color ColorShift(Color c, int shift)
        {
            return Color.FromArgb(255, ByteRange(c.R + shift), ByteRange(c.G + shift), ByteRange(c.B + shift));
        }

        private static int ByteRange(int x)
        {
            return Math.Min(255, Math.Max(0, x));
        }
    }
}
