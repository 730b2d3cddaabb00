// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// The labels of an axis. TextPattern holds placeholders such as "{V:C0}": each one is replaced
    /// by the label's value in the format after the colon. Angle turns the labels counter-clockwise,
    /// in degrees. The labels are drawn in Font, and not at all unless Visible.
    /// </summary>
    public class AxisLabel
    {
        private static readonly Regex Placeholder = new Regex(@"\{\w+(?::([^}]*))?\}");

        public string TextPattern { get; set; } = "{V}";

        public int Angle { get; set; }

        public bool Visible { get; set; } = true;

        public Font Font { get; set; } = new Font("Tahoma", 8.25f);

        internal string Format(double value)
        {
            return Placeholder.Replace(TextPattern ?? "{V}", match => match.Groups[1].Success
                ? value.ToString(match.Groups[1].Value, CultureInfo.CurrentCulture)
                : value.ToString(CultureInfo.CurrentCulture));
        }
    }
}
