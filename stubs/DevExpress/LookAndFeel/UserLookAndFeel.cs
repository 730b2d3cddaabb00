// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.Skins;

namespace DevExpress.LookAndFeel
{
    /// <summary>
    /// Look-and-feel settings. While UseDefaultLookAndFeel is on, the active settings are those of
    /// Default, the application-wide object; otherwise this object's own.
    /// </summary>
    public class UserLookAndFeel : ISkinProvider
    {
        private bool _useDefaultLookAndFeel = true;
        private bool _useWindowsXPTheme;
        private LookAndFeelStyle _style = LookAndFeelStyle.Skin;
        private string _skinName = "DevExpress Style";

        internal UserLookAndFeel()
        {
        }

        public static UserLookAndFeel Default { get; } = CreateDefault();

        /// <summary>Raised when a setting of this object changes.</summary>
        internal event EventHandler StyleChanged;

        public bool UseDefaultLookAndFeel
        {
            get => _useDefaultLookAndFeel;
            set => Set(ref _useDefaultLookAndFeel, value);
        }

        public bool UseWindowsXPTheme
        {
            get => _useWindowsXPTheme;
            set => Set(ref _useWindowsXPTheme, value);
        }

        public LookAndFeelStyle Style
        {
            get => _style;
            set => Set(ref _style, value);
        }

        public string SkinName
        {
            get => _skinName;
            set => Set(ref _skinName, value);
        }

        public UserLookAndFeel ActiveLookAndFeel => _useDefaultLookAndFeel && this != Default ? Default : this;

        public string ActiveSkinName => ActiveLookAndFeel._skinName;

        /// <summary>The active settings draw with a skin, not with the Windows XP theme.</summary>
        internal bool ActiveSkinInUse => ActiveLookAndFeel._style == LookAndFeelStyle.Skin && !ActiveLookAndFeel._useWindowsXPTheme;

        public void SetSkinStyle(string skinName)
        {
            _skinName = skinName;
            _style = LookAndFeelStyle.Skin;
            _useWindowsXPTheme = false;
            if (this != Default)
            {
                _useDefaultLookAndFeel = false;
            }

            OnStyleChanged();
        }

        private static UserLookAndFeel CreateDefault()
        {
            var result = new UserLookAndFeel();
            result._useDefaultLookAndFeel = false;
            return result;
        }

        private void Set<T>(ref T field, T value)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            OnStyleChanged();
        }

        private void OnStyleChanged()
        {
            StyleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
