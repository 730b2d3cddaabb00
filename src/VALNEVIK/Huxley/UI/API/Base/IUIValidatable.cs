using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An object that checks its own values and reports what is wrong with the named fields.
    /// </summary>
    public interface IUIValidatable
    {
        IEnumerable<IUIValidationResult> ValidationResults(List<string> fieldNames, bool synchronous);
    }
}
