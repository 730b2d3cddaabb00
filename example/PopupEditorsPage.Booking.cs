using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace Huxley.UI.Controls.Example
{
    /// <summary>
    /// A booking: it starts on a required date no earlier than 2020 and may end on a date; its
    /// deposit lies between 0 and 5,000 with two decimals, and it seats 1 to 20 guests.
    /// </summary>
    public class Booking : IUIObject
    {
        private DateTime _start = DateTime.Today;
        private DateTime? _end;
        private decimal _deposit = 250m;
        private int _guests = 4;

        public event EventHandler StartChanged;

        public event EventHandler EndChanged;

        public event EventHandler DepositChanged;

        public event EventHandler GuestsChanged;

        public DateTime Start { get => _start; set { _start = value; StartChanged?.Invoke(this, EventArgs.Empty); } }

        public DateTime? End { get => _end; set { _end = value; EndChanged?.Invoke(this, EventArgs.Empty); } }

        public decimal Deposit { get => _deposit; set { _deposit = value; DepositChanged?.Invoke(this, EventArgs.Empty); } }

        /// <summary>More than 20 guests is refused by the venue's own check.</summary>
        public int Guests
        {
            get => _guests;
            set
            {
                if (value > 20)
                {
                    throw new HuxleyDataException(HuxleyDataException.DomainErrorCodes.NumericOutsideValidRange);
                }

                _guests = value;
                GuestsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            var t = typeof(Booking);
            return new IUIBusinessRuleDescriptor[]
            {
                new Rule(t, nameof(Start), "DateTimeRequired"),
                new Rule(t, nameof(Deposit), "DecimalMinValue", "0"),
                new Rule(t, nameof(Deposit), "DecimalMaxValue", "5000"),
                new Rule(t, nameof(Deposit), "DecimalPrecision", "2"),
                new Rule(t, nameof(Guests), "IntegerNotZero")
            };
        }
    }

    public partial class PopupEditorsPage
    {
        private readonly Booking _booking = new Booking();

        /// <summary>Adds the date, calculator and popup-container editors.</summary>
        private void AddBookingEditors()
        {
            // The host switches the skin on for its main window.
            ((SkinConfiguration)HuxleyBehaviorFactory.Instance.SkinConfiguration).ScreensOn.Add(typeof(MainWindow));

            var start = new ExtDateEdit { Name = "Start", Width = 120, MinDateRestriction = new DateTime(2020, 1, 1) };
            start.ApplyBindingAndFormatting(_booking, nameof(Booking.Start));
            start.Properties.BeforePopup += (s, e) =>
                ((ExtPopupDateEditForm)start.GetPopupEditForm()).Calendar.CellBorder = new Border(1, Color.SteelBlue, new BorderRadius(5));
            AddRow("Starts", start);

            var end = new ExtDateEdit { Name = "End", Width = 120, DateTimeKind = DateTimeKind.Local };
            end.ApplyBindingAndFormatting(_booking, nameof(Booking.End));
            // Mono's Binding writes null as DBNull, which a Nullable<T> property does not take, and
            // formats a null End as DBNull, which it then parses back as it is.
            end.DataBindings[0].DataSourceNullValue = null;
            end.DataBindings[0].Parse += (s, e) => e.Value = e.Value == DBNull.Value ? null : e.Value;
            AddRow("Ends", end);

            var deposit = new ExtCalculatorControl { Name = "Deposit", Width = 120 };
            deposit.ApplyBindingAndFormatting(_booking, nameof(Booking.Deposit));
            AddRow("Deposit", deposit);

            var guests = new ExtCalculatorControl { Name = "Guests", Width = 120 };
            // A count, not an amount: the mask the binding builds follows this format.
            guests.Properties.DisplayFormat.FormatString = "n0";
            guests.ApplyBindingAndFormatting(_booking, nameof(Booking.Guests));
            // Mono's Binding constructor drops formattingEnabled, and with it BindingComplete.
            guests.DataBindings[0].FormattingEnabled = true;
            AddRow("Guests", guests);

            var venues = new ListBox { Dock = DockStyle.Fill, Items = { "Harbour room", "Garden terrace", "Loft" } };
            var container = new PopupContainerControl { Size = new Size(180, 90), Controls = { venues } };
            var venue = new ExtPopupContainerEdit { Name = "Venue", Width = 180, SearchMenuText = "Find venue" };
            venue.Properties.PopupControl = container;
            venues.Click += (s, e) =>
            {
                venue.EditValue = venues.SelectedItem;
                venue.ClosePopup();
            };
            venue.SearchMenuClick += (s, e) => venue.ShowPopup();
            AddRow("Venue", venue);
        }
    }
}
