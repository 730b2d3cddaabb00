// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// A borderless window that shows a hint below and right of a screen point, within the screen's
    /// working area, without taking the focus. It is disabled: Mono focuses a form it shows when the
    /// form has no control to focus, whatever ShowWithoutActivation says, and a disabled form can't take it.
    /// </summary>
    internal sealed class HintWindow : Form
    {
        public HintWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = SystemColors.Info;
            Enabled = false;
        }

        protected override bool ShowWithoutActivation => true;

        public void ShowAt(string text, Point screenPoint)
        {
            Text = text;
            Size = TextRenderer.MeasureText(text, Font) + new Size(8, 6);
            var area = Screen.GetWorkingArea(screenPoint);
            Location = new Point(Math.Max(area.Left, Math.Min(screenPoint.X + 12, area.Right - Width)), Math.Max(area.Top, Math.Min(screenPoint.Y + 18, area.Bottom - Height)));
            Show();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(4, 3), SystemColors.InfoText);
        }
    }
}
