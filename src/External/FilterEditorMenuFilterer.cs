/*
 * Hides entries in the grid filter editor's popup menus. Column menus drop the grid's internal
 * drill-down, validation and delete columns. Group menus drop the add-group, remove-row and
 * clear-all commands. Clause menus drop operators that don't suit the clause column's type.
 */
using System;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public static class FilterEditorMenuFilterer
	{
		public static void FilterColumnMenu(PopupMenuShowingEventArgs e)
		{
			if (e == null || e.Menu == null)
				return;

			// Items are matched on their visible caption, so a user column captioned like one of
			// these names is hidden as well. Every other item is set visible again.
			foreach(DXMenuItem item in e.Menu.Items)
				item.Visible = !string.Equals(item.Caption, ExtGridView.DrillDownColumnName)
					  && !string.Equals(item.Caption, ExtGridView.ValidationBlinkyColumnName)
					  && !string.Equals(item.Caption, ExtGridView.DeleteColumnName);
		}

		public static void FilterGroupMenu(PopupMenuShowingEventArgs e)
		{
			if (e == null || e.Menu == null)
				return;

			foreach (DXMenuItem item in e.Menu.Items)
			{
				// Captions are compared with the active localizer's strings, so the matching
				// follows the current UI language.
				if (string.Equals(item.Caption, Localizer.Active.GetLocalizedString(StringId.FilterMenuGroupAdd))
					|| string.Equals(item.Caption, Localizer.Active.GetLocalizedString(StringId.FilterMenuRowRemove))
					|| string.Equals(item.Caption, Localizer.Active.GetLocalizedString(StringId.FilterMenuClearAll)))
					item.Visible = false;
			}
		}

		public static void FilterClauseMenu(PopupMenuShowingEventArgs e, ClauseNode clauseNode)
		{
			if (e == null || e.Menu == null || clauseNode == null)
				return;

			// If the edited property is not a FilterColumn, the menu is left untouched.
			var filterColumn = clauseNode.GetPropertyForEditing() as FilterColumn;
			if (filterColumn == null)
				return;

			foreach (DXMenuItem item in e.Menu.Items)
			{
				if (item.Tag != null)
				{
					// Only items that carry a Tag are treated as operator items, and the cast
					// assumes that Tag is a ClauseType.
					var clauseType = (ClauseType) item.Tag;
					// && binds tighter than ||, so this reads: string columns lose the range, list
					// and Like operators, or DateTime and DateTime? columns lose AnyOf and NoneOf.
					if (filterColumn.ColumnType == typeof(string) && 
							  	(
									clauseType == ClauseType.Between
									|| clauseType == ClauseType.AnyOf
									|| clauseType == ClauseType.Less
									|| clauseType == ClauseType.LessOrEqual
									|| clauseType == ClauseType.Greater
									|| clauseType == ClauseType.GreaterOrEqual
									|| clauseType == ClauseType.NotBetween
									|| clauseType == ClauseType.NoneOf
									|| clauseType == ClauseType.Like
									|| clauseType == ClauseType.NotLike
								)
							  || (	filterColumn.ColumnType == typeof(DateTime) 
									|| filterColumn.ColumnType == typeof(DateTime?))
							  		&& (clauseType == ClauseType.AnyOf
							  			|| clauseType == ClauseType.NoneOf
							  		)
						)
						item.Visible = false;

					// Decimal and double columns, nullable or not, lose the null tests and the
					// list operators.
					if (filterColumn.ColumnType == typeof(decimal) 
								|| filterColumn.ColumnType == typeof(decimal?)
				      			|| filterColumn.ColumnType == typeof(double) 
								|| filterColumn.ColumnType == typeof(double?) )
					{
						if(clauseType == ClauseType.IsNull 
							|| clauseType == ClauseType.IsNotNull
							|| clauseType == ClauseType.AnyOf
							|| clauseType == ClauseType.NoneOf
						)
							item.Visible = false;
					}

					if (filterColumn.ColumnType == typeof(bool) || filterColumn.ColumnType == typeof(bool?))
					{
						// bool and bool? columns both lose the range, list and Like operators.
						// IsNull and IsNotNull stay visible for either type.
						if (
							!(filterColumn.ColumnType == typeof(bool) && clauseType == ClauseType.IsNull)
							&& !(filterColumn.ColumnType == typeof(bool) &&  clauseType == ClauseType.IsNotNull)
							&& (
								 	clauseType == ClauseType.Between
									|| clauseType == ClauseType.AnyOf
									|| clauseType == ClauseType.Less
									|| clauseType == ClauseType.LessOrEqual
									|| clauseType == ClauseType.Greater
									|| clauseType == ClauseType.GreaterOrEqual
									|| clauseType == ClauseType.NotBetween
									|| clauseType == ClauseType.NoneOf
									|| clauseType == ClauseType.Like
									|| clauseType == ClauseType.NotLike
							   )
							) item.Visible = false;
					}
				}
			}
		}
	}
}
