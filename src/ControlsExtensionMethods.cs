using System;
using System.Linq;
using System.Text;
using VALNEVIK.Huxley.UI.Controls.External;


namespace VALNEVIK.Huxley.UI.Controls
{
    /// <summary>
    /// Contains extension methods for Controls so that we cannot change the behaviour of DevExpress
    /// </summary>
    public static class ControlsExtensionMethods
    {
        /// <summary>
        /// sets the decimal precision on the calculator control
        /// </summary>
        public static ExtCalculatorControl SetDecimalPrecision(this ExtCalculatorControl calcControl, int num = 2)
        {
            // Throws for a negative count; zero is allowed and keeps no '#' placeholders after the
            // point.
            if (num < 0)
            {
                throw new ArgumentOutOfRangeException("num");
            }
            string fullText = calcControl.Properties.EditMask;
            // IndexOf returns -1 when the mask has no '.', so decimalIndex becomes 0 and the whole
            // mask is treated as the decimal part.
            int decimalIndex = fullText.IndexOf(".", StringComparison.Ordinal) + 1;
            var decimalSymbols = new StringBuilder(fullText.Substring(decimalIndex));
            fullText = fullText.Remove(decimalIndex);
            // Everything before the first '#' at position num or later is kept. For a decimal part
            // of "00####" with num 2, the loop cuts at index 2, leaving "00".
            for (int i = 0; i < decimalSymbols.Length; i++)
            {
                // Only a '#' at or past position num ends the part, so fixed digits or literals
                // before it are never dropped.
                if (i >= num && decimalSymbols[i] == '#')
                {
                    decimalSymbols.Remove(i, decimalSymbols.Length - i);
                    break;
                }
            }
            // The mask is rebuilt from the part up to and including the point plus the trimmed
            // decimal part.
            calcControl.Properties.EditMask = fullText + decimalSymbols;
            return calcControl;
        }

        /// <summary>
        /// if you pass in true then this will ensure that the dollar sign '$' is present in the mask. if false it will ensure that it is absent.
        /// because CommonCurrencyCalculatorControl is just a wrapper around the ExtCalculatorControl, anything that this method does will look broken because you're looking at the wrong thing in code.
        /// <remarks>ONLY EVER CALL THE METHOD ON THE ExtCalculatorControl THAT WILL HAVE A C** FORMAT STRING - look for how we override the EditValue property in the MoneyCalcEdit </remarks>
        /// </summary>
        /// <param name="calcControl">the control</param>
        /// <param name="includeCurrencySymbol">true to include it, false to exclude it</param>
        /// <returns>the new control, in case you like fluent apis. it's the same control that you sent in for convenience</returns>
        public static ExtCalculatorControl SetCurrencySymbol(this ExtCalculatorControl calcControl, bool includeCurrencySymbol = true)
        {
            // if it's not a currency mask string
            if (!calcControl.Properties.DisplayFormat.FormatString.StartsWith("C", StringComparison.InvariantCultureIgnoreCase))
            {
                return calcControl;
            }
            // this is actually the format string to use when producing the display string from the EditValue (decimal)
            string fullText = calcControl.Properties.Mask.EditMask;
            // Any mask that starts with '$' counts as already having the currency sign.
            bool startWithCurrencySign = fullText.StartsWith("$", StringComparison.Ordinal);
            if (includeCurrencySymbol && !startWithCurrencySign)
            {
                fullText = "$" + fullText;
            }
            // This is a non-short-circuit '&', but both operands are plain bools, so the result is
            // the same as '&&'.
            if (!includeCurrencySymbol & startWithCurrencySign)
            {
                fullText = fullText.Substring(1);
            }

            // The edit mask and the edit format string are kept equal, so typing and displaying
            // while editing use the same pattern.
            calcControl.Properties.Mask.EditMask = fullText;
            calcControl.Properties.EditFormat.FormatString = fullText;
            return calcControl;
        }
    }
}
