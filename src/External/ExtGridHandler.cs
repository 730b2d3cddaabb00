/*
 * Substitutes the extended column menu for ExtGridView views. When the view's conditional
 * formatting menu option and its smart conditional formatting are both on, it also patches that
 * menu's conditional formatting submenu for the column under the mouse-down point. Other views and
 * menus get the base behavior.
 */
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtGridHandler : GridHandler
    {
        public ExtGridHandler(GridView gridView)
            : base(gridView)
        {

        }

        protected override GridViewColumnMenu CreateGridViewColumnMenu(GridView gridView)
        {
            if (base.View as ExtGridView != null)
            {
                return new ExtGridViewColumnMenu(gridView);
            }

            return base.CreateGridViewColumnMenu(gridView);
        }

        protected override GridViewMenu CreateMenuEx(GridViewMenu menu)
        {
            var extMenu = menu as ExtGridViewColumnMenu;
            if (extMenu == null) return menu;
            var extView = base.View as ExtGridView;
            if (extView == null) return menu;
            if (!extView.OptionsMenu.ShowConditionalFormattingItem || !extView.UseSmartConditionalFormatting)
            {
                return extMenu;
            }

            // The cast yields null when the clicked column is not an ExtGridColumn, and that null
            // is passed on as is.
            extMenu.PatchConditionalFormattingSubMenu(base.DownPointHitInfo.Column as ExtGridColumn);
            return extMenu;
        }
    }
}
