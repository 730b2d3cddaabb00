/*
 * Sets the row, odd-row and even-row fonts of a grid view, and uses a second font for its header
 * panel and every format condition. The ISkinFont overload passes Labels and H4.
 */
using System.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public static class ExtGridViewExtensions
    {
        public static void SetFont(this GridView view, ISkinFont skinFont)
        {
            SetGridViewFont(view, skinFont.Labels, skinFont.H4);
        }
        
        public static void SetFont(this GridView view, Font rowFont, Font formatConditionFont)
        {
            SetGridViewFont(view, rowFont, formatConditionFont);
        }
        
        private static void SetGridViewFont(this GridView view, Font font, Font formatConditionFont)
        {
            view.Appearance.Row.Font = font;
            view.Appearance.OddRow.Font = font;
            view.Appearance.EvenRow.Font = font;
            view.Appearance.HeaderPanel.Font = formatConditionFont;

            // Each entry in FormatConditions is cast to StyleFormatCondition, so any other kind of
            // condition throws InvalidCastException. An empty collection leaves only the
            // appearance fonts set.
            foreach (var formatCondition in view.FormatConditions)
            {
                ((StyleFormatCondition)formatCondition).Appearance.Font = formatConditionFont;
            }
        }
    }
}
