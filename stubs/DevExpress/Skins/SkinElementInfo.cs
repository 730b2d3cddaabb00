// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.Skins
{
    /// <summary>A skin element to be drawn in bounds.</summary>
    public class SkinElementInfo
    {
        public SkinElementInfo(SkinElement element, Rectangle bounds)
        {
            Element = element;
            Bounds = bounds;
        }

        public SkinElement Element { get; }

        public Rectangle Bounds { get; }
    }
}
