/*
 * Moves the text inside a caption's first parentheses to the front and drops every parenthesized
 * part from the rest: "USB Serial Port (COM3)" becomes "COM3 (USB Serial Port)".
 */
using System;
using System.Text.RegularExpressions;

namespace MiscLib
{
    public static class StringExtensions
    {
        public static string ToFriendlyName(this string caption)
        {
            string portName = Regex.Match(caption, @"\(([^)]*)\)").Groups[1].Value;
            string name = Regex.Replace(caption, @" ?\(.*?\)", string.Empty).Trim();
            return string.Format("{0} ({1})", portName, name);
        }
    }
}
