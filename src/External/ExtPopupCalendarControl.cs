/*
 * Popup calendar that builds the Ext view info and painter chain and owns the rounded background
 * painter that all day cells share. It holds the settings those painters read,
 * ShowWeekDaysSeperator for the weekday separator and CellBorder for day-cell backgrounds, and it
 * disposes the shared painter when it is disposed.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.ViewInfo;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtPopupCalendarControl : PopupCalendarControl
    {
        private CachedRoundedBackgroundPainter _dayCellPainter;
        public new CalendarFooterViewInfo Footer => base.ViewInfo.Footer as CalendarFooterViewInfo;

        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            // A new painter is created with each view info and kept in this field so Dispose can
            // release it.
            _dayCellPainter = new CachedRoundedBackgroundPainter();
            return new ExtCalendarViewInfo(this, _dayCellPainter);
        }

        protected override BaseControlPainter CreatePainter()
        {
            return new ExtCalendarPainter();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _dayCellPainter != null)
            {
                _dayCellPainter.Dispose();
            }

            base.Dispose(disposing);
        }

        [Browsable(true)]
        [DefaultValue(true)]
        public bool ShowWeekDaysSeperator { get; set; } = true;

        [Browsable(false)]
        public Border CellBorder { get; set; } = Border.Default();
    }
}
