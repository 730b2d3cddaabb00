using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// The character a key press types on a US keyboard.
    /// </summary>
    public static class KeysExtensions
    {
        private const string ShiftedDigits = ")!@#$%^&*(";

        /// <summary>
        /// Letters, digits, the space bar, the number pad and the punctuation keys give their
        /// character (shifted with Shift); any other key, and any key with Alt, gives null.
        /// </summary>
        public static char? GetCharFromKeyPressed(this Keys key, bool shift, bool alt)
        {
            if (alt)
            {
                return null;
            }

            if (key >= Keys.A && key <= Keys.Z)
            {
                var letter = (char)('a' + (key - Keys.A));
                return shift ? char.ToUpperInvariant(letter) : letter;
            }

            if (key >= Keys.D0 && key <= Keys.D9)
            {
                var digit = key - Keys.D0;
                return shift ? ShiftedDigits[digit] : (char)('0' + digit);
            }

            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
            {
                return (char)('0' + (key - Keys.NumPad0));
            }

            switch (key)
            {
                case Keys.Space: return ' ';
                case Keys.Add: return '+';
                case Keys.Subtract: return '-';
                case Keys.Multiply: return '*';
                case Keys.Divide: return '/';
                case Keys.Decimal: return '.';
                case Keys.OemMinus: return shift ? '_' : '-';
                case Keys.Oemplus: return shift ? '+' : '=';
                case Keys.Oemcomma: return shift ? '<' : ',';
                case Keys.OemPeriod: return shift ? '>' : '.';
                case Keys.OemQuestion: return shift ? '?' : '/';
                case Keys.OemSemicolon: return shift ? ':' : ';';
                case Keys.OemQuotes: return shift ? '"' : '\'';
                case Keys.OemOpenBrackets: return shift ? '{' : '[';
                case Keys.OemCloseBrackets: return shift ? '}' : ']';
                case Keys.OemPipe: return shift ? '|' : '\\';
                case Keys.Oemtilde: return shift ? '~' : '`';
                default: return null;
            }
        }
    }
}
