// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// The text of a criteria part as filter strings write it: a property as "[Name]", a constant
    /// as "'text'"; any other value its plain text.
    /// </summary>
    public static class LegacyExtensions
    {
        public static string LegacyToString(this object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case CriteriaOperator criteria:
                    return criteria.ToString();
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }
}
