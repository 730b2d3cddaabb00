// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler
{
    /// <summary>
    /// A month calendar for picking days: Init is called once when it is made, then its controller
    /// (CreateController), which is told each time another month is shown. Each day cell is
    /// offered to CustomDrawDayNumberCell before it is drawn; a click on a day commits it.
    /// StartDate and EndDate are the first and last day of the month shown.
    /// </summary>
    public class DateNavigator : CalendarControlBase
    {
        private readonly DateNavigatorControllerBase _controller;

        public DateNavigator()
        {
            Init();
            _controller = CreateController();
            _controller?.UpdateDatesMap();
        }

        public event CustomDrawDayNumberCellEventHandler CustomDrawDayNumberCell;

        /// <summary>Holidays are drawn highlighted (no holidays are known here).</summary>
        [DefaultValue(true)]
        public bool HighlightHolidays { get; set; } = true;

        /// <summary>Several days can be selected at once.</summary>
        [DefaultValue(true)]
        public bool Multiselect { get; set; } = true;

        public DateTime StartDate => ShownMonth;

        public DateTime EndDate => ShownMonth.AddMonths(1).AddDays(-1);

        public void RaiseCustomDrawDayNumberCell(CustomDrawDayNumberCellEventArgs e)
        {
            CustomDrawDayNumberCell?.Invoke(this, e);
        }

        /// <summary>Sets the navigator up; called once, from the constructor.</summary>
        protected virtual void Init()
        {
        }

        protected override BaseControlPainter CreatePainter()
        {
            return new DateNavigatorPainterBase();
        }

        protected virtual DateNavigatorControllerBase CreateController()
        {
            return new DateNavigatorControllerWin(this);
        }

        internal override void OnShownMonthChanged()
        {
            base.OnShownMonthChanged();
            _controller?.UpdateDatesMap();
        }
    }
}
