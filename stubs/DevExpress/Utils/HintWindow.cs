// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>A borderless window that shows a hint below and right of a screen point, without taking the focus.</summary>
    internal sealed class HintWindow : Form
    {
        private readonly Label _label = new Label { AutoSize = true, Location = new Point(4, 3), BackColor = SystemColors.Info, ForeColor = SystemColors.InfoText };

        public HintWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = SystemColors.Info;
            Controls.Add(_label);
        }

        protected override bool ShowWithoutActivation => true;

        public void ShowAt(string text, Point screenPoint)
        {
            Text = _label.Text = text;
            Size = new Size(_label.PreferredWidth + 8, _label.PreferredHeight + 6);
            Location = new Point(screenPoint.X + 12, screenPoint.Y + 18);
            Show();
        }
    }
}
