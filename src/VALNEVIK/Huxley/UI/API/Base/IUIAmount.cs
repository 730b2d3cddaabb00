using System.Globalization;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An amount of money in a currency, as a screen shows it.
    /// </summary>
    public interface IUIAmount
    {
        /// <summary>The culture of the amount's currency, which it is typed and shown in.</summary>
        CultureInfo Culture { get; }
    }
}
