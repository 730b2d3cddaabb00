// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    /// <summary>What an object painter draws: where, on which cache, in which state.</summary>
    public class ObjectInfoArgs
    {
        public ObjectInfoArgs()
        {
        }

        public ObjectInfoArgs(GraphicsCache cache, Rectangle bounds, ObjectState state)
        {
            Cache = cache;
            Bounds = bounds;
            State = state;
        }

        public GraphicsCache Cache { get; set; }

        public Graphics Graphics => Cache.Graphics;

        public Rectangle Bounds { get; set; }

        public ObjectState State { get; set; }
    }
}
