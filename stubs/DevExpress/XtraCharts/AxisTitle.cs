// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>The title of an axis, drawn beyond its labels, centred along it, when its Visibility is True.</summary>
    public class AxisTitle
    {
        public string Text { get; set; } = string.Empty;

        public DefaultBoolean Visibility { get; set; }
    }
}
