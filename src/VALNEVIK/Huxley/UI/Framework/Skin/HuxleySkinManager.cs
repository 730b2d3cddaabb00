using System;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// The application's skin manager. Setting a different CurrentSkin raises CurrentSkinChanged,
    /// on which every connected behaviour applies the new skin.
    /// </summary>
    public class HuxleySkinManager : ISkinManager
    {
        private HuxleySkin _currentSkin;

        public static HuxleySkinManager Instance { get; } = new HuxleySkinManager();

        public event EventHandler CurrentSkinChanged;

        public HuxleySkin CurrentSkin
        {
            get { return _currentSkin; }
            set
            {
                if (_currentSkin == value)
                {
                    return;
                }

                _currentSkin = value;
                CurrentSkinChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True while a skin of the application is on, false under the original looks.
        /// </summary>
        public bool IsEnabled => !SkinPalette.IsOriginal(_currentSkin);

        public SkinPalette SkinPalette { get; } = new SkinPalette();
    }
}
