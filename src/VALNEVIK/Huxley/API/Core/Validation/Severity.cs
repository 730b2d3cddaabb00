using System;

namespace VALNEVIK.Huxley.API.Core.Validation
{
    /// <summary>
    /// How serious a validation message is. The values are flags, so a filter can take several.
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
