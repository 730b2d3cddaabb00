using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;
using VALNEVIK.Huxley.UI.Utilities;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.External
{

    /// <summary>
    /// Represents an Input ExtTextEdit control that only allows the entry of percentages.
    /// </summary>
    public sealed class ExtPercentTextEdit : ExtTextEdit
    {
        private const string _propertyName = "EditValue";
        private bool _allowOver100Percent;

        /// <summary>
        /// Initializes a new instance of PercentTextEdit.
        /// </summary>
        public ExtPercentTextEdit()
        {
            // The data binding is handled through an overload of ApplyBindingAndFormatting(),
            // to avoid the ExtTextEdit's logic for handling "conventional" data types.
            SuppressAutoFormatting = true;

            Properties.Mask.IgnoreMaskBlank = false;
            Properties.Mask.ShowPlaceHolders = false;
            Properties.AllowNullInput = DefaultBoolean.False;
            // UpdateMask returns early in design mode, so the designer gets no percent mask.
            UpdateMask();

            Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            Properties.Appearance.Options.UseTextOptions = true;
            base.Validating += ExtPercentTextEdit_Validating;
            this.Disposed  += ExtPercentTextEdit_Disposed;
        }

        /// <summary>
        /// Gets or sets whether values over 100 percent are allowed.
        /// Note that the value is stored as is.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowOver100Percent
        {
            get { return _allowOver100Percent; }

            set
            {
                // The mask is rebuilt only when the value actually changes.
                if (_allowOver100Percent == value)
                {
                    return;
                }

                _allowOver100Percent = value;
                UpdateMask();
            }
        }

        /// <summary>
        /// Applies data binding and formatting to an object property.
        /// This overload handles binding of a decimal value, and displays it
        /// as a percentage (the field has to allow a value of < 100%). The PercentEdit
        /// and ExtTextEdit have very different input "behaviour", so a single property can not
        /// be correctly formatted using both controls and keeping the look & feel
        /// consistent.
        /// </summary>
        /// <param name="objectToBindTo">Object to bind to.</param>
        /// <param name="propertyToBind">Property of the object to bind to.</param>
        public override void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // Unlike the base method, a null object returns right away without applying the style
            // or raising DisplayStateChanged.
            if (!DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
            {
                return;
            }

            if (objectToBindTo == null)
            {
                return;
            }

            // With OnValidation, the source is updated only after the Validating handler below
            // lets the value through.
            Binding binding = new Binding(_propertyName, objectToBindTo, propertyToBind, true, DataSourceUpdateMode.OnValidation);
            binding.Format += (sender, args) =>
                {
                    if (args.Value == null || args.Value == DBNull.Value)
                    {
                        // Null and DBNull are shown as "0.0%", and in Parse they become 0m, so an
                        // empty source and zero look the same.
                        args.Value = "0.0%";
                    }
                    else
                    {
                        // One decimal place is kept. For example, 12.34 is shown as 12.3% with the
                        // current culture's decimal separator.
                        args.Value = string.Format("{0:0.0}%", Convert.ToDecimal(args.Value, CultureInfo.CurrentCulture));
                    }
                };
            binding.Parse += (sender, args) =>
                {
                    if (args.Value == null || args.Value == DBNull.Value)
                    {
                        args.Value = 0m;
                        return;
                    }
                    var currentValue = args.Value;
                    if (currentValue is decimal)
                    {
                        var currentValueDecimal = (decimal)currentValue;
                        args.Value = currentValueDecimal;
                        return;
                    }

                    decimal parsed;
                    // Text that cannot be parsed is stored as 0m instead of failing the binding.
                    if (!TryParsePercentText(args.Value.ToString(), out parsed))
                    {
                        args.Value = 0m;
                        return;
                    }

                    args.Value = parsed;
                };

            DataBindings.Add(binding);
        }

        private void ExtPercentTextEdit_Disposed(object sender, EventArgs e)
        {
            Validating -= ExtPercentTextEdit_Validating;
            Disposed -= ExtPercentTextEdit_Disposed;
        }

        private void ExtPercentTextEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            decimal parsed;
            var hasValidPercent = TryParsePercentText(Text, out parsed);
            // Without AllowOver100Percent, only 0 to 100 inclusive is accepted. Otherwise any
            // parseable value is accepted, and Validating adds no upper or lower bound.
            if (hasValidPercent && (AllowOver100Percent || (parsed >= 0m && parsed <= 100m)))
            {
                return;
            }

            // Validation is cancelled and all text is selected, so the user can retype the value.
            e.Cancel = true;
            SelectAll();
        }

        private void UpdateMask()
        {
            if (DesignMode)
            {
                return;
            }

            Properties.Mask.MaskType = MaskType.RegEx;
            if (AllowOver100Percent)
            {
                Properties.Mask.EditMask = @"[0-9]+([.,][0-9])?%?";
                return;
            }

            // The capped mask allows 0 to 99.9 and 100, with an optional .0 on 100. For example,
            // 100.5 cannot be typed.
            Properties.Mask.EditMask = @"(100([.,]0)?|[0-9]{1,2}([.,][0-9])?)%?";
        }

        /// <summary>
        /// Parses a percentage edit mask value into a decimal.
        /// </summary>
        private static bool TryParsePercentText(string input, out decimal parsed)
        {
            parsed = default(decimal);
            if (string.IsNullOrWhiteSpace(input))
            {
                return false;
            }

            var normalized = input.Trim();
            if (normalized.EndsWith("%", StringComparison.Ordinal))
            {
                normalized = normalized.Substring(0, normalized.Length - 1).Trim();
            }

            // A trailing separator is completed, so "12." is parsed as "12.0".
            if (normalized.EndsWith(".", StringComparison.Ordinal) || normalized.EndsWith(",", StringComparison.Ordinal))
            {
                normalized += "0";
            }

            var hasDot = normalized.IndexOf('.') >= 0;
            var hasComma = normalized.IndexOf(',') >= 0;
            // Both separators at once are rejected, so values such as 1,234.5 fail to parse.
            if (hasDot && hasComma)
            {
                return false;
            }

            var currentDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Either separator is accepted as the decimal point by mapping it to the current
            // culture's separator. For example, "12.5" becomes "12,5" in a culture that uses a
            // comma.
            if (hasDot && currentDecimalSeparator == ",")
            {
                normalized = normalized.Replace(".", ",");
            }
            else if (hasComma && currentDecimalSeparator == ".")
            {
                normalized = normalized.Replace(",", ".");
            }

            return decimal.TryParse(normalized, NumberStyles.Number, CultureInfo.CurrentCulture, out parsed);
        }
    }
}
