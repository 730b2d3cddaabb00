/*
 * Skin paint style that supplies the custom day-cell and calendar-object painters. Each read of
 * DayCellPainter or CalendarPainter builds a new painter, but every day-cell painter shares the
 * one background painter given to the constructor.
 */
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    internal class ExtCalendarPaintStyle : CalendarPaintStyleSkin
    {
        private readonly CachedRoundedBackgroundPainter _painter;

        public ExtCalendarPaintStyle(CalendarViewInfoBase viewInfo, CachedRoundedBackgroundPainter painter) : base(viewInfo)
        {
            _painter = painter;
        }

        protected override CalendarCellPainter DayCellPainter => new ExtDayCellPainter(_painter);

        protected override CalendarObjectPainter CalendarPainter => new ExtCalendarObjectPainter();
    }
}
