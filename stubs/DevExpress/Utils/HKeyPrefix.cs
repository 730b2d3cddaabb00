// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils
{
    /// <summary>How an ampersand in a text is drawn.</summary>
    public enum HKeyPrefix
    {
        Default,
        None,
        Show,
        Hide
    }
}
