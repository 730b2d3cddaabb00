// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>The area a chart draws its series in.</summary>
    public abstract class Diagram
    {
    }
}
