// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    /// <summary>The layout of a view: where each of its parts is, worked out again when the view changes.</summary>
    public abstract class BaseViewInfo
    {
        protected BaseViewInfo(BaseView view)
        {
            View = view;
        }

        public BaseView View { get; }

        /// <summary>The area the view takes in its grid control.</summary>
        public Rectangle Bounds { get; protected set; }

        internal bool IsDirty { get; private set; } = true;

        internal void SetDirty() => IsDirty = true;

        internal void SetCalculated() => IsDirty = false;
    }
}
