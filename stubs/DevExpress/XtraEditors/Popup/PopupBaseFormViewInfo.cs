// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The calculated layout of a popup form: the rectangle its content goes in.</summary>
    public class PopupBaseFormViewInfo
    {
        public PopupBaseFormViewInfo(PopupBaseForm form)
        {
            Form = form;
        }

        public PopupBaseForm Form { get; }

        public Rectangle Bounds { get; private set; }

        public Rectangle ContentRect => fContentRect;

        protected Rectangle fContentRect;

        /// <summary>Works out the layout for the form's bounds.</summary>
        public virtual void CalcViewInfo(Rectangle bounds)
        {
            Bounds = bounds;
            CalcContentRect(bounds);
        }

        /// <summary>Sets fContentRect: by default the bounds inside the one-pixel border.</summary>
        protected virtual void CalcContentRect(Rectangle bounds)
        {
            fContentRect = Rectangle.Inflate(bounds, -1, -1);
        }
    }
}
