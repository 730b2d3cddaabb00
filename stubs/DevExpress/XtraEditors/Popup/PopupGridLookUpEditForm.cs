// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The popup of a grid look-up editor: a grid control showing the editor's view over its
    /// list. Clicking a row, or Enter on the focused row, picks it.
    /// </summary>
    public class PopupGridLookUpEditForm : PopupBaseForm
    {
        public PopupGridLookUpEditForm(GridLookUpEdit ownerEdit)
            : base(ownerEdit)
        {
            Size = new Size(System.Math.Max(ownerEdit.Width, 320), 220);
            Grid = new GridControl { Dock = DockStyle.Fill };
            var view = ownerEdit.Properties.View;
            Grid.MainView = view;
            Grid.DataSource = ownerEdit.Properties.DataSource;
            view.Click += (s, e) =>
            {
                var hit = view.CalcHitInfo(((MouseEventArgs)e).Location);
                if (hit.InRowCell && view.IsDataRow(hit.RowHandle))
                {
                    ownerEdit.PickRow(view.GetRow(hit.RowHandle));
                }
            };
            Grid.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && view.IsDataRow(view.FocusedRowHandle))
                {
                    ownerEdit.PickRow(view.GetFocusedRow());
                    e.Handled = true;
                }
            };
            Controls.Add(Grid);
        }

        /// <summary>The grid that lists the rows.</summary>
        internal GridControl Grid { get; }
    }
}
