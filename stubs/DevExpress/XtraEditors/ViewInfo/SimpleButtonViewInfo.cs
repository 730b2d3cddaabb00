// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>
    /// The view info of a button. Each paint asks GetButtonPainter for the painter of the face:
    /// a skin painter under a skin look-and-feel, otherwise the plain Windows one.
    /// </summary>
    public class SimpleButtonViewInfo : BaseStyleControlViewInfo
    {
        public SimpleButtonViewInfo(SimpleButton owner)
            : base(owner)
        {
        }

        public SimpleButton Owner => (SimpleButton)OwnerControlCore;

        internal EditorButtonPainter ButtonPainter { get; private set; }

        public override void CalcViewInfo(System.Drawing.Graphics g)
        {
            base.CalcViewInfo(g);
            ButtonPainter = GetButtonPainter();
        }

        protected virtual EditorButtonPainter GetButtonPainter()
        {
            return EditorButtonPainter.Create(LookAndFeel);
        }
    }
}
