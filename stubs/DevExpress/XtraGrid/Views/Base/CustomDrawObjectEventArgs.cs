// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A part of the view about to be drawn, with what describes it (Info) and what draws it (Painter).</summary>
    public class CustomDrawObjectEventArgs : CustomDrawEventArgs
    {
        public CustomDrawObjectEventArgs(GraphicsCache cache, ObjectPainter painter, ObjectInfoArgs info, AppearanceObject appearance)
            : base(cache, info.Bounds, appearance)
        {
            Painter = painter;
            Info = info;
        }

        public ObjectPainter Painter { get; }

        public ObjectInfoArgs Info { get; }
    }
}
