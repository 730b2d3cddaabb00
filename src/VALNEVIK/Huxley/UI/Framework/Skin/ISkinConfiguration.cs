using System;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Tells which screens take the skin.
    /// </summary>
    public interface ISkinConfiguration
    {
        bool IsScreenOn(Type screenType);
    }
}
