/*
 * Copies the selected rows of an ExtBandedGridView to the clipboard as tab-separated text.
 * CopyGrid has GetSelectedValues walk a header pass and then each selected row over the visible
 * columns. Each cell fills one shared CellFormatterValue, which the formatter strategy turns into
 * text for a TabSplittedResultBuilder. With nothing selected the clipboard is cleared instead.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard;

namespace VALNEVIK.Huxley.UI.Controls.External.ExtBandedGridViewClipboard
{
    public class BandedGridClipboardManager
    {
        #region Data Members

        private readonly ExtBandedGridView _view;
        /// <summary>
        /// Never null after construction: the constructor installs DefaultFormatterStrategy and the
        /// setter rejects null.
        /// </summary>
        private ICellOutputFormatterStrategy _formatterStrategy;

        #endregion

        #region Constructors

        internal BandedGridClipboardManager(ExtBandedGridView view)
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

        private object GetSelectedValues(ExtBandedGridColumn[] excludedColumns)
        {
            if (_view.SelectedRowsCount == 0)
            {
                return null;
            }

            // The same CellFormatterValue is overwritten for every cell, so formatters must read
            // it during FormatCell and not keep it.
            var value = new CellFormatterValue();
            var builder = new TabSplittedResultBuilder();
            builder.Initialize(value);

            // Pass -1 writes the header row, with captions as display text and field names as cell
            // values; later passes map each selection position to its row handle.
            for (var selRow = -1; selRow < _view.SelectedRowsCount; selRow++)
            {
                var rowHandle = selRow == -1 ? -1 : _view.GetSelectedRows()[selRow];

                for (var index = 0; index < _view.VisibleColumns.Count; index++)
                {
                    var column = _view.VisibleColumns[index];

                    // An excluded column contributes nothing to the row, not even a separator.
                    if (excludedColumns.Contains(column))
                    {
                        continue;
                    }

                    value.IsColumn = (selRow == -1);
                    builder.AddColumnPrefix();

                    value.ColumnFieldName = column.FieldName;
                    value.DisplayText = rowHandle == -1 ? column.Caption : _view.GetRowCellDisplayText(rowHandle, _view.VisibleColumns[index]);
                    value.CellValue = rowHandle == -1 ? value.ColumnFieldName : _view.GetRowCellValue(rowHandle, _view.VisibleColumns[index]);
                    // RowHandle carries the selection position, -1 for the header, not the grid
                    // row handle; CellHandle is the visible-column index.
                    value.RowHandle = selRow;
                    value.CellHandle = index;

                    _formatterStrategy.FormatCell(value);

                    builder.AddColumnValue(value.FormattedValue);

                    if (index != _view.VisibleColumns.Count - 1)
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

        public void CopyGrid(ExtBandedGridColumn[] exludedColumns)
        {
            var values = GetSelectedValues(exludedColumns);

            // Null means no rows were selected, so copying leaves the clipboard empty.
            if (values == null)
            {
                Clipboard.Clear();
            }
            else
            {
                // Passing false means the data is not kept on the clipboard once the application
                // exits.
                Clipboard.SetDataObject(values, false);
            }
        }

        #endregion
    }
}
