/*
 * Applies skin fonts to an ExtGridLookUpEdit: the Labels font to the edit box and the grid rows,
 * and the H4 font to the column headers.
 */
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public static class ExtGridLookUpEditExtensions
    {
        public static void SetFont(this ExtGridLookUpEdit view, ISkinFont skinFont)
        {
            view.Properties.Appearance.Font = skinFont.Labels;

            view.Properties.View.Appearance.Row.Font = skinFont.Labels;

            view.Properties.View.Appearance.HeaderPanel.Font = skinFont.H4;
        }
    }
}
