/*
 * Builds a page of popup editors stacked in one column. A Shipment instance backs a delivery combo
 * bound to Method and a business calendar bound to Days. A label under the calendar shows either
 * the picked-day count or the shown month. AddRow places each captioned row below the last, so
 * rows appear in call order and the booking editors follow the shipment ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;

namespace Huxley.UI.Controls.Example
{
    public enum DeliveryMethod
    {
        Post,
        Courier,
        Pickup
    }

    /// <summary>
    /// A shipment: how it is delivered and the days the courier may come (days of next month
    /// only). Its setters raise {Property}Changed, which Mono's bindings follow.
    /// </summary>
    public class Shipment
    {
        private DeliveryMethod _method = DeliveryMethod.Courier;
        private List<DateTime> _days = new List<DateTime>();

        public event EventHandler MethodChanged;

        public event EventHandler DaysChanged;

        public DeliveryMethod Method { get => _method; set { _method = value; MethodChanged?.Invoke(this, EventArgs.Empty); } }

        public List<DateTime> Days { get => _days; set { _days = value; DaysChanged?.Invoke(this, EventArgs.Empty); } }

        /// <summary>
        /// The first of this month plus one month, so in December it rolls to January of the next
        /// year through AddMonths.
        /// </summary>
        public static DateTime FirstDay => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);

        /// <summary>
        /// The first of the month after next, minus one day, gives the last day of next month
        /// whatever its length.
        /// </summary>
        public static DateTime LastDay => FirstDay.AddMonths(1).AddDays(-1);
    }

    /// <summary>
    /// The page of the editors with a popup: a delivery combo, the courier's days, and the date,
    /// calculator and popup-container editors.
    /// </summary>
    public partial class PopupEditorsPage : UserControl
    {
        private readonly Shipment _shipment = new Shipment();
        private readonly Label _days = new Label { AutoSize = true };
        /// <summary>
        /// Y position of the next row; only AddRow advances it.
        /// </summary>
        private int _top = 10;

        public PopupEditorsPage()
        {
            var method = new ExtComboBox { Name = "Method", Width = 160 };
            method.DataSource = new List<KeyValuePair<DeliveryMethod, string>>
            {
                new KeyValuePair<DeliveryMethod, string>(DeliveryMethod.Post, "Post"),
                new KeyValuePair<DeliveryMethod, string>(DeliveryMethod.Courier, "Courier"),
                new KeyValuePair<DeliveryMethod, string>(DeliveryMethod.Pickup, @"\Pick-up (closed)")
            };
            method.ApplyBindingAndFormatting(_shipment, nameof(Shipment.Method));
            AddRow("Delivery", method);

            // Min and max confine picks to next month, and the calendar opens on that month.
            var days = new ExtBusinessCalendarControl { Name = "Days", MinDate = Shipment.FirstDay, MaxDate = Shipment.LastDay, CurrentMonth = Shipment.FirstDay };
            days.ApplyBindingAndFormatting(_shipment, nameof(Shipment.Days));
            days.SelectionChanged += (s, e) => ShowDays();
            // This and ShowDays both write the same label, so whichever event fired last decides
            // its text.
            days.MonthChanged += (s, e) => _days.Text = "Showing " + days.CurrentMonth.ToString("MMMM yyyy");
            AddRow("Courier days", days);
            AddRow(string.Empty, _days);
            // Sets the label before any selection; Days starts empty, so it shows 0.
            ShowDays();

            // Called last so its rows continue from the current _top, below the shipment rows.
            AddBookingEditors();
        }

        private void ShowDays()
        {
            _days.Text = _shipment.Days.Count + " day(s) picked";
        }

        /// <summary>Puts a captioned control under the previous one.</summary>
        private void AddRow(string caption, Control control)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, _top + 4), AutoSize = true });
            control.Location = new Point(120, _top);
            Controls.Add(control);
            // Leaves an 8-pixel gap between rows.
            _top += control.Height + 8;
        }
    }
}
