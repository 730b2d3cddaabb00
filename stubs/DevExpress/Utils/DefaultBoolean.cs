// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils
{
    /// <summary>A setting that can also be left to its default.</summary>
    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }
}
