// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>Space kept on each side of an element, in pixels.</summary>
    public class RectangleIndents
    {
        internal RectangleIndents(int all)
        {
            Left = Top = Right = Bottom = all;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }
}
