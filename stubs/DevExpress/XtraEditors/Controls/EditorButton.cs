// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A button drawn at the right end of a button editor.</summary>
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        internal ButtonPredefines Kind { get; }

        /// <summary>A hidden button takes no room and cannot be pressed.</summary>
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                Changed?.Invoke(this, System.EventArgs.Empty);
            }
        }

        internal event System.EventHandler Changed;

        private bool _visible = true;
    }
}
