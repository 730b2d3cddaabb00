// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A panel with its Text as a caption bar along the top, drawn with AppearanceCaption.</summary>
    public class GroupControl : PanelControl
    {
        public GroupControl()
        {
            AppearanceCaption = new AppearanceObject();
            AppearanceCaption.Changed += (s, e) =>
            {
                PerformLayout();
                Invalidate();
            };
        }

        public AppearanceObject AppearanceCaption { get; }

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                var rect = base.DisplayRectangle;
                var caption = CaptionHeight;
                return new Rectangle(rect.X, rect.Y + caption, rect.Width, Math.Max(0, rect.Height - caption));
            }
        }

        private int CaptionHeight => AppearanceCaption.GetFont(Font).Height + 8;

        protected override void OnPaint(PaintEventArgs e)
        {
            // The caption is always a plain bar along the top, sized from the caption font.
            // DevExpress GroupControl paints it with the current skin and can put it on another
            // side through CaptionLocation.
            var bar = new Rectangle(0, 0, Width, CaptionHeight);
            var back = AppearanceCaption.GetBackColor(SystemColors.ControlLight);
            AppearanceCaption.FillBackground(e.Graphics, bar, back);
            var textBounds = new Rectangle(6, 0, Width - 12, bar.Height);
            TextRenderer.DrawText(e.Graphics, Text, AppearanceCaption.GetFont(Font), textBounds,
                AppearanceCaption.GetForeColor(Enabled ? ForeColor : SystemColors.GrayText),
                AppearanceCaption.TextOptions.GetFlags(HorzAlignment.Near, VertAlignment.Center));
            base.OnPaint(e);
        }
    }
}
