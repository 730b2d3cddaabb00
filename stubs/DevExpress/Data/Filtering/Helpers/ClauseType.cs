// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>The kinds of comparison a filter editor's condition can make.</summary>
    public enum ClauseType
    {
        Equals,
        DoesNotEqual,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        Between,
        NotBetween,
        Contains,
        BeginsWith,
        Like,
        NotLike,
        AnyOf,
        NoneOf,
        IsNull,
        IsNotNull
    }
}
