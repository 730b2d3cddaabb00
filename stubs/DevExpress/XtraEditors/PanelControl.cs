// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A container: its background comes from the appearance (or BackColor) and its border,
    /// unless NoBorder, is drawn as its content.
    /// </summary>
    public class PanelControl : BaseStyleControl, ISupportInitialize
    {
        public PanelControl()
        {
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        protected override Size DefaultSize => new Size(200, 100);

        /// <summary>The appearance's back colour, where it is used, is the panel's own.</summary>
        public override Color BackColor
        {
            get => Appearance.GetBackColor(base.BackColor);
            set => base.BackColor = value;
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                var rect = ClientRectangle;
                var border = BorderStyle == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? 0 : 2;
                rect.Inflate(-border, -border);
                return rect;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Appearance.FillBackground(e.Graphics, ClientRectangle, Appearance.GetBackColor(BackColor));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawBorder(e.Graphics, Appearance.GetBorderColor(SystemColors.ControlDark));
            base.OnPaint(e);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
