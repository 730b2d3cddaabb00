// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraLayout.Utils
{
    /// <summary>
    /// Space kept between a layout item's edges and its control.
    /// </summary>
    public struct Padding
    {
        public Padding(int all)
        {
            Left = Top = Right = Bottom = all;
        }

        public int Left { get; }

        public int Top { get; }

        public int Right { get; }

        public int Bottom { get; }
    }
}
