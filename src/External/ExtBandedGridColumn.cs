using DevExpress.XtraGrid.Views.BandedGrid;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>A column of an ExtBandedGridView.</summary>
    public class ExtBandedGridColumn : BandedGridColumn
    {
    }
}
