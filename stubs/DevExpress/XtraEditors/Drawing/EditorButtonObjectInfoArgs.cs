// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>What a button painter draws: where, on which graphics, in which state.</summary>
    public class EditorButtonObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(GraphicsCache cache, Rectangle bounds, ObjectState state)
        {
            Cache = cache;
            Bounds = bounds;
            State = state;
        }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public Rectangle Bounds { get; }

        public ObjectState State { get; }
    }
}
