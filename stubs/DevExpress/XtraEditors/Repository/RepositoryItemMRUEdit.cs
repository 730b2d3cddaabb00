// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor that offers the texts entered before, latest first.</summary>
    public class RepositoryItemMRUEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemMRUEdit()
        {
            Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        }

        public override string EditorTypeName => "MRUEdit";

        internal List<string> Items { get; } = new List<string>();

        internal int MaxItemCount { get; } = 10;

        /// <summary>Puts the text first, without repeating it, keeping at most MaxItemCount texts.</summary>
        internal void Remember(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            Items.Remove(text);
            Items.Insert(0, text);
            if (Items.Count > MaxItemCount)
            {
                Items.RemoveRange(MaxItemCount, Items.Count - MaxItemCount);
            }
        }
    }
}
