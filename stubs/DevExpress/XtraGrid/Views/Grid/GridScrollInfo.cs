// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>The view's scroll bars as last laid out.</summary>
    public class GridScrollInfo
    {
        public bool VScrollVisible { get; internal set; }

        public bool HScrollVisible { get; internal set; }

        /// <summary>The width of the vertical scroll bar.</summary>
        public int VScrollSize { get; internal set; }

        /// <summary>The height of the horizontal scroll bar.</summary>
        public int HScrollSize { get; internal set; }
    }
}
