// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// The text an editor is about to turn into its value; a handler that sets Handled gives the
    /// value itself.
    /// </summary>
    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public bool Handled { get; set; }
    }
}
