// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The custom labels of an axis.</summary>
    public class CustomAxisLabelCollection : Collection<CustomAxisLabel>
    {
        public void AddRange(CustomAxisLabel[] labels)
        {
            foreach (var label in labels)
            {
                Add(label);
            }
        }
    }
}
