using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// One finding of a validation: how serious it is, the property it is about, the object it
    /// was found on, and its message in the product's language.
    /// </summary>
    public interface IUIValidationResult
    {
        Severity Severity { get; }

        string PropertyName { get; }

        /// <summary>The screen that shows the finding; set by the screen before it asks for the text.</summary>
        UIViewType ScreenInError { get; set; }

        UIValidationCode PrimaryCode { get; }

        int SecondaryCode { get; }

        object UIObject { get; }

        string GetLocalisedText(IUIProductProfile productProfile);
    }
}
