/*
 * Defines the Order the editors bind to and its business rules as Rule descriptors. It also fills
 * the right-hand column of the suite-controls group with editors bound to one shared Order. Each
 * editor is bound through ApplyBindingAndFormatting with the order and a property name. AddRow
 * then places it in column 1, so the controls stack in the order they are created. The buttons
 * report through SetBlinkyMessage and do not change the order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.External;

namespace Huxley.UI.Controls.Example
{
    /// <summary>One business rule of an object of the example.</summary>
    public class Rule : IUIBusinessRuleDescriptor
    {
        public Rule(Type objectType, string propertyName, string ruleName, string parameter = "")
        {
            ObjectType = objectType;
            PropertyName = propertyName;
            // The rule name is stored with a "CommonBusinessRules." prefix, so "StringMaxLength"
            // becomes "CommonBusinessRules.StringMaxLength". Parameter defaults to an empty string
            // for rules that take none.
            RuleName = "CommonBusinessRules." + ruleName;
            Parameter = parameter;
        }

        public string PropertyName { get; }

        public Type ObjectType { get; }

        public string RuleName { get; }

        public string Parameter { get; }
    }

    public enum PaymentKind
    {
        Cash,
        Card,
        Cheque
    }

    /// <summary>
    /// The order the editors bind to, with the rules its properties follow. Its setters raise
    /// {Property}Changed, which Mono's bindings follow.
    /// </summary>
    public class Order : IUIObject
    {
        private string _code = "AB12";
        private decimal _rate = 12.5m;
        private int _quantity = 5;
        private PaymentKind _kind = PaymentKind.Card;
        private int _priority = 1;

        public event EventHandler CodeChanged;

        public event EventHandler RateChanged;

        public event EventHandler QuantityChanged;

        public event EventHandler KindChanged;

        public event EventHandler PriorityChanged;

        public string Code { get => _code; set { _code = value; CodeChanged?.Invoke(this, EventArgs.Empty); } }

        public string Reference { get; set; } = "ORD-0042";

        public string Contact { get; set; } = "front desk";

        public string Notes { get; set; } = "Deliver before noon.";

        public decimal Rate { get => _rate; set { _rate = value; RateChanged?.Invoke(this, EventArgs.Empty); } }

        /// <summary>Takes 1 to 500; 13 is refused, as a business check would.</summary>
        public int Quantity
        {
            get => _quantity;
            set
            {
                // Only the value 13 is refused here, and it is refused before the field changes. A
                // refused value leaves the old quantity in place and raises no QuantityChanged.
                if (value == 13)
                {
                    throw new HuxleyDataException(ExceptionCodes.InvalidAmountFormat);
                }

                _quantity = value;
                QuantityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public PaymentKind Kind { get => _kind; set { _kind = value; KindChanged?.Invoke(this, EventArgs.Empty); } }

        public int Priority { get => _priority; set { _priority = value; PriorityChanged?.Invoke(this, EventArgs.Empty); } }

        public SecureString Password { get; set; } = new SecureString();

        /// <summary>
        /// A new array is built on each call. Each entry ties one property of Order to one rule,
        /// and Code carries four of them.
        /// </summary>
        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            var t = typeof(Order);
            return new IUIBusinessRuleDescriptor[]
            {
                new Rule(t, nameof(Code), "StringMaxLength", "8"),
                new Rule(t, nameof(Code), "StringRequired"),
                new Rule(t, nameof(Code), "RegularExpressionMatch", "^[A-Z0-9]*$"),
                new Rule(t, nameof(Code), "UpperCaseRequired"),
                new Rule(t, nameof(Notes), "StringMaxLength", "200"),
                new Rule(t, nameof(Quantity), "IntegerMinValue", "0"),
                new Rule(t, nameof(Quantity), "IntegerMaxValue", "500"),
                new Rule(t, nameof(Password), "StringMaxLength", "12"),
                new Rule(t, nameof(Password), "StringRequired"),
            };
        }
    }

    public partial class MainWindow
    {
        /// <summary>
        /// One order is shared by every editor in the column, so whatever an editor writes back is
        /// what the Save message later reads.
        /// </summary>
        private readonly Order _order = new Order();

        /// <summary>Adds the rule-driven editors and buttons.</summary>
        private void AddEditors(Control area)
        {
            var code = new ExtTextEdit { Name = "Code", Width = 160 };
            code.ApplyBindingAndFormatting(_order, nameof(Order.Code));
            AddRow(area, "Code (rules)", code, 1);

            var reference = new ExtTextEdit { Name = "Reference", Width = 160 };
            reference.Properties.ReadOnly = true;
            reference.ApplyBindingAndFormatting(_order, nameof(Order.Reference));
            AddRow(area, "Read-only", reference, 1);

            var contact = new ExtTextEdit { Name = "Contact", Width = 160 };
            contact.ApplyBindingAndFormatting(_order, nameof(Order.Contact));
            contact.IsPreFilled = true;
            AddRow(area, "Pre-filled", contact, 1);

            var notes = new ExtMemoEdit { Name = "Notes", Size = new Size(240, 44) };
            notes.ApplyBindingAndFormatting(_order, nameof(Order.Notes));
            AddRow(area, "Notes", notes, 1);

            var rate = new ExtPercentTextEdit { Name = "Rate", Width = 90 };
            rate.ApplyBindingAndFormatting(_order, nameof(Order.Rate));
            AddRow(area, "Rate", rate, 1);

            // The balance and total editors are not bound. They get fixed values, a decimal for
            // one and text for the other, and sit side by side in a panel with the total 125
            // pixels from its left edge.
            var balance = new ExtTextEditBalance { Width = 120, EditValue = 1250m };
            var total = new ExtTextEditTotal { Width = 120, Left = 125, EditValue = "1,480.00" };
            var amounts = new Panel { Size = new Size(250, 22) };
            amounts.Controls.AddRange(new Control[] { balance, total });
            AddRow(area, "Balance, total", amounts, 1);

            var quantity = new ExtSpinEdit { Name = "Quantity", Width = 90 };
            // The line below reads DataBindings[0], so it must come after this call, which adds
            // the binding it changes.
            quantity.ApplyBindingAndFormatting(_order, nameof(Order.Quantity));
            // Mono's Binding constructor drops formattingEnabled, and with it BindingComplete.
            quantity.DataBindings[0].FormattingEnabled = true;
            AddRow(area, "Quantity", quantity, 1);

            var save = new ExtSimpleButton { Name = "Save", Text = "&Save", AutoSizeWidth = true, MinimumSize = new Size(80, 0), ButtonClass = ButtonClass.Primary };
            // The message reads _order.Code at click time, so it shows whatever code the editor
            // has written back, for example "Saved order AB12." before any edit.
            save.Click += (s, e) => SetBlinkyMessage(save, "Saved order " + _order.Code + ".", Severity.Information);
            // The Open and Export buttons are placed inside the buttons panel by their Left
            // values, 86 and 172, just past the 80-pixel Save button.
            var left = new CusLeftImageButton { Text = "Open", Width = 80, Left = 86, Image = SystemIcons.Information.ToBitmap().GetThumbnailImage(16, 16, null, IntPtr.Zero) };
            var export = new ExtDropDownButton { Text = "E&xport", Width = 100, Left = 172, ContextMenuStrip = new ContextMenuStrip() };
            export.ContextMenuStrip.Items.Add("As PDF", null, (s, e) => SetBlinkyMessage(export, "Exported as PDF.", Severity.Information));
            // The menu item and a plain click on the button report different messages.
            export.Click += (s, e) => SetBlinkyMessage(export, "Exported.", Severity.Information);
            var buttons = new Panel { Size = new Size(280, 28) };
            buttons.Controls.AddRange(new Control[] { save, left, export });
            AddRow(area, "Buttons", buttons, 1);

            var kinds = new ExtCheckButtonGroup { Name = "Kind", Size = new Size(240, 30) };
            foreach (PaymentKind kind in Enum.GetValues(typeof(PaymentKind)))
            {
                // Each button's Tag holds its enum value, and its Left steps by 76 pixels per
                // value: Cash at 0, Card at 76, Cheque at 152.
                kinds.Controls.Add(new ExtCheckButton { Text = kind.ToString(), Tag = kind, Width = 70, Left = 76 * (int)kind });
            }

            // The binding is applied after the loop, so the group already holds all three buttons
            // when it binds to Kind.
            kinds.ApplyBindingAndFormatting(_order, nameof(Order.Kind));
            AddRow(area, "Payment", kinds, 1);

            var priority = new ExtRadioGroup { Name = "Priority", Size = new Size(160, 54) };
            // The item values 1 to 3 are what is written to Priority, so the order's starting
            // value of 1 selects Low.
            priority.Properties.Items.Add(new RadioGroupItem(1, "&Low"));
            priority.Properties.Items.Add(new RadioGroupItem(2, "&Normal"));
            priority.Properties.Items.Add(new RadioGroupItem(3, "&High"));
            priority.ApplyBindingAndFormatting(_order, nameof(Order.Priority));
            AddRow(area, "Priority", priority, 1);

            var password = new CusPasswordControl { Name = "Password", Width = 160 };
            password.ApplyBindingAndFormatting(_order, nameof(Order.Password));
            AddRow(area, "Password", password, 1);
        }
    }
}
