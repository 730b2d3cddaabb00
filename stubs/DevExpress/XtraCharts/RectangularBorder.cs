// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>The frame around the whole chart, drawn unless its Visibility is False.</summary>
    public class RectangularBorder
    {
        public DefaultBoolean Visibility { get; set; }
    }
}
