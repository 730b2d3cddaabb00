// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraFilterEditor;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.FilterEditor
{
    /// <summary>
    /// The filter editor dialog of a view: a filter editor over the given columns, starting with
    /// the view's filter; OK and Apply filter the view with the edited condition.
    /// </summary>
    public class FilterBuilder : XtraForm
    {
        private readonly ColumnView _view;
        private readonly FilterEditorControl _editor = new FilterEditorControl { Dock = DockStyle.Fill };

        public FilterBuilder(FilterColumnCollection columns, IDXMenuManager manager, UserLookAndFeel lookAndFeel, ColumnView view, FilterColumn fColumn)
        {
            _view = view;
            Text = "Filter Editor";
            Size = new Size(520, 340);
            StartPosition = FormStartPosition.CenterParent;
            _editor.FilterControl.FilterColumns = columns;
            _editor.FilterCriteria = view?.ActiveFilterCriteria;
            if (fColumn != null && _editor.FilterControl.RootNode.SubNodes.Count == 0)
            {
                _editor.FilterControl.FilterString = "[" + fColumn.FieldName + "] = null";
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var apply = new Button { Text = "Apply" };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            apply.Click += (s, e) => ApplyFilter();
            ok.Click += (s, e) => ApplyFilter();
            buttons.Controls.AddRange(new Control[] { cancel, apply, ok });
            Controls.Add(_editor);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The filter editor the dialog holds.</summary>
        public IFilterControl FilterControl => _editor;

        private void ApplyFilter()
        {
            if (_view != null)
            {
                _view.ActiveFilterCriteria = _editor.FilterCriteria;
            }
        }
    }
}
