/*
 * Applies a DevExpress skin to a component, either by explicit name or by the current skin
 * reported by HuxleySkinManager.
 */
using DevExpress.LookAndFeel;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class LookAndFeelExtensions
    {
        public static void SetDevExpressSkinName(this ISupportLookAndFeel component)
        {
            var skinName = HuxleySkinManager.Instance.CurrentSkin.ToString();
            SetDevExpressSkinName(component, skinName);
        }

        public static void SetDevExpressSkinName(this ISupportLookAndFeel component, string skinName)
        {
            // Settings are written only when the active skin differs or the component still
            // follows the default look and feel; clearing UseDefaultLookAndFeel lets its own
            // SkinName take effect.
            if (!component.LookAndFeel.ActiveSkinName.Equals(skinName) || component.LookAndFeel.UseDefaultLookAndFeel)
            {
                component.LookAndFeel.UseDefaultLookAndFeel = false;
                component.LookAndFeel.SkinName = skinName;
                component.LookAndFeel.UseWindowsXPTheme = false;
            }
        }
    }
}
