// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;

namespace DevExpress.Skins
{
    /// <summary>
    /// The common skin elements. No skin files exist here: every skin name gives the same plain
    /// skin.
    /// </summary>
    public static class CommonSkins
    {
        public const string SkinButton = "Button";
        public const string SkinDropDownButton2 = "DropDownButton2";
        public const string SkinHighlightedItem = "HighlightedItem";

        private static readonly Dictionary<string, Skin> Skins = new Dictionary<string, Skin>();

        public static Skin GetSkin(ISkinProvider provider)
        {
            var name = provider?.SkinName ?? string.Empty;
            lock (Skins)
            {
                if (!Skins.TryGetValue(name, out var skin))
                {
                    skin = new Skin(name);
                    Skins[name] = skin;
                }

                return skin;
            }
        }
    }
}
