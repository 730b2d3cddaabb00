// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    /// <summary>A constant: 'text', a number, True/False, #date# or null.</summary>
    [Serializable]
    public class OperandValue : CriteriaOperator
    {
        public OperandValue()
        {
        }

        public OperandValue(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public override string ToString()
        {
            switch (Value)
            {
                case null:
                    return "null";
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case char c:
                    return "'" + (c == '\'' ? "''" : c.ToString()) + "'";
                case bool b:
                    return b ? "True" : "False";
                case DateTime date:
                    return "#" + date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                case Enum e:
                    return "'" + e + "'";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return "'" + Value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
