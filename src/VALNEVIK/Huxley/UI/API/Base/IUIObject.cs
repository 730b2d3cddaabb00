using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A business object shown on screen; it hands out the rules its properties follow, which the
    /// editors bound to it turn into lengths, masks, limits and mandatory marks.
    /// </summary>
    public interface IUIObject
    {
        IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules();
    }
}
