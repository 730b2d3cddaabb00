// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The layout of the calculator popup: the display at the top and the buttons in the content
    /// rectangle under it, CalcBtnIndent apart, with MemBtnIndent between the top row of commands
    /// and the number pad.
    /// </summary>
    public class PopupCalcEditFormViewInfo : PopupBaseFormViewInfo
    {
        public PopupCalcEditFormViewInfo(PopupCalcEditForm form)
            : base(form)
        {
        }

        public new PopupCalcEditForm Form => (PopupCalcEditForm)base.Form;

        public Rectangle DisplayRect { get; private set; }

        public virtual int CalcBtnIndent => 3;

        public virtual int MemBtnIndent => 6;

        public override void CalcViewInfo(Rectangle bounds)
        {
            var inner = Rectangle.Inflate(bounds, -CalcBtnIndent - 1, -CalcBtnIndent - 1);
            DisplayRect = new Rectangle(inner.X, inner.Y, inner.Width, PopupCalcEditForm.DisplayHeight);
            base.CalcViewInfo(Rectangle.FromLTRB(bounds.Left, DisplayRect.Bottom, bounds.Right, bounds.Bottom));
        }

        /// <summary>The buttons go inside the indent under the display.</summary>
        protected override void CalcContentRect(Rectangle bounds)
        {
            fContentRect = Rectangle.FromLTRB(bounds.Left + CalcBtnIndent + 1, bounds.Top + CalcBtnIndent, bounds.Right - CalcBtnIndent - 1,
                bounds.Bottom - CalcBtnIndent - 1);
        }
    }
}
