// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;

namespace DevExpress.XtraGrid.Views.Grid.Customization
{
    /// <summary>The column chooser: lists the view's hidden columns; double-clicking one shows it again.</summary>
    public class CustomizationForm : XtraForm
    {
        private readonly GridView _view;
        private readonly ListBox _columns = new ListBox { Dock = DockStyle.Fill };

        public CustomizationForm(GridView view)
        {
            _view = view;
            Text = GridLocalizer.Active.GetLocalizedString(GridStringId.CustomizationCaption);
            Size = new Size(200, 280);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(_columns);
            _columns.DoubleClick += (s, e) => ShowColumn();
            view.Layout += (s, e) => FillColumns();
            FillColumns();
        }

        private void FillColumns()
        {
            if (IsDisposed)
            {
                return;
            }

            _columns.BeginUpdate();
            _columns.Items.Clear();
            foreach (var column in _view.Columns.Where(c => !c.Visible && c.OptionsColumn.ShowInCustomizationForm && c.OptionsColumn.AllowShowHide))
            {
                _columns.Items.Add(new ColumnItem(column));
            }

            _columns.EndUpdate();
        }

        /// <summary>
        /// This stub shows a hidden column only when it is double-clicked in a plain list, unlike
        /// DevExpress, whose column chooser also lets users drag columns between it and the column
        /// header panel.
        /// </summary>
        private void ShowColumn()
        {
            if (_columns.SelectedItem is ColumnItem item)
            {
                item.Column.Visible = true;
            }
        }

        private class ColumnItem
        {
            public ColumnItem(GridColumn column)
            {
                Column = column;
            }

            public GridColumn Column { get; }

            public override string ToString() => Column.HeaderText;
        }
    }
}
