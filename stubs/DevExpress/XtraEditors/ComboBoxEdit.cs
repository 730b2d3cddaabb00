// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// An editor whose value is one of its items, picked from a popup list; each list item is
    /// drawn through DrawItem. With DisableTextEditor the text cannot be typed and a click on it
    /// opens or closes the list, as the drop-down button does. The wheel and Up/Down select the next or previous item (OnSpin).
    /// </summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        protected RepositoryItemComboBox fProperties;

        public ComboBoxEdit()
        {
            fProperties = Properties;
        }

        public event ListBoxDrawItemEventHandler DrawItem;

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        public override string EditorTypeName => "ComboBoxEdit";

        /// <summary>The index of the value among the items; -1 when it is none of them.</summary>
        public int SelectedIndex
        {
            get => EditValue == null ? -1 : Properties.Items.IndexOf(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
        }

        public object SelectedItem
        {
            get => SelectedIndex >= 0 ? Properties.Items[SelectedIndex] : null;
            set => EditValue = value;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemComboBox();
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            return new PopupListBoxForm(this);
        }

        protected override void OnSpin(SpinEventArgs e)
        {
            base.OnSpin(e);
            if (e.Handled || ReadOnly || Properties.Items.Count == 0)
            {
                return;
            }

            var index = SelectedIndex + (e.IsSpinUp ? -1 : 1);
            if (index >= 0 && index < Properties.Items.Count)
            {
                SelectedIndex = index;
            }

            e.Handled = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && Properties.TextEditStyle == TextEditStyles.DisableTextEditor && MaskBox.Bounds.Contains(e.Location))
            {
                TogglePopup();
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            if (MaskBox != null && Properties.TextEditStyle == TextEditStyles.DisableTextEditor)
            {
                MaskBox.ReadOnly = true;
            }
        }

        internal void RaiseDrawItem(ListBoxDrawItemEventArgs e)
        {
            DrawItem?.Invoke(this, e);
        }
    }
}
