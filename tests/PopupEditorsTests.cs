/*
 * Drives the library's popup editors (date edit, calculator, popup container) with simulated user
 * input and checks what reaches the bound objects and what the user sees. Booking and BillRecord
 * serve as binding sources that raise a change event per property; BillRecord also returns
 * business rules from GetObjectRules, and the calculator tests check the effects that match them:
 * clamping, rounding and a mandatory flag. MenuRecorder is set as the menu manager to capture the
 * context menu an editor builds. The main test class switches the thread to en-US for each test
 * and restores the earlier culture afterwards, and the skin test class resets the global skin on
 * dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>A booking with a start and an optional end date; it raises {Property}Changed for Mono's bindings.</summary>
    public class Booking
    {
        /// <summary>
        /// The initial start, which the date tests expect to get back when input is refused.
        /// </summary>
        private DateTime _start = new DateTime(2020, 6, 15);
        /// <summary>
        /// End is nullable, so the delete test can write null to it.
        /// </summary>
        private DateTime? _end = new DateTime(2020, 6, 20);

        /// <summary>
        /// The per-property Changed events let the bindings notice values set through the setters.
        /// </summary>
        public event EventHandler StartChanged;

        public event EventHandler EndChanged;

        /// <summary>
        /// The setter raises its event every time, even when the value does not change.
        /// </summary>
        public DateTime Start { get => _start; set { _start = value; StartChanged?.Invoke(this, EventArgs.Empty); } }

        public DateTime? End { get => _end; set { _end = value; EndChanged?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>An invoice whose amount lies between 0 and 1000 with two decimals, and whose units its own check limits.</summary>
    public class BillRecord : IUIObject
    {
        /// <summary>
        /// The starting amount; the calculator tests expect 12.5 back whenever a typed value is
        /// refused.
        /// </summary>
        private decimal _amount = 12.5m;
        /// <summary>
        /// The starting units, which must survive the refused value 13.
        /// </summary>
        private int _units = 5;

        public event EventHandler AmountChanged;

        public event EventHandler UnitsChanged;

        public decimal Amount { get => _amount; set { _amount = value; AmountChanged?.Invoke(this, EventArgs.Empty); } }

        /// <summary>Refuses 13, as a business check would.</summary>
        public int Units
        {
            get => _units;
            set
            {
                // Throwing before the assignment leaves _units and the event untouched; the range
                // test expects the control to turn this exception into the Numeric range message.
                if (value == 13) throw new HuxleyDataException(HuxleyDataException.DomainErrorCodes.NumericOutsideValidRange);
                _units = value;
                UnitsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each rule names the type and property it applies to; Amount's minimum, maximum and
        /// precision rules match what the calculator tests check, clamping to 1000 and rounding to
        /// two decimals, and Units has no range rule, so only its setter stops 13.
        /// </summary>
        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            var t = typeof(BillRecord);
            return new IUIBusinessRuleDescriptor[]
            {
                new Rule(t, nameof(Amount), "DecimalMinValue", "0"),
                new Rule(t, nameof(Amount), "DecimalMaxValue", "1000"),
                new Rule(t, nameof(Amount), "DecimalNotZero"),
                new Rule(t, nameof(Amount), "DecimalPrecision", "2"),
                new Rule(t, nameof(Units), "IntegerNotZero")
            };
        }
    }

    /// <summary>A second kind of view, for the skin configuration.</summary>
    internal class OtherView : ViewWindow
    {
    }

    /// <summary>Keeps the menu an editor hands over, after the library's manager (when given) has shown it.</summary>
    internal class MenuRecorder : IDXMenuManager
    {
        /// <summary>
        /// An optional manager to pass the menu on to; when it is null the menu is only recorded,
        /// not shown.
        /// </summary>
        private readonly IDXMenuManager _manager;

        public MenuRecorder(IDXMenuManager manager = null)
        {
            _manager = manager;
        }

        public DXPopupMenu Menu { get; private set; }

        /// <summary>
        /// Shows the menu through the wrapped manager first, then keeps it so a test can read its
        /// items and choose one.
        /// </summary>
        public void ShowPopupMenu(DXPopupMenu menu, Control control, Point pos)
        {
            _manager?.ShowPopupMenu(menu, control, pos);
            Menu = menu;
        }

        public void DisposeManager()
        {
        }

        /// <summary>
        /// Returns this same instance, so the recorded Menu stays reachable whatever form a clone
        /// is asked for.
        /// </summary>
        public IDXMenuManager Clone(Form newForm) => this;
    }

    public class PopupEditorsTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the thread's culture
        /// from before the switch to en-US, and Dispose puts it back.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public PopupEditorsTests()
        {
            // The expected texts, such as month/day/year dates and the English messages, assume
            // en-US formatting.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
        }

        /// <summary>Types the text over the whole of the editor's text, as the user does after tabbing in.</summary>
        private static void Enter(TextEdit editor, string text)
        {
            UserInput.Focus(editor);
            editor.SelectAll();
            UserInput.Type(editor.MaskBox, text);
        }

        private static void KeyDown(Control editor, Keys keyData)
        {
            // Calls the protected Control.OnKeyDown on the editor itself through reflection rather
            // than through its MaskBox, so the key chord reaches the editor's key handling with no
            // character typed.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { new KeyEventArgs(keyData) });
        }

        /// <summary>A key with its character, as the keyboard sends them.</summary>
        private static void Press(TextEdit editor, Keys key, string character)
        {
            // The key comes first and its character second, in key-down then key-press order, so
            // editors that react to the key, such as on the numpad operators, see it before the
            // text arrives.
            UserInput.Key(editor.MaskBox, key);
            UserInput.Type(editor.MaskBox, character);
        }

        [Fact]
        public void Typed_date_takes_a_dot_as_the_separator_and_reaches_the_bound_property_in_its_kind()
        {
            var booking = new Booking();
            // The kind is set on the editor; the test expects the DateTime written to the property
            // to carry that kind.
            var edit = new ExtDateEdit { DateTimeKind = DateTimeKind.Utc };
            var next = new TextBox();
            using (UserInput.Host(edit, next))
            {
                edit.ApplyBindingAndFormatting(booking, nameof(Booking.Start));
                Assert.Equal("6/15/2020", edit.Text);
                // Over the whole date, selected, key by key: a digit narrows the selection to the day.
                UserInput.Focus(edit);
                edit.SelectAll();
                foreach (var c in "3.04.2024")
                {
                    // Digits map to Keys.D0 plus their value, e.g. '3' becomes Keys.D3; a dot is
                    // sent as OemPeriod, which the editor accepts as the separator and shows as a
                    // slash.
                    Press(edit, c == '.' ? Keys.OemPeriod : Keys.D0 + (c - '0'), c.ToString());
                }

                // Month and day come in the order typed, and the leading zero of the day is kept
                // as typed.
                Assert.Equal("3/04/2024", edit.Text);
                // The bound property is updated only when focus leaves the editor.
                UserInput.Focus(next);
                Assert.Equal(new DateTime(2024, 3, 4), booking.Start);
                Assert.Equal(DateTimeKind.Utc, booking.Start.Kind);
            }
        }

        [Fact]
        public void Unparsable_date_keeps_the_old_one()
        {
            var booking = new Booking();
            var edit = new ExtDateEdit();
            var next = new TextBox();
            using (UserInput.Host(edit, next))
            {
                edit.ApplyBindingAndFormatting(booking, nameof(Booking.Start));
                // Text that does not parse leaves EditValue at the bound date right away; leaving
                // the editor then writes nothing new and restores the formatted text.
                Enter(edit, "soon");
                Assert.Equal(new DateTime(2020, 6, 15), edit.EditValue);
                UserInput.Focus(next);
                Assert.Equal(new DateTime(2020, 6, 15), booking.Start);
                Assert.Equal("6/15/2020", edit.Text);
            }
        }

        [Fact]
        public void Space_opens_the_calendar_and_a_click_picks_the_day()
        {
            var edit = new ExtDateEdit();
            edit.EditValue = new DateTime(2020, 6, 15);
            using (UserInput.Host(edit))
            {
                UserInput.Focus(edit);
                // Space opens the popup; the calendar is refreshed so its cells are laid out
                // before one of them is found by its date and clicked.
                UserInput.Key(edit.MaskBox, Keys.Space);
                Assert.True(edit.IsPopupOpen);
                var calendar = ((ExtPopupDateEditForm)edit.GetPopupEditForm()).Calendar;
                calendar.Refresh();
                UserInput.Click(calendar, CalendarAndComboTests.Center(CalendarAndComboTests.CellOf(calendar, new DateTime(2020, 6, 10))));
                Assert.False(edit.IsPopupOpen);
                Assert.Equal(new DateTime(2020, 6, 10), edit.EditValue);
                Assert.True(edit.ContainsFocus);
            }
        }

        [Fact]
        public void Numpad_plus_and_minus_and_the_wheel_step_a_day_and_open_the_calendar_in_this_year()
        {
            var edit = new ExtDateEdit();
            edit.EditValue = new DateTime(2020, 6, 15);
            using (UserInput.Host(edit))
            {
                UserInput.Focus(edit);
                // Numpad Add followed by its '+' character steps one day forward, and the
                // character does not end up in the text.
                UserInput.Key(edit.MaskBox, Keys.Add);
                UserInput.Type(edit.MaskBox, "+");
                Assert.Equal(new DateTime(2020, 6, 16), edit.EditValue);
                Assert.DoesNotContain("+", edit.Text);
                // Two Subtract presses step back two days, one day below the starting value.
                UserInput.Key(edit.MaskBox, Keys.Subtract);
                UserInput.Key(edit.MaskBox, Keys.Subtract);
                Assert.Equal(new DateTime(2020, 6, 14), edit.EditValue);
                // One wheel notch of 120 steps one day forward again, without opening the popup.
                UserInput.Wheel(edit.MaskBox, 120);
                Assert.Equal(new DateTime(2020, 6, 15), edit.EditValue);
                Assert.False(edit.IsPopupOpen);

                // When the value is today, Add opens the calendar instead of stepping, and the
                // value stays today.
                edit.EditValue = DateTime.Today;
                UserInput.Key(edit.MaskBox, Keys.Add);
                Assert.True(edit.IsPopupOpen);
                Assert.Equal(DateTime.Today, edit.EditValue);
            }
        }

        [Fact]
        public void Date_before_the_minimum_shows_DateMinSet_through_the_view_and_keeps_the_focus()
        {
            var booking = new Booking();
            // A minimum is set on the editor; a date before it is rejected when focus leaves the
            // editor.
            var edit = new ExtDateEdit { MinDateRestriction = new DateTime(2020, 1, 1) };
            var next = new TextBox();
            using (var view = UserInput.HostOn(new ViewWindow(), edit, next))
            {
                edit.ApplyBindingAndFormatting(booking, nameof(Booking.Start));
                Enter(edit, "12/31/2019");
                UserInput.Focus(next);
                // The message reaches the hosting view's Messages, focus stays in the editor and
                // the bound value is kept.
                Assert.Equal(new[] { "Error: The date cannot be earlier than 1/1/2020." }, view.Messages);
                Assert.True(edit.ContainsFocus);
                Assert.Equal(new DateTime(2020, 6, 15), booking.Start);

                // With no minimum set, a lower limit still applies: a date in 1700 gives the same
                // message with 1/1/1753 as the limit.
                edit.MinDateRestriction = null;
                edit.SelectAll();
                UserInput.Type(edit.MaskBox, "01/01/1700");
                UserInput.Focus(next);
                Assert.Equal("Error: The date cannot be earlier than 1/1/1753.", view.Messages.Last());
            }
        }

        [Fact]
        public void Delete_over_the_selected_date_writes_null_to_a_nullable_property()
        {
            var booking = new Booking();
            var edit = new ExtDateEdit();
            using (UserInput.Host(edit))
            {
                edit.ApplyBindingAndFormatting(booking, nameof(Booking.End));
                // Mono's Binding writes null as DBNull, which a Nullable<T> property does not take.
                edit.DataBindings[0].DataSourceNullValue = null;
                UserInput.Focus(edit);
                edit.SelectAll();
                // Delete over the whole selection clears the text, and the binding writes null to
                // End.
                UserInput.Key(edit.MaskBox, Keys.Delete);
                Assert.Null(booking.End);
                Assert.Equal(string.Empty, edit.Text);
            }
        }

        [Fact]
        public void Calculator_opens_on_an_operator_and_its_result_is_rounded_to_the_mask()
        {
            var invoice = new BillRecord();
            var calc = new ExtCalculatorControl();
            using (UserInput.Host(calc))
            {
                calc.ApplyBindingAndFormatting(invoice, nameof(BillRecord.Amount));
                // The rules of the bound property are read when binding, and here they mark the
                // editor as mandatory.
                Assert.True(calc.DisplayState.IsMandatory);
                Enter(calc, "10");
                // The divide key opens the calculator with 10 as the first operand; typing 3 and
                // Enter closes it with 10/3 = 3.333..., rounded to 3.33 as the two-decimal
                // precision requires.
                Press(calc, Keys.Divide, "/");
                Assert.True(calc.IsPopupOpen);
                UserInput.Type(calc.MaskBox, "3");
                UserInput.Key(calc.MaskBox, Keys.Enter);
                Assert.False(calc.IsPopupOpen);
                Assert.Equal(3.33m, calc.EditValue);
            }
        }

        [Fact]
        public void Calculator_opens_on_shift_8_and_on_minus_only_after_a_digit()
        {
            var calc = new ExtCalculatorControl();
            using (UserInput.Host(calc))
            {
                UserInput.Focus(calc);
                // Shift+D8 is the '*' key on a US layout; sent straight to OnKeyDown, it opens the
                // popup.
                KeyDown(calc, Keys.D8 | Keys.Shift);
                Assert.True(calc.IsPopupOpen);
                UserInput.Key(calc.MaskBox, Keys.Escape);
                Assert.False(calc.IsPopupOpen);

                // With the caret at the start, minus opens nothing; with the caret after the text,
                // minus opens the calculator.
                calc.SelectionStart = 0;
                calc.SelectionLength = 0;
                UserInput.Key(calc.MaskBox, Keys.Subtract);
                Assert.False(calc.IsPopupOpen);
                calc.SelectionStart = calc.Text.Length;
                UserInput.Key(calc.MaskBox, Keys.Subtract);
                Assert.True(calc.IsPopupOpen);
            }
        }

        [Fact]
        public void Calculator_result_beyond_the_maximum_is_clamped_to_it()
        {
            var invoice = new BillRecord();
            var calc = new ExtCalculatorControl();
            using (UserInput.Host(calc))
            {
                calc.ApplyBindingAndFormatting(invoice, nameof(BillRecord.Amount));
                // 600 times 2 gives 1200, which is over the 1000 maximum, so the result comes back
                // as 1000.
                Enter(calc, "600");
                Press(calc, Keys.Multiply, "*");
                UserInput.Type(calc.MaskBox, "2");
                UserInput.Key(calc.MaskBox, Keys.Enter);
                Assert.Equal(1000m, calc.EditValue);
            }
        }

        [Fact]
        public void Typed_value_beyond_the_limits_or_negative_puts_the_old_value_back()
        {
            var invoice = new BillRecord();
            var calc = new ExtCalculatorControl();
            using (UserInput.Host(calc))
            {
                calc.ApplyBindingAndFormatting(invoice, nameof(BillRecord.Amount));
                // 2000 is over the maximum and -5 is under the minimum; in both cases the editor
                // keeps 12.5.
                Enter(calc, "2000");
                Assert.Equal(12.5m, calc.EditValue);

                calc.SelectAll();
                UserInput.Type(calc.MaskBox, "-5");
                Assert.Equal(12.5m, calc.EditValue);
            }
        }

        [Fact]
        public void Range_error_of_the_bound_object_shows_the_Numeric_message_and_keeps_the_focus()
        {
            var invoice = new BillRecord();
            var calc = new ExtCalculatorControl();
            var next = new TextBox();
            using (var view = UserInput.HostOn(new ViewWindow(), calc, next))
            {
                calc.ApplyBindingAndFormatting(invoice, nameof(BillRecord.Units));
                // Mono's Binding constructor drops formattingEnabled, and with it BindingComplete.
                calc.DataBindings[0].FormattingEnabled = true;
                // 13 is not refused while typing, as Units has only a not-zero rule; it fails in
                // the setter when focus leaves, the range message appears, Units stays 5 and focus
                // stays in the editor.
                Enter(calc, "13");
                UserInput.Focus(next);
                Assert.Equal(new[] { "Error: Please enter a number within the allowed range." }, view.Messages);
                Assert.Equal(5, invoice.Units);
                Assert.True(calc.ContainsFocus);
            }
        }

        [Fact]
        public void Rebinding_the_calculator_drops_the_limits_of_the_earlier_binding()
        {
            var invoice = new BillRecord();
            var calc = new ExtCalculatorControl();
            using (UserInput.Host(calc))
            {
                calc.ApplyBindingAndFormatting(invoice, nameof(BillRecord.Amount));
                // The second binding, to Units, replaces the Amount limits, so 5000 is accepted
                // although it is over 1000.
                calc.ApplyBindingAndFormatting(invoice, nameof(BillRecord.Units));
                Enter(calc, "5000");
                Assert.Equal(5000m, calc.EditValue);
            }
        }

        [Fact]
        public void Popup_container_opens_its_container_and_swallows_the_click_that_closes_it()
        {
            var container = new PopupContainerControl { Size = new Size(160, 80) };
            var edit = new ExtPopupContainerEdit();
            edit.Properties.PopupControl = container;
            var under = new Button { Text = "Under" };
            var clicks = 0;
            under.Click += (s, e) => clicks++;
            using (UserInput.Host(edit, under))
            {
                // While the popup is open, the container is moved into the popup form, which
                // becomes its parent.
                edit.ShowPopup();
                Assert.True(edit.IsPopupOpen);
                Assert.Same(edit.GetPopupEditForm(), container.Parent);
                Assert.True(container.Visible);

                // The first click outside only closes the popup and never reaches the button; the
                // second click does reach it.
                UserInput.PostClick(under);
                Assert.False(edit.IsPopupOpen);
                Assert.Equal(0, clicks);
                UserInput.PostClick(under);
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void Popup_container_menu_ends_with_Clear_and_the_search_item_that_raises_SearchMenuClick()
        {
            // SearchMenuText becomes the caption of the last menu item, with the Ctrl+L shortcut
            // text added to it.
            var edit = new ExtPopupContainerEdit { SearchMenuText = "Find account" };
            var manager = new MenuRecorder();
            edit.MenuManager = manager;
            var searches = 0;
            edit.SearchMenuClick += (s, e) => searches++;
            using (UserInput.Host(edit))
            {
                // A right-click makes the editor build its menu and hand it to the recorder.
                UserInput.RightClick(edit.MaskBox);
                var items = manager.Menu.Items.ToList();
                Assert.Equal(new[] { "Undo", "Cut", "Copy", "Paste", "Clear", "Find account   Ctrl +L" }, items.Select(i => i.Caption));
                Assert.Equal(Shortcut.CtrlL, items.Last().Shortcut);
                // Choosing the search item raises SearchMenuClick once.
                UserInput.Choose(items.Last());
                Assert.Equal(1, searches);
            }
        }

        [Fact]
        public void Context_menu_offers_Calculator_and_Calendar_which_open_the_popup()
        {
            var calc = new ExtCalculatorControl();
            var date = new ExtDateEdit();
            // The recorder wraps the default manager, so the menu is shown as usual and also
            // recorded.
            var manager = new MenuRecorder(HuxleyMenuManager.Default);
            calc.MenuManager = manager;
            date.MenuManager = manager;
            using (UserInput.Host(calc, date))
            {
                UserInput.RightClick(calc.MaskBox);
                UserInput.Choose(manager.Menu.Items.Single(i => i.Caption == "Calculator"));
                Assert.True(calc.IsPopupOpen);
                // The calculator popup is closed before the date editor's menu is opened.
                calc.CancelPopup();

                UserInput.RightClick(date.MaskBox);
                UserInput.Choose(manager.Menu.Items.Single(i => i.Caption == "Calendar"));
                Assert.True(date.IsPopupOpen);
            }
        }
    }

    /// <summary>
    /// Tests in the Skin collection do not run in parallel with each other, which matters because
    /// this class changes the global skin manager.
    /// </summary>
    [Collection("Skin")]
    public class PopupEditorSkinTests : IDisposable
    {
        public void Dispose()
        {
            // Puts the global skin back to Standard, so later tests start from it.
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Standard;
        }

        [Fact]
        public void Date_editors_restyle_only_on_screens_the_skin_configuration_switches_on()
        {
            var configuration = new SkinConfiguration();
            // Only OtherView is switched on, so a plain ViewWindow screen keeps the default look.
            configuration.ScreensOn.Add(typeof(OtherView));
            var palette = HuxleySkinManager.Instance.SkinPalette;
            // The factory gets the singleton manager, a skin factory built over the manager's
            // palette, and the configuration.
            var factory = new HuxleyBehaviorFactory(HuxleySkinManager.Instance, new HuxleySkinFactory(palette), configuration);
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Skinned;
            var on = new ExtDateEdit { Name = "start" };
            var off = new ExtDateEdit { Name = "end" };
            using (var onView = UserInput.HostOn(new OtherView(), on))
            using (var offView = UserInput.HostOn(new ViewWindow(), off))
            {
                // Behaviors are created per view; only the editor on the switched-on screen takes
                // the palette's NeutralStronger colour, while the other keeps WindowText.
                factory.CreateBehaviorType(onView);
                factory.CreateBehaviorType(offView);
                Assert.Equal(palette.NeutralStronger.ToArgb(), on.ForeColor.ToArgb());
                Assert.Equal(SystemColors.WindowText, off.ForeColor);

                // Once opened on the switched-on screen, the popup and its calendar also use the
                // Skinned look.
                on.ShowPopup();
                var popup = (ExtPopupDateEditForm)on.GetPopupEditForm();
                Assert.Equal("Skinned", popup.LookAndFeel.ActiveSkinName);
                Assert.Equal("Skinned", popup.Calendar.LookAndFeel.ActiveSkinName);
                on.CancelPopup();
            }
        }
    }
}
