using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;

namespace VALNEVIK.Huxley.Utilities.Context
{
    /// <summary>
    /// Reads the application's settings (appSettings in its .config file).
    /// </summary>
    public class ConfigurationHelper
    {
        public static ConfigurationHelper Instance { get; } = new ConfigurationHelper();

        /// <summary>
        /// The setting converted to T (an enum by its member names, e.g. "Warning" or
        /// "Warning, Error"), or defaultValue when the key is missing or empty.
        /// </summary>
        public T GetAppSetting<T>(string key, T defaultValue)
        {
            var value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, value);
        }
    }
}
