// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class ColumnView
    {
        private BaseEdit _activeEditor;
        private int _editRowHandle = InvalidRowHandle;
        private GridColumn _editColumn;
        private bool _editorModified;
        private bool _closingEditor;

        /// <summary>The editor open in the focused cell, or null.</summary>
        public BaseEdit ActiveEditor => _activeEditor;

        public bool IsEditing => _activeEditor != null;

        /// <summary>
        /// Opens the focused cell's editor: the column's editor (after CustomRowCellEdit and
        /// CustomRowCellEditForEditing) placed over the cell, holding the cell's value. Nothing
        /// opens in a cell that cannot be edited or when a ShowingEditor handler cancels.
        /// </summary>
        public virtual void ShowEditor()
        {
            if (_activeEditor != null || GridControl == null)
            {
                return;
            }

            var rowHandle = FocusedRowHandle;
            var column = FocusedColumn;
            if (!CanEditCell(rowHandle, column) || !RaiseShowingEditor())
            {
                return;
            }

            var item = RaiseCustomRowCellEdit(rowHandle, column, column.RealColumnEdit, false);
            item = RaiseCustomRowCellEdit(rowHandle, column, item, true);
            var bounds = GetCellEditorBounds(rowHandle, column);
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            var editor = item.CreateEditor();
            editor.Bounds = bounds;
            editor.ToolTipController = GridControl.ToolTipController;
            editor.EditValue = GetRowCellValue(rowHandle, column);
            if (rowHandle == GridControl.AutoFilterRowHandleValue)
            {
                editor.ReadOnly = false;
            }

            _activeEditor = editor;
            _editRowHandle = rowHandle;
            _editColumn = column;
            _editorModified = false;
            editor.EditValueChanged += ActiveEditor_EditValueChanged;
            editor.KeyDown += ActiveEditor_KeyDown;
            editor.Leave += ActiveEditor_Leave;
            GridControl.Controls.Add(editor);
            editor.Focus();
            (editor as TextEdit)?.SelectAll();
            InvalidateView();
        }

        /// <summary>Closes the editor without writing its value to the cell.</summary>
        public virtual void HideEditor()
        {
            var editor = _activeEditor;
            if (editor == null)
            {
                return;
            }

            _activeEditor = null;
            _editColumn = null;
            _editRowHandle = InvalidRowHandle;
            editor.EditValueChanged -= ActiveEditor_EditValueChanged;
            editor.KeyDown -= ActiveEditor_KeyDown;
            editor.Leave -= ActiveEditor_Leave;
            var hadFocus = editor.ContainsFocus;
            GridControl?.Controls.Remove(editor);
            editor.Dispose();
            if (hadFocus)
            {
                GridControl?.Focus();
            }

            InvalidateView();
        }

        /// <summary>
        /// Writes the editor's value to its cell when it was changed. A value the row refuses
        /// raises InvalidValueException; the editor then stays open and false is returned.
        /// </summary>
        public bool PostEditor()
        {
            var editor = _activeEditor;
            if (editor == null)
            {
                return true;
            }

            if (!editor.CommitText())
            {
                return false;
            }

            if (!_editorModified)
            {
                return true;
            }

            try
            {
                SetRowCellValue(_editRowHandle, _editColumn, editor.EditValue);
                _editorModified = false;
                return true;
            }
            catch (Exception ex)
            {
                var source = ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                var e = new InvalidValueExceptionEventArgs(source, source.Message);
                if (!RaiseInvalidValueException(e))
                {
                    if (e.ExceptionMode == ExceptionMode.ThrowException)
                    {
                        throw;
                    }

                    MessageBox.Show(GridControl?.FindForm(), e.ErrorText, "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return false;
            }
        }

        /// <summary>Checks and writes the editor's value; false when it is refused.</summary>
        public bool ValidateEditor()
        {
            return PostEditor();
        }

        /// <summary>Writes the editor's value and closes it; a refused value keeps it open.</summary>
        public void CloseEditor()
        {
            CloseEditor(true);
        }

        public void CloseEditor(bool causeValidation)
        {
            CloseEditorCore();
        }

        /// <summary>Ends the editing of the focused row: writes the editor's value and commits the row.</summary>
        public bool UpdateCurrentRow()
        {
            if (!CloseEditorCore())
            {
                return false;
            }

            (GetRow(FocusedRowHandle) as System.ComponentModel.IEditableObject)?.EndEdit();
            return true;
        }

        internal bool CloseEditorCore()
        {
            if (_activeEditor == null || _closingEditor)
            {
                return true;
            }

            _closingEditor = true;
            try
            {
                if (!PostEditor())
                {
                    return false;
                }

                HideEditor();
                return true;
            }
            finally
            {
                _closingEditor = false;
            }
        }

        /// <summary>Where the cell's editor goes, in the grid control's coordinates; empty when the cell is not on screen.</summary>
        internal abstract Rectangle GetCellEditorBounds(int rowHandle, GridColumn column);

        /// <summary>Handles the editor's navigation keys; true when the key was used.</summary>
        internal virtual bool ProcessEditorKey(KeyEventArgs e)
        {
            return false;
        }

        internal bool CanEditCell(int rowHandle, GridColumn column)
        {
            if (column == null || !column.Visible || !column.OptionsColumn.AllowFocus)
            {
                return false;
            }

            if (rowHandle == GridControl.AutoFilterRowHandleValue)
            {
                return IsExtraRowShown(rowHandle) && column.OptionsFilter.AllowAutoFilter;
            }

            return IsDataRow(rowHandle) && OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit;
        }

        private void ActiveEditor_EditValueChanged(object sender, EventArgs e)
        {
            if (sender != _activeEditor)
            {
                return;
            }

            _editorModified = true;
            RaiseCellValueChangingCore(new CellValueChangedEventArgs(_editRowHandle, _editColumn, _activeEditor.EditValue));
            if (_editRowHandle == GridControl.AutoFilterRowHandleValue)
            {
                PostEditor();
            }
        }

        private void ActiveEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Handled && sender == _activeEditor && ProcessEditorKey(e))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void ActiveEditor_Leave(object sender, EventArgs e)
        {
            var grid = GridControl;
            grid?.BeginInvoke(new Action(() =>
            {
                if (_activeEditor == sender && !grid.ContainsFocus)
                {
                    CloseEditorCore();
                }
            }));
        }
    }
}
