using System;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Raised when the company file is locked by another user, so the work cannot be done now.
    /// </summary>
    public class FileLockedException : Exception
    {
    }
}
