using System;

namespace VALNEVIK.Huxley.UI.Framework.Attributes
{
    /// <summary>
    /// Put on a decimal property that shows an amount: names the property holding the amount
    /// with its currency.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MultiCurrencyAmountMappingAttribute : Attribute
    {
        public MultiCurrencyAmountMappingAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
