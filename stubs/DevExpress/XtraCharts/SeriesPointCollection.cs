// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The points of a series, in the order of its data source.</summary>
    public class SeriesPointCollection : Collection<SeriesPoint>
    {
    }
}
