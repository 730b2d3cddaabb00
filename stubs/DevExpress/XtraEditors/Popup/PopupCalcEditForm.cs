// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The calculator popup of a calculator editor. It starts from the editor's value; digits,
    /// the point, + - * /, = , back, clear and sign work as on a pocket calculator (each operator
    /// first works out the one before), results are rounded to the settings' Precision. Keys
    /// press the matching button; Enter works out the result and closes the popup, which gives
    /// the result to the editor. Every button goes through ProcessButtonClick.
    /// </summary>
    public class PopupCalcEditForm : PopupBaseForm
    {
        internal const int DisplayHeight = 24;

        /// <summary>
        /// This stub's popup has only back, clear, sign, exit, the digits, the point, the four
        /// operators and equals. The DevExpress calculator popup also has memory buttons (MC, MR,
        /// MS, M+) and square root, percent and reciprocal buttons.
        /// </summary>
        private static readonly (string Text, CalcButtonType Type, char Key)[][] ButtonRows =
        {
            new[] { ("<-", CalcButtonType.Back, '\b'), ("C", CalcButtonType.Clear, 'c'), ("+/-", CalcButtonType.Sign, '\0'), ("Exit", CalcButtonType.Exit, '\0') },
            new[] { ("7", CalcButtonType.Digit, '7'), ("8", CalcButtonType.Digit, '8'), ("9", CalcButtonType.Digit, '9'), ("/", CalcButtonType.Divide, '/') },
            new[] { ("4", CalcButtonType.Digit, '4'), ("5", CalcButtonType.Digit, '5'), ("6", CalcButtonType.Digit, '6'), ("*", CalcButtonType.Multiply, '*') },
            new[] { ("1", CalcButtonType.Digit, '1'), ("2", CalcButtonType.Digit, '2'), ("3", CalcButtonType.Digit, '3'), ("-", CalcButtonType.Subtract, '-') },
            new[] { ("0", CalcButtonType.Digit, '0'), (".", CalcButtonType.Point, '.'), ("=", CalcButtonType.Equal, '='), ("+", CalcButtonType.Add, '+') }
        };

        private readonly List<(CalculatorButton Button, char Key)> _buttons = new List<(CalculatorButton, char)>();
        private decimal _value;
        private decimal _accumulator;
        private CalcButtonType? _pending;
        private string _entry;

        public PopupCalcEditForm(CalcEdit ownerEdit)
            : base(ownerEdit)
        {
            foreach (var row in ButtonRows)
            {
                foreach (var (text, type, key) in row)
                {
                    var button = CreateCalcButton();
                    button.Text = text;
                    button.ButtonType = type;
                    button.Click += (s, e) => ProcessButtonClick(button);
                    _buttons.Add((button, key));
                    Controls.Add(button);
                }
            }
        }

        public new CalcEdit OwnerEdit => (CalcEdit)base.OwnerEdit;

        public new PopupCalcEditFormViewInfo ViewInfo => (PopupCalcEditFormViewInfo)base.ViewInfo;

        /// <summary>The number shown.</summary>
        public override object ResultValue => _value;

        /// <summary>The size of one button.</summary>
        protected virtual Size BestButtonSize => new Size(34, 24);

        protected virtual CalculatorButton CreateCalcButton()
        {
            return new CalculatorButton();
        }

        protected override PopupBaseFormViewInfo CreateViewInfo()
        {
            return new PopupCalcEditFormViewInfo(this);
        }

        /// <summary>Carries out what the button does.</summary>
        protected virtual void ProcessButtonClick(CalculatorButton btn)
        {
            switch (btn.ButtonType)
            {
                case CalcButtonType.Digit:
                    _entry = _entry == null || _entry == "0" ? btn.Text : _entry + btn.Text;
                    break;
                case CalcButtonType.Point:
                    _entry = _entry == null ? "0." : _entry.Contains(".") ? _entry : _entry + ".";
                    break;
                case CalcButtonType.Back:
                    if (_entry != null)
                    {
                        _entry = _entry.Length > 1 ? _entry.Substring(0, _entry.Length - 1) : "0";
                    }

                    break;
                case CalcButtonType.Clear:
                    _entry = null;
                    _pending = null;
                    _accumulator = 0m;
                    _value = 0m;
                    break;
                case CalcButtonType.Sign:
                    if (_entry != null)
                    {
                        _entry = _entry.StartsWith("-") ? _entry.Substring(1) : "-" + _entry;
                    }
                    else
                    {
                        _value = -_value;
                    }

                    break;
                case CalcButtonType.Add:
                case CalcButtonType.Subtract:
                case CalcButtonType.Multiply:
                case CalcButtonType.Divide:
                    if (_pending == null)
                    {
                        _accumulator = _value;
                    }
                    else if (_entry != null)
                    {
                        _accumulator = Compute(_accumulator, _pending.Value, _value);
                        _value = _accumulator;
                    }

                    _pending = btn.ButtonType;
                    _entry = null;
                    break;
                case CalcButtonType.Equal:
                    if (_pending != null)
                    {
                        _value = Compute(_accumulator, _pending.Value, _value);
                        _pending = null;
                    }

                    _entry = null;
                    break;
            }

            if (_entry != null)
            {
                _value = decimal.Parse(_entry == "-" ? "0" : _entry.TrimEnd('.'), CultureInfo.InvariantCulture);
            }

            Invalidate();
        }

        protected override Size CalcFormSizeCore()
        {
            var button = BestButtonSize;
            var indent = ViewInfo.CalcBtnIndent;
            var width = 4 * button.Width + 3 * indent + 2 * (indent + 1);
            var height = DisplayHeight + 5 * button.Height + 4 * indent + ViewInfo.MemBtnIndent + 3 * (indent + 1);
            return new Size(width, height);
        }

        protected override void LayoutContent(Rectangle content)
        {
            var size = BestButtonSize;
            var indent = ViewInfo.CalcBtnIndent;
            for (var i = 0; i < _buttons.Count; i++)
            {
                var row = i / 4;
                var y = content.Top + row * (size.Height + indent) + (row > 0 ? ViewInfo.MemBtnIndent : 0);
                _buttons[i].Button.Bounds = new Rectangle(content.Left + i % 4 * (size.Width + indent), y, size.Width, size.Height);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var display = ViewInfo.DisplayRect;
            e.Graphics.FillRectangle(SystemBrushes.Window, display);
            ControlPaint.DrawBorder3D(e.Graphics, display, Border3DStyle.SunkenOuter);
            var text = _entry ?? _value.ToString(CultureInfo.CurrentCulture);
            TextRenderer.DrawText(e.Graphics, text, Font, Rectangle.Inflate(display, -4, 0), SystemColors.WindowText,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        internal override void OnBeforeShowPopup()
        {
            _value = OwnerEdit.Value;
            _accumulator = 0m;
            _pending = null;
            _entry = null;
        }

        /// <summary>Enter works out the result and closes the popup; Back and Delete press back and clear.</summary>
        internal override void ProcessKeyDown(KeyEventArgs e)
        {
            base.ProcessKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Enter:
                    Press('=');
                    ClosePopup();
                    break;
                case Keys.Back:
                    Press('\b');
                    break;
                case Keys.Delete:
                    Press('c');
                    break;
                default:
                    return;
            }

            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        /// <summary>A typed digit, point (also the culture's decimal separator), operator or = presses its button.</summary>
        internal override void ProcessKeyPress(KeyPressEventArgs e)
        {
            var key = e.KeyChar.ToString() == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator ? '.' : e.KeyChar;
            if (key != '\b')
            {
                Press(key);
            }
        }

        private void Press(char key)
        {
            var button = _buttons.FirstOrDefault(b => b.Key == key).Button;
            if (button != null)
            {
                ProcessButtonClick(button);
            }
        }

        private decimal Compute(decimal left, CalcButtonType operation, decimal right)
        {
            decimal result;
            switch (operation)
            {
                case CalcButtonType.Add: result = left + right; break;
                case CalcButtonType.Subtract: result = left - right; break;
                case CalcButtonType.Multiply: result = left * right; break;
                default:
                    if (right == 0m)
                    {
                        return left;
                    }

                    result = left / right;
                    break;
            }

            return Math.Round(result, OwnerEdit.Properties.Precision);
        }
    }
}
