using System;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    /// <summary>
    /// Writes to the application's log.
    /// </summary>
    public interface ILogger
    {
        void Info(string message);

        void ErrorException(string message, Exception exception);
    }
}
