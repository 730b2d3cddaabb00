using System.Globalization;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// The culture an amount is written in.
    /// </summary>
    public static class CultureHelper
    {
        /// <summary>
        /// An amount carries no currency of its own here, so it is written in the client's
        /// culture: its separators and currency symbol.
        /// </summary>
        public static CultureInfo GetCultureInfo(IUIAmount amount)
        {
            return CultureInfo.CurrentCulture;
        }
    }
}
