/*
 * Builds tab-separated text from the selected rows of an ExtGridView and puts it on the clipboard.
 * CopyGrid calls GetSelectedValues, which emits a header row of captions and then one row per
 * selected row. Each visible, non-excluded cell is formatted through the current
 * ICellOutputFormatterStrategy and appended to a TabSplittedResultBuilder. An empty selection
 * clears the clipboard.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard
{
    public class GridClipboardManager
    {
        #region Data Members

        private readonly ExtGridView _view;
        /// <summary>
        /// Set to DefaultFormatterStrategy by the constructor and guarded against null by the
        /// setter, so FormatCell is called without a check.
        /// </summary>
        private ICellOutputFormatterStrategy _formatterStrategy;

        #endregion

        #region Constructors

        internal GridClipboardManager(ExtGridView view)
        {
            _view = view;

            SetDefaultStrategies();
        }

        #endregion

        #region - Private -

        private void SetDefaultStrategies()
        {
            FormatterStrategy = new DefaultFormatterStrategy();
        }

        #region Public Properties

        public ICellOutputFormatterStrategy FormatterStrategy
        {
            get { return _formatterStrategy; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Supplied formatter value can not be null", innerException: null);
                }

                _formatterStrategy = value;
            }
        }

        #endregion

        #region Build Output

        private object GetSelectedValues(ExtGridColumn[] excludedColumns)
        {
            if (_view.SelectedRowsCount == 0)
            {
                return null;
            }

            // A single CellFormatterValue is reused for every cell; strategies should read it
            // within FormatCell and not hold on to it.
            var value = new CellFormatterValue();
            var builder = new TabSplittedResultBuilder();
            builder.Initialize(value);

            var columnsCount = _view.VisibleColumns.Count;
            // Pass -1 is the header, where captions stand in for display text and field names for
            // cell values; later passes index into GetSelectedRows.
            for (var selRow = -1; selRow < _view.SelectedRowsCount; selRow++)
            {
                var rowHandle = selRow == -1 ? -1 : _view.GetSelectedRows()[selRow];

                for (var index = 0; index < columnsCount; index++)
                {
                    GridColumn column = _view.VisibleColumns[index];

                    if (excludedColumns.Contains(column))
                    {
                        continue;
                    }

                    value.IsColumn = (selRow == -1);
                    builder.AddColumnPrefix();

                    value.ColumnFieldName = column.FieldName;
                    value.DisplayText = rowHandle == -1 ? column.Caption : _view.GetRowCellDisplayText(rowHandle, column);
                    value.CellValue = rowHandle == -1 ? value.ColumnFieldName : _view.GetRowCellValue(rowHandle, column);
                    // RowHandle receives the selection position, -1 for the header, rather than
                    // the grid row handle.
                    value.RowHandle = selRow;
                    value.CellHandle = index;

                    _formatterStrategy.FormatCell(value);

                    builder.AddColumnValue(value.FormattedValue);

                    // Example: visible columns Name and Age with one selected row give the two
                    // captions joined by a tab, a newline, then the two formatted cells joined by
                    // a tab and a newline.
                    if (index != columnsCount - 1)
                    {
                        builder.AddColumnPostfix();
                    }
                }

                builder.AddNewRow();
            }

            builder.EndIteration();

            return builder.Result;
        }

        #endregion
        #endregion

        #region - Public - 

        public void CopyGrid(ExtGridColumn[] exludedColumns)
        {
            var values = GetSelectedValues(exludedColumns);

            if (values == null)
            {
                Clipboard.Clear();
            }
            else
            {
                // The false argument keeps the copied text off the clipboard after the application
                // exits.
                Clipboard.SetDataObject(values, false);
            }
        }

        #endregion
    }
}
