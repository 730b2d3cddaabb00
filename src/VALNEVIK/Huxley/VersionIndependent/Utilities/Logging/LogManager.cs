/*
 * Gives each caller a logger named after the class of the method that called
 * GetCurrentClassLogger; the logger puts that name before each message and writes it through
 * Trace.
 */
using System;
using System.Diagnostics;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    /// <summary>
    /// Hands out loggers named after their class; they write through System.Diagnostics.Trace.
    /// </summary>
    public static class LogManager
    {
        public static ILogger GetCurrentClassLogger()
        {
            // Frame 1 is the method that called this one; with no method or declaring type there,
            // the logger is named Huxley.
            var type = new StackFrame(1, false).GetMethod()?.DeclaringType;
            return new TraceLogger(type?.FullName ?? "Huxley");
        }

        private class TraceLogger : ILogger
        {
            private readonly string _name;

            public TraceLogger(string name)
            {
                _name = name;
            }

            public void Info(string message)
            {
                Trace.TraceInformation("{0}: {1}", _name, message);
            }

            public void ErrorException(string message, Exception exception)
            {
                Trace.TraceError("{0}: {1} {2}", _name, message, exception);
            }
        }
    }
}
