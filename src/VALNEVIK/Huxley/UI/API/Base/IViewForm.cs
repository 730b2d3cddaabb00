namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A form that shows one view of the application.
    /// </summary>
    public interface IViewForm
    {
        UIViewType UIViewType { get; }

        bool IsActiveForm { get; }
    }
}
