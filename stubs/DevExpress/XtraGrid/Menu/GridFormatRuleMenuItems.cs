// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.FormatRule.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.FilterEditor;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>
    /// The items of a column's conditional formatting submenu: "Highlight Cell Rules" (rules
    /// that highlight the column's cells whose row meets a condition, one item per kind of
    /// comparison, tagged with its StringId, edited in the rule dialog that InitEditors
    /// prepares over the fields GetFilterColumns gives) and clearing the column's rules.
    /// </summary>
    public class GridFormatRuleMenuItems
    {
        internal const string HighlightCellRulesCaption = "Highlight Cell Rules";
        private readonly GridView _view;
        private readonly GridColumn _column;
        private readonly DXMenuItemCollection _collection;

        public GridFormatRuleMenuItems(GridView view, GridColumn column, DXMenuItemCollection collection)
        {
            _view = view;
            _column = column;
            _collection = collection;
            var highlight = new DXSubMenuItem(HighlightCellRulesCaption);
            foreach (var (id, clause) in new[]
                     {
                         (StringId.FilterClauseGreater, ClauseType.Greater), (StringId.FilterClauseLess, ClauseType.Less),
                         (StringId.FilterClauseBetween, ClauseType.Between), (StringId.FilterClauseEquals, ClauseType.Equals),
                         (StringId.FilterClauseContains, ClauseType.Contains)
                     })
            {
                highlight.Items.Add(new DXMenuItem(Localizer.Active.GetLocalizedString(id) + "...", (s, e) => EditRule(clause)) { Tag = id });
            }

            collection.Add(highlight);
            collection.Add(new DXMenuItem("Clear Rules from This Column", (s, e) => ClearRules())
            {
                Enabled = view.FormatConditions.Any(c => c.Column == column),
                BeginGroup = true
            });
        }

        /// <summary>The number of items added.</summary>
        public int Count => _collection.Count;

        /// <summary>Prepares the rule dialog once its editors exist.</summary>
        protected virtual void InitEditors(object sender, FormatRuleEditFormBase form)
        {
        }

        /// <summary>The fields the rule's condition can test: the view's shown columns.</summary>
        protected virtual FilterColumnCollection GetFilterColumns()
        {
            var columns = new FilterColumnCollection();
            foreach (var column in _view.VisibleColumns)
            {
                columns.Add(new GridFilterColumn(column));
            }

            return columns;
        }

        private void EditRule(ClauseType clause)
        {
            var start = clause == ClauseType.Contains ? "Contains([" + _column.FieldName + "], null)"
                : clause == ClauseType.Between ? "[" + _column.FieldName + "] Between(null, null)"
                : "[" + _column.FieldName + "] " + (clause == ClauseType.Greater ? ">" : clause == ClauseType.Less ? "<" : "=") + " null";
            using (var form = new FormatRuleEditFormBase(GetFilterColumns(), CriteriaOperator.Parse(start)))
            {
                InitEditors(this, form);
                if (form.ShowDialog(_view.GridControl?.FindForm()) != DialogResult.OK)
                {
                    return;
                }

                var condition = new StyleFormatCondition { Column = _column, Criteria = form.Criteria };
                condition.Appearance.BackColor = Color.FromArgb(255, 199, 206);
                condition.Appearance.ForeColor = Color.FromArgb(156, 0, 6);
                _view.FormatConditions.Add(condition);
            }
        }

        private void ClearRules()
        {
            foreach (var condition in _view.FormatConditions.Where(c => c.Column == _column).ToList())
            {
                _view.FormatConditions.Remove(condition);
            }
        }
    }
}
