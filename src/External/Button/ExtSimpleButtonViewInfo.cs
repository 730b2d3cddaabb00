/*
 * Button view info that supplies an ExtSimpleButtonPainter built from the active look and feel and
 * the owning button, so the painter can read the button's class.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace VALNEVIK.Huxley.UI.Controls.External.Button
{
    public class ExtSimpleButtonViewInfo : SimpleButtonViewInfo
    {
        public ExtSimpleButtonViewInfo(SimpleButton owner) : base(owner) {}

        protected override EditorButtonPainter GetButtonPainter()
        {
            return new ExtSimpleButtonPainter(LookAndFeel.ActiveLookAndFeel, Owner);
        }
    }
}
