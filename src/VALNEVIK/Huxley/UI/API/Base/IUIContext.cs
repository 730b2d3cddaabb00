namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The context a screen runs in: where its saved layouts live (this version's, the reset
    /// snapshots, the previous version's) and the validation state of its edits.
    /// </summary>
    public interface IUIContext
    {
        IUIValidationContext Validation { get; }

        string GetSavedLayoutPath();

        string GetResetLayoutFilePath();

        string GetPreviousVersionSavedLayoutPath();
    }
}
