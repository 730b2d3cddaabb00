// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>The labels of a series' points, shown when the series' LabelsVisibility is True.</summary>
    public class SeriesLabelBase
    {
    }

    /// <summary>Bar labels; LineVisibility is kept, the plain drawing puts each label right at its bar.</summary>
    public class SideBySideBarSeriesLabel : SeriesLabelBase, ISupportInitialize
    {
        public DefaultBoolean LineVisibility { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
