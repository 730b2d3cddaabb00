using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Menu;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtGridViewColumnMenu : GridViewColumnMenu
    {
        /// <summary>
        /// Fits the conditional formatting submenu to the column: text has no range, so a text
        /// column loses the greater, less and between rules; other columns lose the contains rule.
        /// </summary>
        private void ConfigureConditionalFormattingSubMenu(DXSubMenuItem subMenuItem, ExtGridColumn extGridColumn)
        {
            if (subMenuItem == null)
            {
                return;
            }

            var highlightRules = GetSubMenuItemFromSubMenuItem(subMenuItem, "Highlight Cell Rules");
            if (highlightRules == null)
            {
                return;
            }

            if (extGridColumn.ColumnType == typeof(string))
            {
                HideMenuItems(highlightRules, StringId.FilterClauseGreater, StringId.FilterClauseLess, StringId.FilterClauseBetween);
            }
            else
            {
                HideMenuItems(highlightRules, StringId.FilterClauseContains);
            }
        }
    }
}
