// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;

namespace DevExpress.XtraGrid.Editors
{
    /// <summary>
    /// The inside of a search look-up popup: a layout control with the find box ("FindTextBox")
    /// and the Find ("btFind") and Clear buttons, over a grid showing the editor's list.
    /// </summary>
    public class SearchEditLookUpPopup : UserControl
    {
        public SearchEditLookUpPopup(SearchLookUpEdit ownerEdit)
        {
            var view = ownerEdit.Properties.View;
            FindTextBox = new TextEdit { Name = "teFind" };
            var find = new SimpleButton { Name = "btFind", Text = "Find" };
            var clear = new SimpleButton { Name = "btClear", Text = "Clear" };
            var layout = new LayoutControl { Dock = DockStyle.Top, Height = 34 };
            layout.Root.LayoutMode = LayoutMode.Table;
            foreach (var width in new[] { 0, 70, 70 })
            {
                var column = layout.Root.OptionsTableLayoutGroup.AddColumn();
                column.SizeType = width == 0 ? SizeType.Percent : SizeType.Absolute;
                column.Width = width == 0 ? 100 : width;
            }

            layout.Root.OptionsTableLayoutGroup.AddRow();
            var index = 0;
            foreach (var control in new Control[] { FindTextBox, find, clear })
            {
                var item = new LayoutControlItem { Padding = new XtraLayout.Utils.Padding(5) };
                item.OptionsTableLayoutItem.ColumnIndex = index++;
                layout.Root.AddItem(item);
                item.Control = control;
            }

            var grid = new GridControl { Dock = DockStyle.Fill, MainView = view, DataSource = ownerEdit.Properties.DataSource };
            view.Click += (s, e) =>
            {
                var hit = view.CalcHitInfo(((MouseEventArgs)e).Location);
                if (hit.InRowCell && view.IsDataRow(hit.RowHandle))
                {
                    ownerEdit.PickRow(view.GetRow(hit.RowHandle));
                }
            };
            Controls.Add(grid);
            Controls.Add(layout);
            FindTextBox.EditValueChanged += (s, e) => view.ApplyFindFilter(FindTextBox.Text);
            find.Click += (s, e) => view.ApplyFindFilter(FindTextBox.Text);
            clear.Click += (s, e) => FindTextBox.Text = string.Empty;
        }

        /// <summary>The box the user types the search in.</summary>
        public TextEdit FindTextBox { get; }
    }
}
