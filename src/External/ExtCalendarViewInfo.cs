/*
 * View info that passes the calendar's shared rounded background painter into
 * ExtCalendarPaintStyle when the paint style is created, linking the owning control's painter to
 * the day cells that draw with it.
 */
using DevExpress.XtraEditors.Controls;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    internal class ExtCalendarViewInfo : CalendarViewInfo
    {
        private readonly CachedRoundedBackgroundPainter _painter;

        public ExtCalendarViewInfo(CalendarControlBase owner, CachedRoundedBackgroundPainter painter) : base(owner)
        {
            _painter = painter;
        }

        protected override CalendarPaintStyle CreatePaintStyle()
        {
            return new ExtCalendarPaintStyle(this, _painter);
        }
    }
}
