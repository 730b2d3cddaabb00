/*
 * Extends the grid column header menu so that its stock conditional formatting submenu can be
 * swapped for one whose items come from ExtGridFormatRuleMenuItems.
 * PatchConditionalFormattingSubMenu builds the replacement first, then finds the stock submenu by
 * its GridStringId tag and removes it, and only then configures and appends the new one. Building
 * before removing means a failed build leaves the menu as it was.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtGridViewColumnMenu : GridViewColumnMenu
    {
        public ExtGridViewColumnMenu(GridView view)
            : base(view)
        {

        }

        /// <summary>
        /// The replacement is added only when the stock conditional formatting submenu was found
        /// and removed, so it never appears twice.
        /// </summary>
        public void PatchConditionalFormattingSubMenu(ExtGridColumn extGridColumn)
        {
            // Without an ExtGridColumn the menu keeps its stock items.
            if (extGridColumn == null)
            {
                return;
            }

            DXSubMenuItem subMenuItem = CreateConditionalFormattingSubMenuItem();
            // A CreateConditionalFormattingSubMenuItem result of null, from an empty rule menu, leaves
            // the stock submenu in place.
            if (subMenuItem == null || !RemoveConditionalFormattingSubMenu())
            {
                return;
            }

            ConfigureConditionalFormattingSubMenu(subMenuItem, extGridColumn);

            // Add appends, so the replacement appears at the end of the menu rather than at the
            // stock item's old position.
            Items.Add(subMenuItem);
        }

        /// <summary>
        /// Removes the Conditional formatting sub menu
        /// </summary>
        private bool RemoveConditionalFormattingSubMenu()
        {
            DXSubMenuItem subMenuItem = GetSubMenuItemFromColumnMenu(GridStringId.ColumnMenu_ConditionalFormatting);
            if (subMenuItem == null)
            {
                return false;
            }

            // Only the first submenu carrying the tag is removed; any later duplicate stays.
            Items.Remove(subMenuItem);

            return true;
        }

        private DXSubMenuItem GetSubMenuItemFromColumnMenu(GridStringId tag)
        {
            // Stays null when no submenu carries the tag, which makes
            // RemoveConditionalFormattingSubMenu report false.
            DXSubMenuItem subMenuItem = null;
            foreach (object t in Items)
            {
                var menuItem = t as DXSubMenuItem;
                // Matches by GridStringId in Tag; the first match wins.
                if (menuItem == null || menuItem.Tag == null ||
                    !(menuItem.Tag is GridStringId) ||
                    !((GridStringId)menuItem.Tag).Equals(tag))
                    continue;

                subMenuItem = menuItem;
                break;
            }
            return subMenuItem;
        }

        private DXSubMenuItem CreateConditionalFormattingSubMenuItem()
        {
            var subMenuItem = CreateSubMenuItem(GridStringId.ColumnMenu_ConditionalFormatting,
                                                GridMenuImages.Column.Images[15],
                                                GridMenuImages.ColumnLarge.Images[15]);
            // BeginGroup starts a new group, so a separator is drawn above the submenu.
            subMenuItem.BeginGroup = true;
            // The rule menu is built over subMenuItem.Items, and its Count decides whether the
            // submenu is kept.
            var menu = new ExtGridFormatRuleMenuItems(View, Column, subMenuItem.Items);
            // Returns null when the rule menu yields no items.
            if (menu.Count <= 0)
            {
                return null;
            }

            return subMenuItem;
        }

        private DXSubMenuItem GetSubMenuItemFromSubMenuItem(DXSubMenuItem subMenuItem, string caption)
        {
            DXSubMenuItem subMenuchildItem = null;
            foreach (object t in subMenuItem.Items)
            {
                var menuItem = t as DXSubMenuItem;
                if (menuItem == null)
                    continue;

                // The comparison ignores case under the invariant culture, so "Rules" matches
                // "RULES"; the first match wins, and null is returned when none matches.
                if (!string.Equals(menuItem.Caption, caption, System.StringComparison.InvariantCultureIgnoreCase)) continue;
                subMenuchildItem = menuItem;
                break;
            }

            return subMenuchildItem;
        }

        private static void HideMenuItems(DXSubMenuItem subMenuItem, params StringId[] tags)
        {
            foreach (DXMenuItem menuItem in subMenuItem.Items)
            {
                // Each StringId-tagged item is set visible unless its tag is listed, so a call
                // also shows again any item that an earlier call hid.
                if (menuItem.Tag is StringId)
                {
                    // Items whose Tag is not a StringId keep their visibility.
                    menuItem.Visible = !tags.Contains((StringId)menuItem.Tag);
                }
            }
        }
    }
}
