// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils
{
    /// <summary>A tool tip made of several items; this stand-in holds no items.</summary>
    public class SuperToolTip
    {
    }
}
