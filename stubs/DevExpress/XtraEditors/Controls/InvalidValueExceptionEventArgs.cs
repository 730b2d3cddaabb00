// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A value that could not be accepted, with the message to show for it.</summary>
    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(Exception exception, string errorText)
        {
            Exception = exception;
            ErrorText = errorText;
        }

        public Exception Exception { get; }

        public string ErrorText { get; set; }

        /// <summary>What is done with the value: by default a message is shown.</summary>
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }
}
