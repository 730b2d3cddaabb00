// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>How serious an error shown beside a value is.</summary>
    public enum ErrorType
    {
        None,
        Default,
        Information,
        Warning,
        Critical
    }
}
