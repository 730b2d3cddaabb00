namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Tags a control for automated testing, and exposes the validation tip it shows.
    /// </summary>
    public interface IQAControl
    {
        string QAControlTag { get; set; }

        bool QAUseNameAsTag { get; set; }

        bool IsBlinkyVisible { get; set; }

        int BlinkyType { get; set; }

        string BlinkyMessage { get; set; }

        QAControlName QAControlType { get; }
    }
}
