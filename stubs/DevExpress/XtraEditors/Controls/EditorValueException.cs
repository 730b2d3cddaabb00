// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>An editor's value that does not fit, with the exception that refused it.</summary>
    public class EditorValueException : Exception
    {
        public EditorValueException(Exception sourceException, string message)
            : base(message, sourceException)
        {
            SourceException = sourceException;
        }

        public Exception SourceException { get; }
    }
}
