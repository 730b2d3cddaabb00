// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a combo box: its items, whether its text can be typed, and the list's item height.</summary>
    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        private TextEditStyles _textEditStyle;
        private int _dropDownItemHeight;

        public RepositoryItemComboBox()
        {
            Items.Changed += (s, e) => OnPropertiesChanged(nameof(Items));
        }

        public override string EditorTypeName => "ComboBoxEdit";

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public TextEditStyles TextEditStyle { get => _textEditStyle; set => Set(ref _textEditStyle, value, nameof(TextEditStyle)); }

        /// <summary>Typed text is completed from the items.</summary>
        public bool AutoComplete { get; set; } = true;

        /// <summary>The height of a list item; 0 for the font's height.</summary>
        public int DropDownItemHeight { get => _dropDownItemHeight; set => Set(ref _dropDownItemHeight, value < 0 ? 0 : value, nameof(DropDownItemHeight)); }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemComboBox source && source != this)
            {
                Items.Clear();
                foreach (var choice in source.Items)
                {
                    Items.Add(choice);
                }

                TextEditStyle = source.TextEditStyle;
                AutoComplete = source.AutoComplete;
                DropDownItemHeight = source.DropDownItemHeight;
            }
        }

        /// <summary>The items the list shows at once.</summary>
        internal int DropDownRows => 7;
    }
}
