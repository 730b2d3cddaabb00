// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>
    /// Applies one mask to typing, parsing and formatting. A mask that cannot be used (a bad
    /// regular expression or format) throws when the manager is made.
    /// </summary>
    internal class MaskManager
    {
        private static readonly Regex StandardNumericFormat = new Regex("^[cCnNfFdDpPgG][0-9]{0,2}$");
        private readonly MaskType _maskType;
        private readonly string _editMask;
        private readonly bool _ignoreMaskBlank;
        /// <summary>
        /// This manager reads only MaskType, EditMask, IgnoreMaskBlank and Culture.
        /// ShowPlaceHolders and AutoComplete have no effect here, whereas DevExpress shows
        /// placeholder characters and completes RegEx input with them.
        /// </summary>
        private readonly Regex _wholeText;
        private readonly RegexPrefixMatcher _prefix;
        private readonly string _numberFormat;
        private readonly int _maxIntegerDigits = -1;
        private readonly int _maxDecimals = -1;
        private readonly bool _percentFormat;
        private readonly CultureInfo _culture;
        private readonly string _dateSample;

        public MaskManager(MaskProperties mask)
        {
            _maskType = mask.MaskType;
            _editMask = mask.EditMask ?? string.Empty;
            _ignoreMaskBlank = mask.IgnoreMaskBlank;
            _culture = mask.Culture ?? CultureInfo.CurrentCulture;
            switch (_maskType)
            {
                case MaskType.RegEx:
                    _wholeText = new Regex("^(?:" + _editMask + ")$");
                    _prefix = new RegexPrefixMatcher(_editMask);
                    break;
                case MaskType.Numeric:
                    _numberFormat = ToNumberFormat(_editMask, out _maxIntegerDigits, out _maxDecimals);
                    _percentFormat = _numberFormat.StartsWith("p", StringComparison.OrdinalIgnoreCase) && StandardNumericFormat.IsMatch(_numberFormat);
                    1m.ToString(_numberFormat, _culture);
                    break;
                case MaskType.DateTime:
                    _dateSample = new DateTime(2000, 12, 28, 23, 59, 59).ToString(DateFormat, _culture);
                    break;
            }
        }

        public MaskType MaskType => _maskType;

        private string DateFormat => string.IsNullOrEmpty(_editMask) ? "d" : _editMask;

        /// <summary>Whether a text the user is typing may stand, before it is complete.</summary>
        public bool IsTextAcceptable(string text)
        {
            switch (_maskType)
            {
                case MaskType.Numeric:
                    return IsNumericTextAcceptable(text);
                case MaskType.RegEx:
                    return _prefix.IsPrefix(text);
                case MaskType.DateTime:
                    // Digits, and the separators and letters that a date of the pattern holds.
                    return text.All(c => char.IsDigit(c) || (char.IsLetter(c) ? _dateSample.Any(char.IsLetter) : _dateSample.IndexOf(c) >= 0));
                default:
                    return true;
            }
        }

        /// <summary>
        /// Turns the text into a value: a decimal, a DateTime or the text itself. A blank text gives
        /// null. False when the text does not fit the mask.
        /// </summary>
        public bool TryParse(string text, out object value)
        {
            value = null;
            if (string.IsNullOrWhiteSpace(text))
            {
                return _maskType != MaskType.RegEx || _ignoreMaskBlank || _wholeText.IsMatch(text ?? string.Empty);
            }

            switch (_maskType)
            {
                case MaskType.Numeric:
                    if (!TryParseNumber(text, out var number))
                    {
                        return false;
                    }

                    value = _percentFormat ? number / 100m : number;
                    return true;
                case MaskType.DateTime:
                    if (!DateTime.TryParse(text, _culture, DateTimeStyles.None, out var date))
                    {
                        return false;
                    }

                    value = date;
                    return true;
                case MaskType.RegEx:
                    value = text;
                    return _wholeText.IsMatch(text);
                default:
                    value = text;
                    return true;
            }
        }

        /// <summary>The text the mask shows for a value.</summary>
        public string Format(object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }

            try
            {
                switch (_maskType)
                {
                    case MaskType.Numeric when value is IConvertible && !(value is string) && !(value is DateTime):
                        return Convert.ToDecimal(value, _culture).ToString(_numberFormat, _culture);
                    case MaskType.DateTime when value is DateTime date:
                        return date.ToString(DateFormat, _culture);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
            }

            return Convert.ToString(value, _culture);
        }

        private bool TryParseNumber(string text, out decimal number)
        {
            var format = _culture.NumberFormat;
            var cleaned = text.Replace(format.CurrencySymbol, string.Empty).Replace("$", string.Empty)
                .Replace(format.PercentSymbol, string.Empty).Trim();
            return decimal.TryParse(cleaned, NumberStyles.Number, _culture, out number);
        }

        private bool IsNumericTextAcceptable(string text)
        {
            var format = _culture.NumberFormat;
            var integerDigits = 0;
            var decimals = 0;
            var inDecimals = false;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (char.IsDigit(c))
                {
                    if (inDecimals) decimals++; else integerDigits++;
                    continue;
                }

                var s = c.ToString();
                if (s == format.NumberDecimalSeparator || s == format.CurrencyDecimalSeparator)
                {
                    if (inDecimals || _maxDecimals == 0)
                    {
                        return false;
                    }

                    inDecimals = true;
                    continue;
                }

                if (s == format.NegativeSign || s == format.NumberGroupSeparator || s == format.CurrencyGroupSeparator
                    || s == format.CurrencySymbol || s == format.PercentSymbol || c == '$' || c == ' ' || c == '(' || c == ')')
                {
                    continue;
                }

                return false;
            }

            return (_maxIntegerDigits < 0 || integerDigits <= _maxIntegerDigits) && (_maxDecimals < 0 || decimals <= _maxDecimals);
        }

        /// <summary>
        /// A standard format ("n2", "c") is used as it is. A custom mask ("$,####0.00##",
        /// "####0 %%") becomes a .NET custom format: a comma anywhere turns on digit grouping, "%%"
        /// is a literal percent sign, and the placeholders give the largest number of digits.
        /// </summary>
        private static string ToNumberFormat(string mask, out int maxIntegerDigits, out int maxDecimals)
        {
            maxIntegerDigits = -1;
            maxDecimals = -1;
            if (string.IsNullOrEmpty(mask))
            {
                return "G";
            }

            if (StandardNumericFormat.IsMatch(mask))
            {
                if (mask.Length > 1 && "nNfFcCpP".IndexOf(mask[0]) >= 0)
                {
                    maxDecimals = int.Parse(mask.Substring(1), CultureInfo.InvariantCulture);
                }

                return mask;
            }

            var grouping = mask.Contains(",");
            var working = mask.Replace(",", string.Empty).Replace("%%", "\u0001");
            var first = working.IndexOfAny(new[] { '#', '0' });
            if (first < 0)
            {
                throw new FormatException("The numeric mask has no digit placeholders: " + mask);
            }

            var last = working.LastIndexOfAny(new[] { '#', '0', '.' });
            var prefix = working.Substring(0, first);
            var core = working.Substring(first, last - first + 1);
            var suffix = working.Substring(last + 1);
            var point = core.IndexOf('.');
            var integerPart = point < 0 ? core : core.Substring(0, point);
            var decimalPart = point < 0 ? string.Empty : core.Substring(point + 1);
            maxIntegerDigits = integerPart.Length;
            maxDecimals = decimalPart.Length;

            var result = new StringBuilder();
            result.Append(Literal(prefix));
            result.Append(grouping ? "#,##0" : "0");
            if (point >= 0 && decimalPart.Length > 0)
            {
                result.Append('.').Append(decimalPart);
            }

            result.Append(Literal(suffix));
            return result.ToString();
        }

        private static string Literal(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var escaped = new StringBuilder();
            foreach (var c in text)
            {
                if (c == '\u0001')
                {
                    escaped.Append("\\%");
                }
                else if (char.IsLetterOrDigit(c) || c == '\\' || c == '\'' || c == '"' || c == '%' || c == ';' || c == '#' || c == '.')
                {
                    escaped.Append('\\').Append(c);
                }
                else
                {
                    escaped.Append(c);
                }
            }

            return escaped.ToString();
        }
    }
}
