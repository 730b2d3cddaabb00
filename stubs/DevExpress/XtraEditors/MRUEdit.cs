// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A text editor that remembers the texts entered in it. Its drop-down button opens a list of
    /// them, latest first; choosing one makes it the value.
    /// </summary>
    public class MRUEdit : ButtonEdit
    {
        private ToolStripDropDown _popup;

        public new RepositoryItemMRUEdit Properties => (RepositoryItemMRUEdit)base.Properties;

        /// <summary>Whether the list is open.</summary>
        internal bool IsPopupOpen => _popup != null && _popup.Visible;

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemMRUEdit();
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            Properties.Remember(EditValue as string ?? Text);
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (!ContainsFocus)
            {
                Properties.Remember(EditValue as string);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _popup?.Dispose();
            }

            base.Dispose(disposing);
        }

        internal override void OnEditorButtonPressed(EditorButton button)
        {
            if (IsPopupOpen)
            {
                _popup.Close();
                return;
            }

            ShowList();
        }

        private void ShowList()
        {
            _popup?.Dispose();
            _popup = new ToolStripDropDown { AutoClose = true };
            foreach (var text in Properties.Items)
            {
                var choice = text;
                var item = new ToolStripMenuItem(choice) { AutoSize = false, Width = Math.Max(Width, 80) };
                item.Click += (s, e) =>
                {
                    EditValue = choice;
                    SelectAll();
                };
                _popup.Items.Add(item);
            }

            if (_popup.Items.Count == 0)
            {
                _popup.Items.Add(new ToolStripLabel("(no entries)") { Enabled = false });
            }

            _popup.Show(this, new Point(0, Height));
        }
    }
}
