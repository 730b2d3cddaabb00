// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>A user control with look-and-feel settings.</summary>
    public class XtraUserControl : UserControl, ISupportLookAndFeel
    {
        public XtraUserControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            LookAndFeel.StyleChanged += (s, e) => Invalidate(true);
        }

        public UserLookAndFeel LookAndFeel { get; }

        bool ISupportLookAndFeel.IgnoreChildren => false;
    }
}
