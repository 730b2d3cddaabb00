// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    /// <summary>What describes one drawn element: where it is and the cache it is drawn with.</summary>
    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }

        public GraphicsCache Cache { get; set; }

        public ObjectState State { get; set; }

        public Graphics Graphics => Cache?.Graphics;
    }
}
