// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A user control with look-and-feel settings; its appearance's back colour fills it.</summary>
    public class XtraUserControl : UserControl, ISupportLookAndFeel
    {
        public XtraUserControl()
        {
            LookAndFeel = new UserLookAndFeel();
            LookAndFeel.StyleChanged += (s, e) => Invalidate(true);
        }

        public UserLookAndFeel LookAndFeel { get; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Appearance.FillBackground(e.Graphics, ClientRectangle, Appearance.GetBackColor(BackColor));
        }

        bool ISupportLookAndFeel.IgnoreChildren => false;
    }
}
