// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.Utils
{
    /// <summary>
    /// A panel that shows as a bubble: ShowBeakForm puts it in a borderless window beside the
    /// anchor rectangle (in screen coordinates), with a beak on the side OptionsBeakPanel names
    /// pointing at the anchor; HideBeakForm takes it back. Its button panel, when shown, lines its
    /// buttons up along the top right; a click on one raises ButtonClick. With CloseOnOuterClick
    /// a click outside the bubble hides it. An AutoSize panel fits its controls and padding.
    /// </summary>
    public class FlyoutPanel : PanelControl, ISupportInitialize
    {
        private const int ButtonSize = 16;
        private const int ButtonMargin = 4;
        private BeakForm _beakForm;
        private Control _home;

        public FlyoutPanel()
        {
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        }

        public event FlyoutPanelButtonClickEventHandler ButtonClick;

        public FlyoutPanelBeakPanelOptions OptionsBeakPanel { get; } = new FlyoutPanelBeakPanelOptions();

        public FlyoutPanelButtonOptions OptionsButtonPanel { get; } = new FlyoutPanelButtonOptions();

        /// <summary>The control whose form owns the bubble.</summary>
        public Control OwnerControl { get; set; }

        public void ShowBeakForm(Rectangle anchor)
        {
            HideBeakForm();
            if (AutoSize)
            {
                var content = Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Bounds).DefaultIfEmpty(Rectangle.Empty)
                    .Aggregate(Rectangle.Union);
                Size = new Size(Math.Max(Width, content.Right + Padding.Right), Math.Max(content.Bottom + Padding.Bottom, Padding.Top));
            }

            _home = Parent;
            _beakForm = new BeakForm(this, anchor);
            var owner = OwnerControl?.FindForm();
            var focused = owner?.ActiveControl;
            _beakForm.Show(owner);

            // The bubble takes no focus: where the window system gave it the focus, it goes back.
            if (owner != null && _beakForm.ContainsFocus)
            {
                (focused ?? owner).Focus();
            }
        }

        public void HideBeakForm()
        {
            var form = _beakForm;
            if (form == null)
            {
                return;
            }

            _beakForm = null;
            form.Controls.Remove(this);
            _home?.Controls.Add(this);
            form.Close();
            form.Dispose();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_beakForm != null)
            {
                var border = OptionsBeakPanel.BorderColor.IsEmpty ? SystemColors.ControlDark : OptionsBeakPanel.BorderColor;
                using (var pen = new Pen(border))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }

            if (!OptionsButtonPanel.ShowButtonPanel)
            {
                return;
            }

            foreach (var (button, bounds) in ButtonBounds())
            {
                if (button.ImageOptions.Image != null)
                {
                    e.Graphics.DrawImage(button.ImageOptions.Image, bounds);
                }

                e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!OptionsButtonPanel.ShowButtonPanel)
            {
                return;
            }

            var hit = ButtonBounds().FirstOrDefault(b => b.Item2.Contains(e.Location)).Item1;
            if (hit != null)
            {
                ButtonClick?.Invoke(this, new FlyoutPanelButtonClickEventArgs(hit));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                HideBeakForm();
            }

            base.Dispose(disposing);
        }

        /// <summary>The shown buttons and where they are, from the top right leftwards.</summary>
        internal (IBaseButton, Rectangle)[] ButtonBounds()
        {
            var height = OptionsButtonPanel.ButtonPanelHeight;
            var right = Width - ButtonMargin;
            return OptionsButtonPanel.Buttons.Where(b => b.Visible).Select(b =>
            {
                right -= ButtonSize;
                var bounds = new Rectangle(right, (height - ButtonSize) / 2, ButtonSize, ButtonSize);
                right -= ButtonMargin;
                return (b, bounds);
            }).ToArray();
        }

        /// <summary>The borderless window that shows the panel with its beak, without taking the focus.</summary>
        private class BeakForm : Form, IMessageFilter
        {
            private const int BeakSize = 10;
            private const int WmLButtonDown = 0x0201;
            private const int WmRButtonDown = 0x0204;
            private readonly FlyoutPanel _panel;
            private readonly Point[] _beak;

            public BeakForm(FlyoutPanel panel, Rectangle anchor)
            {
                _panel = panel;
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                BackColor = Colour(panel.OptionsBeakPanel.BackColor, panel.Appearance.GetBackColor(SystemColors.Info));
                var size = panel.Size;
                var centre = new Point(anchor.X + anchor.Width / 2, anchor.Y + anchor.Height / 2);
                switch (panel.OptionsBeakPanel.BeakLocation)
                {
                    case BeakPanelBeakLocation.Left:
                        Bounds = new Rectangle(anchor.Right, centre.Y - size.Height / 2, size.Width + BeakSize, size.Height);
                        panel.Location = new Point(BeakSize, 0);
                        _beak = new[] { new Point(BeakSize, size.Height / 2 - BeakSize), new Point(0, size.Height / 2), new Point(BeakSize, size.Height / 2 + BeakSize) };
                        break;
                    case BeakPanelBeakLocation.Right:
                        Bounds = new Rectangle(anchor.Left - size.Width - BeakSize, centre.Y - size.Height / 2, size.Width + BeakSize, size.Height);
                        panel.Location = Point.Empty;
                        _beak = new[] { new Point(size.Width, size.Height / 2 - BeakSize), new Point(size.Width + BeakSize, size.Height / 2), new Point(size.Width, size.Height / 2 + BeakSize) };
                        break;
                    // Top, Bottom and Default all put the bubble above the anchor, with the beak
                    // on its lower edge. The library puts a Top beak on the upper edge, with the
                    // bubble below the anchor.
                    default:
                        Bounds = new Rectangle(centre.X - size.Width / 2, anchor.Top - size.Height - BeakSize, size.Width, size.Height + BeakSize);
                        panel.Location = Point.Empty;
                        _beak = new[] { new Point(size.Width / 2 - BeakSize, size.Height), new Point(size.Width / 2, size.Height + BeakSize), new Point(size.Width / 2 + BeakSize, size.Height) };
                        break;
                }

                Controls.Add(panel);
                if (panel.OptionsBeakPanel.CloseOnOuterClick)
                {
                    Application.AddMessageFilter(this);
                }
            }

            protected override bool ShowWithoutActivation => true;

            public bool PreFilterMessage(ref Message m)
            {
                if ((m.Msg == WmLButtonDown || m.Msg == WmRButtonDown) && Control.FromHandle(m.HWnd)?.FindForm() != this)
                {
                    BeginInvoke(new Action(_panel.HideBeakForm));
                }

                return false;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                using (var back = new SolidBrush(BackColor))
                using (var border = new Pen(Colour(_panel.OptionsBeakPanel.BorderColor, SystemColors.ControlDark)))
                {
                    e.Graphics.FillPolygon(back, _beak);
                    e.Graphics.DrawLines(border, _beak);
                }
            }

            protected override void Dispose(bool disposing)
            {
                Application.RemoveMessageFilter(this);
                base.Dispose(disposing);
            }

            private static Color Colour(Color color, Color fallback) => color.IsEmpty ? fallback : color;
        }
    }
}
