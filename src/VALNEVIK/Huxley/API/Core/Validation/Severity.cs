using System;

namespace VALNEVIK.Huxley.API.Core.Validation
{
    /// <summary>
    /// How serious a validation message is. A flag set, so a threshold or a filter can hold
    /// several; All holds every one.
    /// </summary>
    [Flags]
    public enum Severity
    {
        None = 0,
        Information = 1,
        Warning = 2,
        Error = 4,
        Validation = 8,
        All = Information | Warning | Error | Validation
    }
}
