// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>What happens to a value that does not fit: a message, nothing, or the exception thrown on.</summary>
    public enum ExceptionMode
    {
        DisplayError,
        Ignore,
        NoAction,
        ThrowException
    }
}
