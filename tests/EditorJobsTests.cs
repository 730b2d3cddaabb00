/*
 * Declares a rule descriptor, a business object Account that publishes rules and raises change
 * events, and a ViewWindow that records validation messages. The tests use them to exercise the
 * extended editors and buttons. In most tests ApplyBindingAndFormatting reads the object's
 * GetObjectRules for one property, binds that property and sets length, casing, mask, limits and
 * colours from the rules. The UserInput helpers host the controls, move focus and type keys;
 * leaving an editor is what writes its value back to the object. Tests that change global state,
 * such as culture or trace listeners, put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.External;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>One business rule of a test object.</summary>
    public class Rule : IUIBusinessRuleDescriptor
    {
        /// <summary>
        /// Callers pass only the short rule name; the common prefix is added here, and the
        /// parameter defaults to empty for rules that take none.
        /// </summary>
        public Rule(Type objectType, string propertyName, string ruleName, string parameter = "")
        {
            ObjectType = objectType;
            PropertyName = propertyName;
            RuleName = "CommonBusinessRules." + ruleName;
            Parameter = parameter;
        }

        public string PropertyName { get; }

        public Type ObjectType { get; }

        public string RuleName { get; }

        public string Parameter { get; }
    }

    /// <summary>
    /// Declaration order matters: the check button test builds one button per value in this order,
    /// so the default Card maps to the second button.
    /// </summary>
    public enum Kind
    {
        Cash,
        Card,
        Cheque
    }

    /// <summary>A business object with rules; it raises {Property}Changed for Mono's bindings.</summary>
    public class Account : IUIObject
    {
        /// <summary>
        /// These start values are relied on: "ab" gives Code.Length 2, and 5 is the quantity that
        /// must survive the refused 13.
        /// </summary>
        private string _code = "ab";
        private int _quantity = 5;
        private Kind _kind = Kind.Card;
        /// <summary>
        /// Index starts at 0, which selects the first radio item.
        /// </summary>
        private int _index;

        /// <summary>
        /// Bindings listen to these events, which is how a change made in code, such as
        /// account.Kind = Kind.Cash, reaches the editor.
        /// </summary>
        public event EventHandler CodeChanged;

        public event EventHandler QuantityChanged;

        public event EventHandler KindChanged;

        public event EventHandler IndexChanged;

        public string Code { get => _code; set { _code = value; CodeChanged?.Invoke(this, EventArgs.Empty); } }

        public string Notes { get; set; } = "";

        public decimal Rate { get; set; } = 12.5m;

        public SecureString Password { get; set; } = new SecureString();

        /// <summary>
        /// Reference has no rules, so an editor bound to it shows standard colours rather than
        /// mandatory ones.
        /// </summary>
        public string Reference { get; set; } = "R-1";

        /// <summary>Refuses 13, as a business check would.</summary>
        public int Quantity
        {
            get => _quantity;
            set
            {
                // The throw comes before the assignment, so a refused value leaves _quantity
                // unchanged and raises no QuantityChanged.
                if (value == 13) throw new HuxleyDataException(ExceptionCodes.InvalidAmountFormat);
                _quantity = value;
                QuantityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Kind Kind { get => _kind; set { _kind = value; KindChanged?.Invoke(this, EventArgs.Empty); } }

        public int Index { get => _index; set { _index = value; IndexChanged?.Invoke(this, EventArgs.Empty); } }

        /// <summary>
        /// Returns ten rules on Code, Notes, Password and Quantity; Rate, Kind, Index and Reference
        /// have none, so editors bound to them get no limits from rules.
        /// </summary>
        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            var t = typeof(Account);
            return new IUIBusinessRuleDescriptor[]
            {
                new Rule(t, nameof(Code), "StringMaxLength", "6"),
                new Rule(t, nameof(Code), "StringRequired"),
                new Rule(t, nameof(Code), "RegularExpressionMatch", "^[A-Z]*$"),
                new Rule(t, nameof(Code), "UpperCaseRequired"),
                new Rule(t, nameof(Notes), "StringMaxLength", "200"),
                new Rule(t, nameof(Notes), "StringRequired"),
                new Rule(t, nameof(Password), "StringMaxLength", "8"),
                new Rule(t, nameof(Password), "StringRequired"),
                new Rule(t, nameof(Quantity), "IntegerMinValue", "0"),
                new Rule(t, nameof(Quantity), "IntegerMaxValue", "500"),
            };
        }
    }

    /// <summary>
    /// Acts as the view container for the refused-value test; it records each message as "Severity:
    /// text" or "cleared" so the test can compare the list.
    /// </summary>
    internal class ViewWindow : Form, IViewContainer
    {
        public readonly List<string> Messages = new List<string>();

        public IController Controller { get; } = new ViewController();

        public void SetBlinkyMessage(Control control, string message, Severity severity = Severity.Error)
        {
            Messages.Add(severity + ": " + message);
        }

        public void ClearBlinky(Control control)
        {
            Messages.Add("cleared");
        }

        /// <summary>
        /// Refresh requests are ignored; no test depends on them.
        /// </summary>
        public void InvokeUIRefresh(UINotificationArgs args)
        {
        }
    }

    /// <summary>
    /// Both members return null, which is all ViewWindow needs to satisfy IController.
    /// </summary>
    internal class ViewController : IController
    {
        public IUIProductProfile ProductProfile => null;

        public IUIContext Context => null;
    }

    public class EditorJobsTests
    {
        [Fact]
        public void Text_edit_takes_length_case_pattern_and_mandatory_mark_from_the_rules()
        {
            var account = new Account();
            var edit = new ExtTextEdit();
            var nested = new ExtTextEdit();
            var next = new TextBox();
            // The hosted controls sit on a form for the using block, so focus changes and typed
            // keys behave as they would on screen.
            using (UserInput.Host(edit, nested, next))
            {
                edit.ApplyBindingAndFormatting(account, nameof(Account.Code));
                // A nested member path is bound too; no format is chosen for it.
                nested.ApplyBindingAndFormatting(account, "Code.Length");
                // The nested path is bound without a format, so it shows the length of "ab", which
                // is 2.
                Assert.Equal("2", nested.Text);
                Assert.Equal(6, edit.Properties.MaxLength);
                Assert.Equal(CharacterCasing.Upper, edit.Properties.CharacterCasing);
                // The pattern ^[A-Z]*$ and the maximum length of 6 combine into one mask accepting
                // zero to six capital letters.
                Assert.Equal("[A-Z]{0,6}", edit.Properties.Mask.EditMask);
                Assert.Equal(FormattingColors.MandatoryFieldBackColor, edit.MaskBox.BackColor);

                UserInput.Focus(edit);
                // Casing upper-cases x, y and z, and the mask drops the digit, leaving "XYZ".
                UserInput.Type(edit.MaskBox, "xy1z");
                Assert.Equal("XYZ", edit.Text);

                // A paste is taken only whole, where the text it gives fits the pattern and the length.
                foreach (var paste in new[] { "ab-c", "abc", "d" })
                {
                    Clipboard.SetText(paste);
                    edit.Paste();
                }

                // Trace: "ab-c" is refused for its hyphen, "abc" becomes "ABC" and fills six
                // characters, and "d" would make seven, so it is refused.
                Assert.Equal("XYZABC", edit.Text);
                // Moving focus away writes the edited text to the bound property.
                UserInput.Focus(next);
                Assert.Equal("XYZABC", account.Code);

                // Emptied, the field is left with an empty code and keeps its mandatory mark.
                UserInput.Focus(edit);
                edit.SelectAll();
                edit.MaskBox.SelectedText = string.Empty;
                UserInput.Focus(next);
                Assert.Equal(string.Empty, account.Code);
                Assert.Equal(FormattingColors.MandatoryFieldBackColor, edit.MaskBox.BackColor);
            }
        }

        [Fact]
        public void Read_only_and_pre_filled_text_edits_get_their_colours()
        {
            // ReadOnly is set before binding, so the read-only colour wins over the mandatory one
            // that Code's rules would give.
            var readOnly = new ExtTextEdit();
            readOnly.Properties.ReadOnly = true;
            var preFilled = new ExtTextEdit();
            using (UserInput.Host(readOnly, preFilled))
            {
                readOnly.ApplyBindingAndFormatting(new Account(), nameof(Account.Code));
                preFilled.ApplyBindingAndFormatting(new Account(), nameof(Account.Reference));
                // IsPreFilled recolours the editor even after binding, and turning it off returns
                // the standard colour because Reference is not mandatory.
                preFilled.IsPreFilled = true;
                Assert.Equal(FormattingColors.ReadOnlyFieldBackColor, readOnly.MaskBox.BackColor);
                Assert.Equal(FormattingColors.PreFilledFieldBackColor, preFilled.MaskBox.BackColor);
                Assert.Equal(FormattingColors.PreFilledFieldForeColor, preFilled.MaskBox.ForeColor);
                preFilled.IsPreFilled = false;
                Assert.Equal(FormattingColors.StandardFieldBackColor, preFilled.MaskBox.BackColor);
            }
        }

        [Fact]
        public void Memo_edit_takes_its_string_rules()
        {
            var memo = new ExtMemoEdit();
            using (UserInput.Host(memo))
            {
                memo.ApplyBindingAndFormatting(new Account(), nameof(Account.Notes));
                // Both Notes rules apply: the 200-character limit and the mandatory state with its
                // colour.
                Assert.Equal(200, memo.Properties.MaxLength);
                Assert.True(memo.DisplayState.IsMandatory);
                Assert.Equal(FormattingColors.MandatoryFieldBackColor, memo.MaskBox.BackColor);
            }
        }

        [Fact]
        public void Percent_edit_shows_a_percent_and_refuses_more_than_100_unless_allowed()
        {
            var account = new Account();
            var percent = new ExtPercentTextEdit();
            var next = new TextBox();
            using (UserInput.Host(percent, next))
            {
                percent.ApplyBindingAndFormatting(account, nameof(Account.Rate));
                // The bound 12.5 is shown with a percent sign.
                Assert.Equal("12.5%", percent.Text);
                UserInput.Focus(percent);
                percent.SelectAll();
                UserInput.Type(percent.MaskBox, "150");
                // Typing "150" stops at "15" because a third digit would pass 100.
                Assert.Equal("15", percent.Text);
                UserInput.Focus(next);
                Assert.Equal(15m, account.Rate);

                // Once over 100 is allowed, a typed value with its own percent sign, 150.5%, is
                // stored as 150.5.
                percent.AllowOver100Percent = true;
                UserInput.Focus(percent);
                percent.SelectAll();
                UserInput.Type(percent.MaskBox, "150.5%");
                UserInput.Focus(next);
                Assert.Equal(150.5m, account.Rate);
            }
        }

        [Fact]
        public void Balance_and_total_boxes_show_amounts_read_only()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // The culture is fixed so the balance reads "$1,234.50"; the finally block restores it
            // for the other tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-AU");
            try
            {
                var balance = new ExtTextEditBalance();
                var total = new ExtTextEditTotal();
                using (UserInput.Host(balance, total))
                {
                    balance.EditValue = 1234.5m;
                    // The total gets a numeric mask "n2" here and shows 99 as "99.00"; the balance
                    // shows a currency amount with no mask set by the test.
                    total.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    total.Properties.Mask.EditMask = "n2";
                    total.EditValue = 99m;
                    Assert.Equal("$1,234.50", balance.Text);
                    Assert.Equal("99.00", total.Text);
                    Assert.True(balance.Properties.ReadOnly);
                    Assert.True(total.Properties.ReadOnly);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Spin_edit_clamps_to_the_rule_limits_and_swallows_the_minus_key()
        {
            var spin = new ExtSpinEdit();
            using (UserInput.Host(spin))
            {
                spin.ApplyBindingAndFormatting(new Account(), nameof(Account.Quantity));
                // IntegerMaxValue 500 and IntegerMinValue 0 become the spin limits.
                Assert.Equal(500m, spin.Properties.MaxValue);
                Assert.Equal(0m, spin.Properties.MinValue);
                // ValueSafe clamps rather than throws: 900 becomes 500 and -3 becomes 0.
                spin.ValueSafe = 900;
                Assert.Equal(500m, spin.Value);
                spin.ValueSafe = -3;
                Assert.Equal(0m, spin.Value);

                var keys = new List<Keys>();
                spin.MaskBox.KeyDown += (s, e) => keys.Add(e.KeyCode);
                // The minus key never reaches KeyDown handlers, so only D4 is recorded.
                UserInput.Key(spin.MaskBox, Keys.OemMinus);
                UserInput.Key(spin.MaskBox, Keys.D4);
                Assert.Equal(Keys.D4, Assert.Single(keys));
            }
        }

        [Fact]
        public void Spin_edit_shows_the_numeric_message_for_a_value_its_object_refuses()
        {
            var account = new Account();
            var spin = new ExtSpinEdit();
            var next = new TextBox();
            using (var window = UserInput.HostOn(new ViewWindow(), spin, next))
            {
                spin.ApplyBindingAndFormatting(account, nameof(Account.Quantity));
                // Mono's Binding constructor drops formattingEnabled, and with it BindingComplete.
                spin.DataBindings[0].FormattingEnabled = true;
                UserInput.Focus(spin);
                spin.SelectAll();
                // Typing 13 makes the Quantity setter throw when focus leaves. One error message
                // is recorded, the account keeps 5 and focus stays in the spin edit.
                UserInput.Type(spin.MaskBox, "13");
                UserInput.Focus(next);
                Assert.Equal(new[] { "Error: Please enter a number within the allowed range." }, window.Messages);
                Assert.Equal(5, account.Quantity);
                Assert.True(spin.ContainsFocus);
            }
        }

        [Fact]
        public void Simple_button_logs_its_click_answers_its_mnemonic_and_fits_its_width_to_its_text()
        {
            // Collects Trace output so the click log can be checked; the finally block removes it
            // so later tests don't write into it.
            var listener = new StringListener();
            Trace.Listeners.Add(listener);
            try
            {
                // AutoSizeWidth fits the width to the caption, bounded by the minimum of 80 and
                // the maximum of 150.
                var button = new ExtSimpleButton { AutoSizeWidth = true, MaximumSize = new Size(150, 0), MinimumSize = new Size(80, 0) };
                using (UserInput.Host(button))
                {
                    var clicks = 0;
                    button.Click += (s, e) => clicks++;
                    button.Text = "&Save";
                    // "&Save" needs less than 80, so the width stays at the minimum.
                    Assert.Equal(80, button.Width);
                    // A message carrying 's' is sent to the button: PreProcessMessage handles it
                    // as the mnemonic of "&Save" and raises Click once.
                    var altS = Message.Create(button.Handle, 0x0106, (IntPtr)'s', IntPtr.Zero);
                    Assert.True(button.PreProcessMessage(ref altS));
                    Assert.Equal(1, clicks);
                    button.Text = "A much longer caption than fits";
                    // The long caption is capped at the maximum width of 150.
                    Assert.Equal(150, button.Width);
                    UserInput.Click(button);
                    Assert.Equal(2, clicks);
                    // Each click is traced with its category and caption.
                    Assert.Contains("Unspecified: A much longer caption than fits", listener.Text);

                    button.ImageAlign = ContentAlignment.TopRight;
                    button.TextAlign = ContentAlignment.BottomLeft;
                    // An image set top right maps to the top-right image location, while the text
                    // alignment is kept as given.
                    Assert.Equal(DevExpress.XtraEditors.ImageLocation.TopRight, button.ImageLocation);
                    Assert.Equal(ContentAlignment.BottomLeft, button.TextAlign);
                }
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void Simple_button_forced_disabled_and_hidden_hold_and_restore()
        {
            var button = new ExtSimpleButton { ForeColor = Color.Navy };
            // While ForceDisabled holds, setting Enabled to true has no effect; releasing it
            // restores Enabled and keeps the Navy fore colour.
            button.ForceDisabled = true;
            button.Enabled = true;
            Assert.False(button.Enabled);
            button.ForceDisabled = false;
            Assert.True(button.Enabled);
            Assert.Equal(Color.Navy, button.ForeColor);
            button.ForceHidden = true;
            // ForceHidden likewise keeps Visible false after it is set to true.
            button.Visible = true;
            Assert.False(button.Visible);

            // A drop-down button forced before its form shows gets its own colour back too.
            var dropDown = new ExtDropDownButton { ForeColor = Color.Navy };
            dropDown.ForceDisabled = true;
            using (UserInput.Host(dropDown))
            {
                dropDown.ForceDisabled = false;
                Assert.True(dropDown.Enabled);
                Assert.Equal(Color.Navy, dropDown.ForeColor);
            }
        }

        [Fact]
        public void Left_image_button_keeps_image_and_text_on_the_left()
        {
            var button = new CusLeftImageButton { ImageAlign = ContentAlignment.MiddleRight, Image = new Bitmap(8, 8), Text = "Go" };
            using (UserInput.Host(button))
            {
                // After a repaint both the image and the text are on the middle left, even though
                // the image was set middle right.
                button.Refresh();
                Assert.Equal(ContentAlignment.MiddleLeft, button.ImageAlign);
                Assert.Equal(ContentAlignment.MiddleLeft, button.TextAlign);
            }
        }

        [Fact]
        public void Drop_down_button_logs_its_click_and_opens_its_menu_from_the_arrow()
        {
            var listener = new StringListener();
            Trace.Listeners.Add(listener);
            try
            {
                var button = new ExtDropDownButton { Text = "E&xport", Width = 120 };
                button.ContextMenuStrip = new ContextMenuStrip();
                button.ContextMenuStrip.Items.Add("As PDF");
                using (UserInput.Host(button))
                {
                    // A click at x 20 on a button 120 wide hits the body: it traces "Export"
                    // without its mnemonic marker and leaves the menu shut. A click at x 115 hits
                    // the arrow and opens the menu.
                    UserInput.Click(button, new Point(20, 10));
                    Assert.Contains("Unknown: Export", listener.Text);
                    Assert.False(button.IsOpened);
                    UserInput.Click(button, new Point(115, 10));
                    Assert.True(button.IsOpened);
                    button.ContextMenuStrip.Close();
                    // DoEvents lets the close be processed before IsOpened is read again.
                    Application.DoEvents();
                    Assert.False(button.IsOpened);
                }
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void Check_button_group_keeps_one_checked_and_binds_its_tag_to_an_enum()
        {
            var account = new Account();
            var group = new ExtCheckButtonGroup();
            // One button per Kind, in declaration order, each tagged with its enum value, which
            // the group binds to.
            var buttons = Enum.GetValues(typeof(Kind)).Cast<Kind>().Select(k => new ExtCheckButton { Text = k.ToString(), Tag = k }).ToArray();
            group.Controls.AddRange(buttons);
            using (UserInput.Host(group))
            {
                group.ApplyBindingAndFormatting(account, nameof(Account.Kind));
                // The default Kind.Card checks the second button.
                Assert.True(buttons[1].Checked);
                UserInput.Click(buttons[2]);
                Assert.Equal(Kind.Cheque, account.Kind);
                Assert.False(buttons[1].Checked);
                // A change in the account flows back through KindChanged and checks only the first
                // button.
                account.Kind = Kind.Cash;
                Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.Checked));
                UserInput.Click(buttons[0]);
                // Clicking the button that is already checked leaves it checked, so the group
                // never ends with none checked.
                Assert.True(buttons[0].Checked);
            }
        }

        [Fact]
        public void Radio_group_is_bound_both_ways_and_answers_mnemonics()
        {
            var account = new Account();
            var radio = new ExtRadioGroup();
            // The items carry values 10 and 20, with mnemonics T and w.
            radio.Properties.Items.Add(new RadioGroupItem(10, "&Ten"));
            radio.Properties.Items.Add(new RadioGroupItem(20, "T&wenty"));
            using (UserInput.Host(radio))
            {
                radio.ApplyBindingAndFormatting(account, nameof(Account.Index));
                // Index 0 selects the first item, whose value is the int 10; asking for a string
                // throws InvalidCastException.
                Assert.Equal(10, radio.GetValue<int>());
                Assert.Throws<InvalidCastException>(() => radio.GetValue<string>());
                Assert.True(radio.ContainsMnemonic('w'));
                Assert.False(radio.ContainsMnemonic('q'));
                // The mnemonic selects the second item, and the binding writes its index, 1, to
                // the account.
                Assert.True(radio.HandleMnemonic('w'));
                Assert.Equal(1, account.Index);
                account.Index = 0;
                Assert.Equal(0, radio.SelectedIndex);
            }
        }

        [Fact]
        public void Radio_group_get_value_fails_without_a_selection()
        {
            // With no item selected, GetValue fails with the same exception as a wrong type.
            Assert.Throws<InvalidCastException>(() => new ExtRadioGroup().GetValue<int>());
        }

        [Fact]
        public void Password_control_gives_its_text_as_a_secure_string_and_takes_its_length_rule()
        {
            var account = new Account();
            "secret".ToList().ForEach(account.Password.AppendChar);
            var password = new CusPasswordControl();
            var next = new TextBox();
            using (UserInput.Host(password, next))
            {
                password.ApplyBindingAndFormatting(account, nameof(Account.Password));
                Assert.Equal("secret", password.NonSecureText);
                Assert.Equal(6, account.Password.Length);
                Assert.Equal(8, password.Properties.MaxLength);
                Assert.Equal('*', password.MaskBox.PasswordChar);
                Assert.Equal(FormattingColors.MandatoryFieldBackColor, password.MaskBox.BackColor);
                UserInput.Focus(password);
                // The 8-character limit from the rules cuts the typed text to "hunter2-".
                UserInput.Type(password.MaskBox, "hunter2-too-long");
                Assert.Equal("hunter2-", password.NonSecureText);
                UserInput.Focus(next);
                // Leaving focus writes the eight characters back as a secure string.
                Assert.Equal(8, account.Password.Length);
            }
        }

        [Fact]
        public void Editor_menu_offers_the_clipboard_commands_that_act_on_the_editor()
        {
            var edit = new ExtTextEdit();
            // Wraps the default menu manager so the menu it builds on right-click can be
            // inspected.
            var manager = new MenuRecorder(HuxleyMenuManager.Default);
            using (UserInput.Host(edit))
            {
                edit.Text = "hello world";
                edit.MenuManager = manager;
                UserInput.Focus(edit);
                edit.Select(0, 6);
                UserInput.RightClick(edit.MaskBox);
                var items = manager.Menu.Items;
                Assert.Equal(new[] { "Undo", "Cut", "Copy", "Paste", "Clear", "Spelling" }, items.Select(i => i.Caption));
                // Every command after Undo carries the editor in its Tag, which the static
                // handlers below act on.
                Assert.All(items.Skip(1), i => Assert.Same(edit, i.Tag));

                // Trace: cutting "hello " from "hello world" leaves "world"; pasting at 5 gives
                // "worldhello "; clearing the first three characters leaves "ldhello ".
                HuxleyMenuManager.CutControlInTag(items[1], EventArgs.Empty);
                Assert.Equal("world", edit.Text);
                edit.Select(5, 0);
                HuxleyMenuManager.PasteControlInTag(items[3], EventArgs.Empty);
                Assert.Equal("worldhello ", edit.Text);
                edit.Select(0, 3);
                HuxleyMenuManager.ClearControlInTag(items[4], EventArgs.Empty);
                Assert.Equal("ldhello ", edit.Text);

                edit.Properties.ReadOnly = true;
                UserInput.RightClick(edit.MaskBox);
                // Once the editor is read-only, the first item's caption reads "&Undo".
                Assert.Equal("&Undo", manager.Menu.Items[0].Caption);
            }
        }

        [Fact]
        public void Numeric_masks_follow_rules_and_formats()
        {
            // Each digit place counts, so "####0.00" gives 99999.99; text that is no numeric mask
            // throws HuxleyApplicationException.
            Assert.Equal(99999.99m, ControlUtilities.GetMaxValueByMask("####0.00"));
            Assert.Throws<HuxleyApplicationException>(() => ControlUtilities.GetMaxValueByMask("abc"));
            var rules = new IUIBusinessRuleDescriptor[]
            {
                new Rule(typeof(Account), "Amount", "DecimalMaxValue", "99999.99"),
                new Rule(typeof(Account), "Amount", "DecimalMinValue", "-100"),
            };
            // The decimal rules narrow the widest decimal mask down to "####0.00".
            Assert.Equal("####0.00", ControlUtilities.ApplyRulesToMask(typeof(decimal), rules, ControlUtilities.GetMaximumMask(typeof(decimal))));
            // N2 adds a group separator in front of the mask, and C2 adds a dollar sign before
            // that.
            Assert.Equal(",####0.00##", ControlUtilities.ApplyFormatToMask("N2", "####0.00##"));
            Assert.Equal("$,####0.00##", ControlUtilities.ApplyFormatToMask("C2", "####0.00##"));

            var calculator = new ExtCalculatorControl();
            calculator.Properties.EditMask = "####0.00####";
            // SetDecimalPrecision trims the fraction digits to two and returns the control, so
            // calls can chain; a negative precision throws.
            Assert.Equal("####0.00", calculator.SetDecimalPrecision(2).Properties.EditMask);
            Assert.Throws<ArgumentOutOfRangeException>(() => calculator.SetDecimalPrecision(-1));
            calculator.Properties.DisplayFormat.FormatString = "C2";
            calculator.Properties.Mask.EditMask = ",####0.00";
            // With a C2 display format, SetCurrencySymbol puts a dollar sign in front of the edit
            // mask.
            Assert.Equal("$,####0.00", calculator.SetCurrencySymbol().Properties.Mask.EditMask);
        }
    }
}
