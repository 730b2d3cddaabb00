// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Globalization;

namespace DevExpress.Utils
{
    /// <summary>
    /// How a value is turned into text: with FormatType None the value's own text, otherwise the
    /// value formatted with FormatString ("n2", "c", "d", "#,##0.00"...).
    /// </summary>
    public class FormatInfo
    {
        private string _formatString = string.Empty;
        internal event EventHandler Changed;

        private FormatType _formatType;

        public FormatType FormatType
        {
            get => _formatType;
            set
            {
                _formatType = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public string FormatString
        {
            get => _formatString;
            set
            {
                _formatString = value ?? string.Empty;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The culture (or other provider) values are written and read with; null is the current culture.</summary>
        public IFormatProvider Format { get; set; }

        /// <summary>The text of a value: its own text, or formatted with FormatString.</summary>
        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }

            if (FormatType != FormatType.None && !string.IsNullOrEmpty(_formatString) && value is IFormattable formattable)
            {
                try
                {
                    return formattable.ToString(_formatString, Format ?? CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    return value.ToString();
                }
            }

            return value.ToString();
        }
    }
}
