// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Gives the editors' texts; Active is the one in use (English here).</summary>
    public class Localizer
    {
        private static readonly Dictionary<StringId, string> Texts = new Dictionary<StringId, string>
        {
            { StringId.FilterGroupAnd, "And" },
            { StringId.FilterGroupOr, "Or" },
            { StringId.FilterGroupNotAnd, "Not And" },
            { StringId.FilterGroupNotOr, "Not Or" },
            { StringId.FilterMenuConditionAdd, "Add Condition" },
            { StringId.FilterMenuGroupAdd, "Add Group" },
            { StringId.FilterMenuClearAll, "Clear All" },
            { StringId.FilterMenuRowRemove, "Remove Group" },
            { StringId.FilterEmptyEnter, "<enter a value>" },
            { StringId.FilterClauseEquals, "Equals" },
            { StringId.FilterClauseDoesNotEqual, "Does not equal" },
            { StringId.FilterClauseGreater, "Is greater than" },
            { StringId.FilterClauseGreaterOrEqual, "Is greater than or equal to" },
            { StringId.FilterClauseLess, "Is less than" },
            { StringId.FilterClauseLessOrEqual, "Is less than or equal to" },
            { StringId.FilterClauseBetween, "Is between" },
            { StringId.FilterClauseNotBetween, "Is not between" },
            { StringId.FilterClauseContains, "Contains" },
            { StringId.FilterClauseBeginsWith, "Begins with" },
            { StringId.FilterClauseLike, "Is like" },
            { StringId.FilterClauseNotLike, "Is not like" },
            { StringId.FilterClauseAnyOf, "Is any of" },
            { StringId.FilterClauseNoneOf, "Is none of" },
            { StringId.FilterClauseIsNull, "Is blank" },
            { StringId.FilterClauseIsNotNull, "Is not blank" }
        };

        public static Localizer Active { get; set; } = new Localizer();

        public virtual string GetLocalizedString(StringId id)
        {
            return Texts.TryGetValue(id, out var text) ? text : id.ToString();
        }
    }
}
