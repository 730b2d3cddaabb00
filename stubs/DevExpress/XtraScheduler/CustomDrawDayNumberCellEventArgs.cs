// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Calendar;

namespace DevExpress.XtraScheduler
{
    /// <summary>A day cell of a date navigator is about to be drawn; a handler that draws it sets Handled.</summary>
    public class CustomDrawDayNumberCellEventArgs : EventArgs
    {
        private readonly CalendarCellViewInfo _cell;

        public CustomDrawDayNumberCellEventArgs(GraphicsCache cache, CalendarCellViewInfo cell, SkinElementInfo skinInfo)
        {
            Cache = cache;
            _cell = cell;
            SkinElementInfo = skinInfo;
        }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public DateTime Date => _cell.Date;

        public Rectangle Bounds => _cell.Bounds;

        /// <summary>The look the cell is drawn with when no handler draws it.</summary>
        public AppearanceObject Style => _cell.Appearance;

        public SkinElementInfo SkinElementInfo { get; }

        public bool Handled { get; set; }
    }

    public delegate void CustomDrawDayNumberCellEventHandler(object sender, CustomDrawDayNumberCellEventArgs e);
}
