// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a radio group: its choices.</summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup()
        {
            Items.CollectionChanged += (s, e) => OnPropertiesChanged(nameof(Items));
        }

        public override string EditorTypeName => "RadioGroup";

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    }
}
