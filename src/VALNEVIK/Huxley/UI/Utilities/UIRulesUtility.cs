using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Looks rules up by name among the rule descriptors of one property.
    /// </summary>
    public static class UIRulesUtility
    {
        public static bool RuleExists(this IEnumerable<IUIBusinessRuleDescriptor> rules, string rule)
        {
            return Find(rules, rule) != null;
        }

        /// <summary>
        /// The parameter of the named rule, or null when the rule is absent.
        /// </summary>
        public static string GetRuleParameter(this IEnumerable<IUIBusinessRuleDescriptor> rules, string rule)
        {
            return Find(rules, rule)?.Parameter;
        }

        /// <summary>
        /// The parameter of the named rule converted to T (invariant culture). The default is
        /// returned when the rule is absent or its parameter does not convert.
        /// </summary>
        public static T GetRuleParameter<T>(this IEnumerable<IUIBusinessRuleDescriptor> rules, string rule, T defaultValue)
        {
            var parameter = GetRuleParameter(rules, rule);
            if (string.IsNullOrEmpty(parameter))
            {
                return defaultValue;
            }

            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, parameter);
            }
            catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex.InnerException is FormatException || ex.InnerException is OverflowException)
            {
                return defaultValue;
            }
        }

        private static IUIBusinessRuleDescriptor Find(IEnumerable<IUIBusinessRuleDescriptor> rules, string rule)
        {
            return rules?.FirstOrDefault(x => x.RuleName == rule);
        }
    }
}
