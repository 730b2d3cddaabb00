// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>
    /// The input mask of a text editor: Numeric masks take a number format ("n2", "c",
    /// "#,##0.00", "$,####0.00"...), DateTime masks a date format ("d") and RegEx masks a regular
    /// expression that the whole text must match.
    /// </summary>
    public class MaskProperties
    {
        private MaskType _maskType;
        private string _editMask = string.Empty;
        private bool _useMaskAsDisplayFormat;
        private bool _showPlaceHolders = true;
        private bool _ignoreMaskBlank = true;
        private AutoCompleteType _autoComplete = AutoCompleteType.Default;

        internal event EventHandler Changed;

        public MaskType MaskType { get => _maskType; set => Set(ref _maskType, value); }

        public string EditMask { get => _editMask; set => Set(ref _editMask, value ?? string.Empty); }

        /// <summary>The value is shown formatted by the mask also while the editor is not focused.</summary>
        public bool UseMaskAsDisplayFormat { get => _useMaskAsDisplayFormat; set => Set(ref _useMaskAsDisplayFormat, value); }

        public bool ShowPlaceHolders { get => _showPlaceHolders; set => Set(ref _showPlaceHolders, value); }

        /// <summary>An empty text is accepted even when the mask would not match it.</summary>
        public bool IgnoreMaskBlank { get => _ignoreMaskBlank; set => Set(ref _ignoreMaskBlank, value); }

        public AutoCompleteType AutoComplete { get => _autoComplete; set => Set(ref _autoComplete, value); }

        /// <summary>The culture whose separators and currency the mask is written in; null is the current culture.</summary>
        public System.Globalization.CultureInfo Culture { get => _culture; set => Set(ref _culture, value); }

        private System.Globalization.CultureInfo _culture;

        internal void Assign(MaskProperties source)
        {
            _maskType = source._maskType;
            _editMask = source._editMask;
            _useMaskAsDisplayFormat = source._useMaskAsDisplayFormat;
            _showPlaceHolders = source._showPlaceHolders;
            _ignoreMaskBlank = source._ignoreMaskBlank;
            _autoComplete = source._autoComplete;
            _culture = source._culture;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void Set<T>(ref T field, T value)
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
