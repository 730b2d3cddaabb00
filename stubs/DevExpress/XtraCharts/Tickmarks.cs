// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>
    /// The marks at an axis' labels, drawn while Visible; the plain drawing has no minor marks
    /// between them.
    /// </summary>
    public class Tickmarks
    {
        public bool Visible { get; set; } = true;

        public bool MinorVisible { get; set; } = true;
    }
}
