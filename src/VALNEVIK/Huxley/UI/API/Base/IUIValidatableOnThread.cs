using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A validatable object whose check can run on a worker thread.
    /// </summary>
    public interface IUIValidatableOnThread : IUIValidatable
    {
        IEnumerable<IUIValidationResult> ValidationResultsNoThread(List<string> fieldNames);
    }
}
