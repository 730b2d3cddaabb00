using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// The screens the application switches the skin on for: a screen is on once its type is in
    /// ScreensOn.
    /// </summary>
    public class SkinConfiguration : ISkinConfiguration
    {
        public ISet<Type> ScreensOn { get; } = new HashSet<Type>();

        public bool IsScreenOn(Type screenType)
        {
            return ScreensOn.Contains(screenType);
        }
    }
}
