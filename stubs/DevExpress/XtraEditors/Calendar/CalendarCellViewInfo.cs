// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>One day cell of a calendar as calculated for a paint: its date, place, states and look.</summary>
    public class CalendarCellViewInfo
    {
        internal CalendarCellViewInfo(DateTime date, Rectangle bounds)
        {
            Date = date;
            Bounds = bounds;
            TextBounds = bounds;
            Text = date.Day.ToString();
        }

        public DateTime Date { get; }

        public string Text { get; }

        public Rectangle Bounds { get; }

        public Rectangle TextBounds { get; }

        public bool Today { get; internal set; }

        public bool Selected { get; internal set; }

        /// <summary>The mouse is over the cell.</summary>
        public bool IsHighlighted { get; internal set; }

        public bool IsPressed { get; internal set; }

        /// <summary>The day is in the month shown.</summary>
        public bool IsActive { get; internal set; }

        /// <summary>The day cannot be picked.</summary>
        public bool IsDisabled { get; set; }

        /// <summary>The cell's own look for this paint.</summary>
        public AppearanceObject Appearance { get; set; }
    }
}
