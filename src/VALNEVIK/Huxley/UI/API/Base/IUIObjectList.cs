using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A list of business objects that hands out the rules its objects' properties follow.
    /// </summary>
    public interface IUIObjectList
    {
        IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules();
    }
}
