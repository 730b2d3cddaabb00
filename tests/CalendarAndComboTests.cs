/*
 * Tests the extended combo box and the two extended calendars against plain data. Order raises an
 * event after each property set, and ApplyBindingAndFormatting is given an Order and a property
 * name. This lets the tests check both directions: a pick in the control lands in the property,
 * and a new property value shows in the control. The combos are fed lists of key-value pairs or
 * triplets, show the values and report the key as SelectedValue. Calendar tests find a day's cell
 * by date in the calendar's ViewInfo and click its centre, after setting CurrentMonth and calling
 * Refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Calendar;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.External;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public enum Delivery
    {
        Post,
        Courier,
        Pickup
    }

    /// <summary>An order with a delivery kind and rostered days; it raises {Property}Changed for Mono's bindings.</summary>
    public class Order
    {
        /// <summary>
        /// The order starts as Courier, not the first member, so binding visibly moves the combo
        /// off its first item.
        /// </summary>
        private Delivery _delivery = Delivery.Courier;
        private List<DateTime> _days = new List<DateTime>();

        public event EventHandler DeliveryChanged;

        public event EventHandler DaysChanged;

        /// <summary>
        /// The event fires on every set, even when the value does not change.
        /// </summary>
        public Delivery Delivery { get => _delivery; set { _delivery = value; DeliveryChanged?.Invoke(this, EventArgs.Empty); } }

        /// <summary>
        /// Replacing the whole list raises DaysChanged, but adding to or removing from the list
        /// does not.
        /// </summary>
        public List<DateTime> Days { get => _days; set { _days = value; DaysChanged?.Invoke(this, EventArgs.Empty); } }
    }

    public class CalendarAndComboTests
    {
        private static readonly DateTime May = new DateTime(2024, 5, 1);

        /// <summary>
        /// Integer halving rounds down, so a 30-pixel-wide cell at X 10 has its centre at X 25.
        /// </summary>
        internal static Point Center(Rectangle bounds) => new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);

        internal static Rectangle CellOf(DevExpress.XtraEditors.Controls.CalendarControlBase calendar, DateTime date)
        {
            // Single throws unless exactly one laid-out cell has the date, so the date must be
            // visible in the current view.
            return calendar.ViewInfo.DayCells.Single(c => c.Date == date).Bounds;
        }

        private static ExtComboBox DeliveryCombo()
        {
            // A new combo on each call, so tests share no selection or binding.
            return new ExtComboBox
            {
                DataSource = new List<KeyValuePair<Delivery, string>>
                {
                    new KeyValuePair<Delivery, string>(Delivery.Post, "Post"),
                    new KeyValuePair<Delivery, string>(Delivery.Courier, "Courier"),
                    new KeyValuePair<Delivery, string>(Delivery.Pickup, "Pick-up")
                }
            };
        }

        [Fact]
        public void Combo_shows_the_values_of_its_pairs_and_binds_the_key_both_ways()
        {
            var order = new Order();
            var combo = DeliveryCombo();
            using (UserInput.Host(combo))
            {
                // Before binding, the combo shows its first pair's value.
                Assert.Equal("Post", combo.Text);
                combo.ApplyBindingAndFormatting(order, nameof(Order.Delivery));
                // Binding pulls the order's Courier into the combo straight away.
                Assert.Equal("Courier", combo.Text);
                Assert.Equal(Delivery.Courier, combo.SelectedValue);

                UserInput.Click(combo.MaskBox);
                Assert.True(combo.IsPopupOpen);
                // With the list open on Courier, Down and then Enter pick Pickup and close the
                // list, and the binding writes the pick to the order.
                UserInput.Key(combo.MaskBox, Keys.Down);
                UserInput.Key(combo.MaskBox, Keys.Enter);
                Assert.False(combo.IsPopupOpen);
                Assert.Equal(Delivery.Pickup, order.Delivery);

                // Setting the property raises DeliveryChanged, and the binding carries the new
                // value back into the combo.
                order.Delivery = Delivery.Post;
                Assert.Equal("Post", combo.Text);
            }
        }

        [Fact]
        public void Combo_lists_triplets_and_selects_them_by_key()
        {
            var combo = new ExtComboBox
            {
                DataSource = new[]
                {
                    new KeyValueTriplet<int, string, string>(1, "One", "the first"),
                    new KeyValueTriplet<int, string, string>(2, "Two", "the second")
                }
            };
            // SelectedValue is matched against each triplet's first element, and the second
            // element is what the combo shows as its text.
            combo.SelectedValue = 2;
            Assert.Equal("Two", combo.Text);
            Assert.Equal(2, combo.SelectedValue);
        }

        [Fact]
        public void Combo_selects_the_first_item_starting_with_the_typed_letter()
        {
            var combo = new ExtComboBox
            {
                SupportsFirstCharMatch = true,
                DataSource = new List<KeyValuePair<Enum, string>>
                {
                    new KeyValuePair<Enum, string>(Delivery.Post, "Post"),
                    new KeyValuePair<Enum, string>(Delivery.Courier, "Courier"),
                    new KeyValuePair<Enum, string>(Delivery.Pickup, "Pick-up")
                }
            };
            using (UserInput.Host(combo))
            {
                // C finds Courier. P then finds Post, the first of the two items that start with
                // P, rather than Pick-up.
                UserInput.Key(combo.MaskBox, Keys.C);
                Assert.Equal(Delivery.Courier, combo.SelectedValue);
                UserInput.Key(combo.MaskBox, Keys.P);
                Assert.Equal(Delivery.Post, combo.SelectedValue);
            }
        }

        [Fact]
        public void Combo_item_marked_with_a_backslash_shows_without_it_and_cannot_be_picked()
        {
            var combo = new ExtComboBox
            {
                DataSource = new List<KeyValuePair<int, string>>
                {
                    new KeyValuePair<int, string>(1, "Open"),
                    new KeyValuePair<int, string>(2, @"\Retired")
                }
            };
            // Index 1 is the backslash item, so the request leaves the selection at index 0, and
            // the list text drops the backslash.
            combo.SelectedIndex = 1;
            Assert.Equal(0, combo.SelectedIndex);
            Assert.Equal("Retired", combo.Properties.Items[1].ToString());
        }

        [Fact]
        public void Business_calendar_toggles_clicked_days_in_the_bound_selections()
        {
            var order = new Order();
            var calendar = new ExtBusinessCalendarControl();
            using (UserInput.Host(calendar))
            {
                // The binding is applied before the month is set, and the clicks below reach
                // order.Days through it.
                calendar.ApplyBindingAndFormatting(order, nameof(Order.Days));
                calendar.CurrentMonth = May;
                calendar.Refresh();
                // May.AddDays(9) is 10 May. The first click adds it to the bound list, and a
                // second click on the same cell removes it.
                UserInput.Click(calendar, Center(CellOf(calendar, May.AddDays(9))));
                Assert.Equal(new[] { May.AddDays(9) }, order.Days);
                UserInput.Click(calendar, Center(CellOf(calendar, May.AddDays(9))));
                Assert.Empty(order.Days);

                order.Days = new List<DateTime> { May.AddDays(19) };
                // Assigning a new list makes Selections that same list object, not a copy.
                Assert.Same(order.Days, calendar.Selections);
            }
        }

        [Fact]
        public void Business_calendar_refuses_days_before_its_minimum_and_of_other_months()
        {
            // MinDate is 5 May, so a click on 3 May is refused. The cell for 1 June, which is
            // shown in May's view, is refused as a day of another month.
            var calendar = new ExtBusinessCalendarControl { MinDate = May.AddDays(4) };
            using (UserInput.Host(calendar))
            {
                calendar.CurrentMonth = May;
                calendar.Refresh();
                UserInput.Click(calendar, Center(CellOf(calendar, May.AddDays(2))));
                UserInput.Click(calendar, Center(CellOf(calendar, May.AddMonths(1))));
                Assert.Empty(calendar.Selections);
            }
        }

        [Fact]
        public void Business_calendar_reports_each_move_to_another_month()
        {
            // CurrentMonth is set in the initializer before the handler is attached, so that
            // change is not counted.
            var calendar = new ExtBusinessCalendarControl { CurrentMonth = May };
            var moves = 0;
            calendar.MonthChanged += (s, e) => moves++;
            using (UserInput.Host(calendar))
            {
                // Moving to 21 May stays in the same month and raises no MonthChanged.
                calendar.CurrentMonth = May.AddDays(20);
                Assert.Equal(0, moves);
                // PageDown moves a month forward to 1 June, raises MonthChanged once and selects
                // no day.
                UserInput.Key(calendar, Keys.PageDown);
                Assert.Equal(May.AddMonths(1), calendar.CurrentMonth);
                Assert.Equal(1, moves);
                Assert.Empty(calendar.Selections);
            }
        }

        [Fact]
        public void Popup_calendar_draws_inset_rounded_cells_in_the_state_colours_when_it_has_a_cell_border()
        {
            // Each cell gets a 1-pixel black border with radius 6.
            var calendar = new ExtPopupCalendarControl { CellBorder = new Border(1, Color.Black, new BorderRadius(6)) };
            calendar.DateTime = May.AddDays(14);
            using (UserInput.Host(calendar))
            {
                var selected = calendar.CalendarAppearance.DayCellSelected.BackColor.ToArgb();
                using (var bitmap = Screen.Draw(calendar))
                {
                    var cell = CellOf(calendar, May.AddDays(14));
                    // With the border set, the selected colour fills the middle of the cell 3
                    // pixels below its top, but not the point 2 pixels in at the top-left corner,
                    // which the rounding leaves out.
                    Assert.Equal(selected, bitmap.GetPixel(Center(cell).X, cell.Y + 3).ToArgb());
                    Assert.NotEqual(selected, bitmap.GetPixel(cell.X + 2, cell.Y + 2).ToArgb());
                }

                calendar.CellBorder = Border.Empty;
                using (var bitmap = Screen.Draw(calendar))
                {
                    var cell = CellOf(calendar, May.AddDays(14));
                    // With Border.Empty, that same corner pixel takes the selected colour, so the
                    // fill reaches the cell's square edges.
                    Assert.Equal(selected, bitmap.GetPixel(cell.X + 2, cell.Y + 2).ToArgb());
                }
            }
        }
    }
}
