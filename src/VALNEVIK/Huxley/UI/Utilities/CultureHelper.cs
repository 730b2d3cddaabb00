using System.Globalization;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// The cultures amounts are typed and shown in.
    /// </summary>
    public static class CultureHelper
    {
        /// <summary>
        /// The culture of the amount's currency.
        /// </summary>
        public static CultureInfo GetCultureInfo(IUIAmount amount)
        {
            return amount.Culture;
        }
    }
}
