// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// An item that edits a value on a bar. Its link shows EditValue; a click on it shows an
    /// editor for Edit over the link (a check editor for check settings, a text editor otherwise)
    /// and raises ShownEditor. When the editor loses focus its value becomes EditValue and it goes; a
    /// second Leave, raised as it goes, finds nothing left to hide.
    /// </summary>
    public class BarEditItem : BarItem
    {
        private object _editValue;

        public event ItemClickEventHandler ShownEditor;

        public event EventHandler EditValueChanged;

        public RepositoryItem Edit { get; set; }

        public int EditWidth { get; set; } = 100;

        public object EditValue
        {
            get => _editValue;
            set
            {
                if (Equals(_editValue, value))
                {
                    return;
                }

                _editValue = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
                Manager?.Refresh();
            }
        }

        /// <summary>The editor shown over the link, while it is shown.</summary>
        internal BaseEdit ActiveEditor { get; private set; }

        internal override int CalcWidth(Font font)
        {
            return base.CalcWidth(font) + EditWidth;
        }

        internal override void OnClick(BarItemLink link)
        {
            base.OnClick(link);
            if (link != null && ActiveEditor == null && Manager?.DockControl != null)
            {
                ShowEditor(link);
            }
        }

        private void ShowEditor(BarItemLink link)
        {
            var editor = Edit is RepositoryItemCheckEdit ? (BaseEdit)new CheckEdit() : new TextEdit();
            editor.Bounds = EditorBounds(link.Bounds);
            editor.EditValue = _editValue;
            if (Edit != null)
            {
                editor.Properties.ReadOnly = Edit.ReadOnly;
            }

            ActiveEditor = editor;
            Manager.DockControl.Controls.Add(editor);
            editor.Leave += (s, e) => HideEditor();
            editor.Focus();
            ShownEditor?.Invoke(this, new ItemClickEventArgs(this, link));
        }

        private void HideEditor()
        {
            var editor = ActiveEditor;
            if (editor == null)
            {
                return;
            }

            ActiveEditor = null;
            EditValue = editor.EditValue;
            editor.Parent?.Controls.Remove(editor);
            editor.Dispose();
        }

        internal Rectangle EditorBounds(Rectangle linkBounds)
        {
            return new Rectangle(linkBounds.Right - EditWidth - 2, linkBounds.Y + 3, EditWidth, linkBounds.Height - 6);
        }
    }
}
