// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a text editor with buttons at its right end.</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons.CollectionChanged += (s, e) =>
            {
                foreach (EditorButton button in e.NewItems ?? new EditorButton[0])
                {
                    button.Changed += (b, a) => OnPropertiesChanged(nameof(Buttons));
                }

                OnPropertiesChanged(nameof(Buttons));
            };
        }

        public override string EditorTypeName => "ButtonEdit";

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemButtonEdit source && source != this)
            {
                Buttons.Clear();
                foreach (var button in source.Buttons)
                {
                    Buttons.Add(new EditorButton(button.Kind) { Visible = button.Visible });
                }
            }
        }
    }
}
