using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// One business rule on one property of a type, such as "CommonBusinessRules.StringMaxLength"
    /// with the parameter "20". Rules without a parameter carry an empty one.
    /// </summary>
    public interface IUIBusinessRuleDescriptor
    {
        string PropertyName { get; }

        Type ObjectType { get; }

        string RuleName { get; }

        string Parameter { get; }
    }
}
