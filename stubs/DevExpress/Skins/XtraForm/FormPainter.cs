// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.Skins.XtraForm
{
    /// <summary>
    /// Draws the frame of a form the suite draws itself: a caption bar along its top with the
    /// form's text in TextBounds (through DrawText), and a border round the form.
    /// </summary>
    public class FormPainter
    {
        private const int TextIndent = 8;

        public FormPainter(Control owner, ISkinProvider provider)
        {
            Owner = owner;
        }

        public string Text => Owner.Text;

        /// <summary>Where the caption's text goes, as last drawn.</summary>
        public Rectangle TextBounds { get; private set; }

        internal Control Owner { get; }

        /// <summary>The look of the caption's text: the form's font, bold, in the caption text colour.</summary>
        public virtual AppearanceObject GetDefaultAppearance()
        {
            return new AppearanceObject { Font = new Font(Owner.Font, FontStyle.Bold), ForeColor = SystemColors.ActiveCaptionText };
        }

        /// <summary>Draws the caption bar in the bounds and the border round the form.</summary>
        internal void Draw(GraphicsCache cache, Rectangle caption)
        {
            cache.FillRectangle(cache.GetSolidBrush(SystemColors.ActiveCaption), caption);
            TextBounds = new Rectangle(caption.X + TextIndent, caption.Y, caption.Width - 2 * TextIndent, caption.Height);
            DrawText(cache);
            var border = Owner.ClientRectangle;
            cache.DrawRectangle(cache.GetPen(SystemColors.ActiveBorder), new Rectangle(border.X, border.Y, border.Width - 1, border.Height - 1));
        }

        protected virtual void DrawText(GraphicsCache cache)
        {
            var appearance = GetDefaultAppearance();
            using (var format = appearance.GetStringFormat())
            {
                cache.DrawString(Text, appearance.Font, appearance.GetForeBrush(cache), TextBounds, format);
            }
        }
    }
}
