namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A text control that says whether its spelling is checked while the user types.
    /// </summary>
    public interface IStandardSpellCheckerOptions
    {
        bool CheckSpellingAsYouType { get; set; }
    }
}
