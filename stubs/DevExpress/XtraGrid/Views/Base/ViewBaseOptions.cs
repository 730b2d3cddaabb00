// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A set of a view's options; the view lays itself out again when one changes.</summary>
    public abstract class ViewBaseOptions
    {
        internal event EventHandler Changed;

        protected void Set<T>(ref T field, T value)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
