// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
    /// <summary>The grid's elements of a skin (plain ones here).</summary>
    public static class GridSkins
    {
        public const string SkinGridEvenRow = "GridEvenRow";
        public const string SkinGridOddRow = "GridOddRow";

        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            return CommonSkins.GetSkin(lookAndFeel);
        }
    }
}
