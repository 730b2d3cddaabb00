// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid
{
    /// <summary>A view's format conditions; the view redraws when they change.</summary>
    public class StyleFormatConditionCollection : Collection<StyleFormatCondition>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, StyleFormatCondition item)
        {
            base.InsertItem(index, item);
            item.Appearance.Changed += OnItemChanged;
            OnItemChanged(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Appearance.Changed -= OnItemChanged;
            base.RemoveItem(index);
            OnItemChanged(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.Appearance.Changed -= OnItemChanged;
            }

            base.ClearItems();
            OnItemChanged(this, EventArgs.Empty);
        }

        private void OnItemChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
