/*
 * Contract exposing a grid's focused row object and focused column.
 */
using DevExpress.XtraGrid.Columns;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public interface IExtGridControl
    {
        object GetFocusedRow();
        GridColumn GetFocusedColumn();
    }
}
