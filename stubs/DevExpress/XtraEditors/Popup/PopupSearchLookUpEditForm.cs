// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Editors;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The popup of a search look-up editor: a size grip, a close button (unless
    /// fCloseButtonStyle is None) and, third, the find box over the grid list. Typing in the
    /// find box filters the list through its view's find filter.
    /// </summary>
    public class PopupSearchLookUpEditForm : PopupBaseForm
    {
        protected BlobCloseButtonStyle fCloseButtonStyle = BlobCloseButtonStyle.Caption;

        public PopupSearchLookUpEditForm(SearchLookUpEdit ownerEdit)
            : base(ownerEdit)
        {
            Size = new Size(System.Math.Max(ownerEdit.Width, 360), 260);
            var grip = new Panel { Size = new Size(8, 8), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Cursor = Cursors.SizeNWSE };
            grip.Location = new Point(ClientSize.Width - grip.Width, ClientSize.Height - grip.Height);
            var close = new CloseButton { Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(16, 16) };
            close.Location = new Point(ClientSize.Width - close.Width - 2, 2);
            close.Click += (s, e) => ownerEdit.ClosePopup();
            var popup = new SearchEditLookUpPopup(ownerEdit) { Dock = DockStyle.Fill };
            Controls.Add(grip);
            Controls.Add(close);
            Controls.Add(popup);
            Load += (s, e) => close.Visible = fCloseButtonStyle != BlobCloseButtonStyle.None;
        }
    }
}
