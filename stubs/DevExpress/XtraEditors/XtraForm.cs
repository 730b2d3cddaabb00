// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A form with look-and-feel settings. When its handle is made, and after each look-and-feel
    /// change, it asks GetAllowSkin whether to take the skin's colours; the plain skin's form
    /// colours are the system control colours.
    /// </summary>
    public class XtraForm : Form, ISupportLookAndFeel
    {
        public XtraForm()
        {
            LookAndFeel = new UserLookAndFeel();
            LookAndFeel.StyleChanged += (s, e) => ApplySkin();
        }

        private const int CaptionHeight = 30;
        private DevExpress.Skins.XtraForm.FormPainter _borderPainter;
        private bool _borderPainterMade;

        public UserLookAndFeel LookAndFeel { get; }

        /// <summary>
        /// Inside the caption bar the form draws itself, when it has a border painter and takes
        /// the skin.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                var rect = base.DisplayRectangle;
                if (BorderPainter != null && GetAllowSkin())
                {
                    rect = Rectangle.FromLTRB(rect.Left + 1, rect.Top + CaptionHeight, rect.Right - 1, rect.Bottom - 1);
                }

                return rect;
            }
        }

        private DevExpress.Skins.XtraForm.FormPainter BorderPainter
        {
            get
            {
                if (!_borderPainterMade)
                {
                    _borderPainterMade = true;
                    _borderPainter = CreateFormBorderPainter();
                }

                return _borderPainter;
            }
        }

        /// <summary>
        /// The painter of the frame the form draws itself while it takes the skin; none by
        /// default, so the window system draws the frame.
        /// </summary>
        protected virtual DevExpress.Skins.XtraForm.FormPainter CreateFormBorderPainter()
        {
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BorderPainter != null && GetAllowSkin())
            {
                using (var cache = new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics))
                {
                    BorderPainter.Draw(cache, new Rectangle(0, 0, ClientSize.Width, CaptionHeight));
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate(new Rectangle(0, 0, ClientSize.Width, CaptionHeight));
        }

        /// <summary>The effect around the form's border (plain forms draw none).</summary>
        public FormBorderEffect FormBorderEffect { get; set; }

        bool ISupportLookAndFeel.IgnoreChildren => false;

        /// <summary>Whether the form is drawn with the skin of its look-and-feel.</summary>
        protected virtual bool GetAllowSkin()
        {
            return LookAndFeel.ActiveSkinInUse;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ApplySkin();
        }

        private void ApplySkin()
        {
            if (IsHandleCreated && GetAllowSkin())
            {
                BackColor = SystemColors.Control;
                ForeColor = SystemColors.ControlText;
            }

            Invalidate(true);
        }
    }
}
