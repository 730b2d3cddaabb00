using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.BandedGrid;
using VALNEVIK.Huxley.UI.Controls.External.ExtBandedGridViewClipboard;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// The banded grid view of this library: like ExtGridView it shows its find panel as an
    /// ExtBandedGridFindControl and copies its selected rows through its clipboard manager.
    /// </summary>
    public class ExtBandedGridView : BandedGridView
    {
        public ExtBandedGridView()
            : this(null)
        {
        }

        public ExtBandedGridView(GridControl grid)
            : base(grid)
        {
            ClipboardManager = new BandedGridClipboardManager(this);
        }

        public BandedGridClipboardManager ClipboardManager { get; private set; }

        [DefaultValue(false)]
        public bool ShowFindPanelClearAsIcon { get; set; }

        /// <summary>Focuses the first row and puts the focus into the grid.</summary>
        public void FocusFirstRow()
        {
            FocusedRowHandle = GetVisibleRowHandle(0);
            MakeRowVisible(FocusedRowHandle);
            GridControl?.Focus();
        }

        protected override FindControl CreateFindPanel(object findPanelProperties)
        {
            return new ExtBandedGridFindControl(this, findPanelProperties, OptionsFind.AlwaysVisible && ShowFindPanelClearAsIcon);
        }
    }
}
