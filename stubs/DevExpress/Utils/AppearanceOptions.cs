// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.Utils
{
    /// <summary>
    /// Which values of an appearance are in force; the others are left to the control's defaults.
    /// </summary>
    public class AppearanceOptions
    {
        private bool _useFont;
        private bool _useForeColor;
        private bool _useBackColor;
        private bool _useBorderColor;
        private bool _useTextOptions;

        internal event EventHandler Changed;

        public bool UseFont { get => _useFont; set => Set(ref _useFont, value); }

        public bool UseForeColor { get => _useForeColor; set => Set(ref _useForeColor, value); }

        public bool UseBackColor { get => _useBackColor; set => Set(ref _useBackColor, value); }

        public bool UseBorderColor { get => _useBorderColor; set => Set(ref _useBorderColor, value); }

        public bool UseTextOptions { get => _useTextOptions; set => Set(ref _useTextOptions, value); }

        internal void Assign(AppearanceOptions options)
        {
            _useFont = options._useFont;
            _useForeColor = options._useForeColor;
            _useBackColor = options._useBackColor;
            _useBorderColor = options._useBorderColor;
            _useTextOptions = options._useTextOptions;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void Set(ref bool field, bool value)
        {
            if (field == value)
            {
                return;
            }

            field = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
