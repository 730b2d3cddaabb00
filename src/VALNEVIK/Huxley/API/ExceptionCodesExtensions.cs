using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// The messages shown for exception codes. A message is looked up by the key of the field kind
    /// the caller shows it for ("Numeric", "Date", ...); a key without its own text falls back to
    /// the code's text. Only English texts exist, so every product profile gets them.
    /// </summary>
    public static class ExceptionCodesExtensions
    {
        private static readonly Dictionary<string, string> FieldTexts = new Dictionary<string, string>
        {
            { "Numeric", "Please enter a number within the allowed range." },
            { "Date", "Please enter a valid date." },
            { "DateMinSet", "The date cannot be earlier than {0}." }
        };

        private static readonly Dictionary<ExceptionCodes, string> CodeTexts = new Dictionary<ExceptionCodes, string>
        {
            { ExceptionCodes.DevParametersInvalidMin, "The minimum value is not valid." },
            { ExceptionCodes.DateMinSet, "The date is earlier than allowed." },
            { ExceptionCodes.InvalidAmountFormat, "The amount is not in a valid format." },
            { ExceptionCodes.NumericOutsideValidRange, "The number is outside the allowed range." }
        };

        public static string GetLocalisedText(this ExceptionCodes code, IUIProductProfile profile, string fieldKey)
        {
            if (fieldKey != null && FieldTexts.TryGetValue(fieldKey, out var text))
            {
                return text;
            }

            return CodeTexts.TryGetValue(code, out text) ? text : code.ToString();
        }
    }
}
