// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The texts of the editors' menus (those of the filter editor here).</summary>
    public enum StringId
    {
        FilterGroupAnd,
        FilterGroupOr,
        FilterGroupNotAnd,
        FilterGroupNotOr,
        FilterMenuConditionAdd,
        FilterMenuGroupAdd,
        FilterMenuClearAll,
        FilterMenuRowRemove,
        FilterEmptyEnter,
        FilterClauseEquals,
        FilterClauseDoesNotEqual,
        FilterClauseGreater,
        FilterClauseGreaterOrEqual,
        FilterClauseLess,
        FilterClauseLessOrEqual,
        FilterClauseBetween,
        FilterClauseNotBetween,
        FilterClauseContains,
        FilterClauseBeginsWith,
        FilterClauseLike,
        FilterClauseNotLike,
        FilterClauseAnyOf,
        FilterClauseNoneOf,
        FilterClauseIsNull,
        FilterClauseIsNotNull
    }
}
