/*
 * Extends the grid's conditional formatting menu items for ExtGridView. When a format rule edit
 * form opens, InitEditors restyles it and reads its private filterControl field by reflection. It
 * then hooks that control's popup menu so clause, group and column menus are pruned through
 * FilterEditorMenuFilterer. Both hooks are removed when the form is disposed. GetFilterColumns
 * widens the columns offered in rule filters to some hidden ones: those allowed in the
 * customization form, and those another column sorts and filters by.
 */
using System;
using System.Linq;
using System.Reflection;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.FormatRule.Forms;
using DevExpress.XtraGrid.FilterEditor;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtGridFormatRuleMenuItems : GridFormatRuleMenuItems
    {
        /// <summary>
        /// Null when the view is a plain GridView, and GetFilterColumns then keeps the base list.
        /// </summary>
        protected ExtGridView ExtGridView;

        protected ExtGridColumn ExtGridColumn;

        /// <summary>
        /// The filter editor control when we select Edit Rule on a condition.
        /// </summary>
        protected FilterControl FilterControl;

        public ExtGridFormatRuleMenuItems(GridView view, DevExpress.XtraGrid.Columns.GridColumn column, DXMenuItemCollection collection)
            : base(view, column, collection)
        {
            ExtGridView = view as ExtGridView;
            ExtGridColumn = column as ExtGridColumn;
        }

        /// <summary>
        /// After the base setup it returns early if the form is null, the field is missing, or the
        /// field holds no FilterControl. Only when all three checks pass are the popup and Disposed
        /// handlers attached.
        /// </summary>
        protected override void InitEditors(object sender, FormatRuleEditFormBase form)
        {
            base.InitEditors(sender, form);

            if (form == null) return;

            //Set the form look to Windows XP
            form.LookAndFeel.UseWindowsXPTheme = true;
            form.FormBorderEffect = FormBorderEffect.Default;

            //Get filtercontrol from form for ability to add additional filter on filter drop down
            var filterControlFieldInfo = typeof(FormatRuleEditFormBase).GetField("filterControl", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            // GetField returns null if the form type has no field of that name, in which case menu
            // pruning is skipped without error.
            if (filterControlFieldInfo == null) return;
            FilterControl = filterControlFieldInfo.GetValue(form) as FilterControl;
            if (FilterControl == null) return;
            FilterControl.PopupMenuShowing += FilterControl_PopupMenuShowing;
            form.Disposed += form_Disposed;
        }

        /// <summary>
        /// The foreach casts every view column to ExtGridColumn. A column is offered if any one
        /// test passes. For example, a hidden column "X" that is excluded from the customization
        /// form is still listed when another column has FilterBySortField True and
        /// FieldNameSortGroup "X".
        /// </summary>
        protected override FilterColumnCollection GetFilterColumns()
        {
            if (ExtGridView == null)
            {
                return base.GetFilterColumns();
            }

            var filterColumns = new FilterColumnCollection();
            foreach (ExtGridColumn column in ExtGridView.Columns)
            {
                if (column.Visible || column.OptionsColumn.ShowInCustomizationForm ||
                    IsParentColumnFieldNameSortGroupExist(column))
                {
                    filterColumns.Add(new GridFilterColumn(column));
                }
            }

            return filterColumns;
        }

        /// <summary>
        /// Unhooks the popup handler from the stored FilterControl, then the form's own Disposed
        /// handler. Both steps are skipped if no FilterControl was captured.
        /// </summary>
        private void form_Disposed(object sender, EventArgs e)
        {
            if (FilterControl == null) return;
            FilterControl.PopupMenuShowing -= FilterControl_PopupMenuShowing;
            var form = sender as FormatRuleEditFormBase;
            if (form == null) return;
            form.Disposed -= form_Disposed;
        }

        private void FilterControl_PopupMenuShowing(object sender, DevExpress.XtraEditors.Filtering.PopupMenuShowingEventArgs e)
        {
            if (FilterControl == null)
            {
                return;
            }

            switch (e.MenuType)
            {
                case FilterControlMenuType.Clause:
                    // A clause menu whose current node is not a ClauseNode is left unchanged. Menu
                    // types other than the three handled here are left unchanged too.
                    var node = e.CurrentNode as ClauseNode;
                    if (node == null) return;
                    FilterEditorMenuFilterer.FilterClauseMenu(e, node);
                    return;
                case FilterControlMenuType.Group:
                    FilterEditorMenuFilterer.FilterGroupMenu(e);
                    return;
                case FilterControlMenuType.Column:
                    FilterEditorMenuFilterer.FilterColumnMenu(e);
                    return;
            }
        }

        /// <summary>
        /// Scans all view columns. It returns true as soon as one filters by its sort field and
        /// names this column's FieldName as that field.
        /// </summary>
        private bool IsParentColumnFieldNameSortGroupExist(DevExpress.XtraGrid.Columns.GridColumn column)
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn c in ExtGridView.Columns)
            {
                if (c.OptionsFilter.FilterBySortField == DefaultBoolean.True &&
                    c.FieldNameSortGroup == column.FieldName)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
