using System;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Knows the current skin and tells when it changes.
    /// </summary>
    public interface ISkinManager
    {
        HuxleySkin CurrentSkin { get; }

        event EventHandler CurrentSkinChanged;
    }
}
