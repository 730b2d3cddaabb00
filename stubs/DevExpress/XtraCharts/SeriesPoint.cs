// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>One point of a series: its argument and its values.</summary>
    public class SeriesPoint
    {
        public SeriesPoint(string argument, params double[] values)
        {
            Argument = argument;
            Values = values;
        }

        public string Argument { get; }

        public double[] Values { get; }
    }
}
