using System;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Raised when the application itself is given settings it cannot work with.
    /// </summary>
    public class HuxleyApplicationException : Exception
    {
        public HuxleyApplicationException(ExceptionCodes exceptionCode)
            : base(exceptionCode.ToString())
        {
            ExceptionCode = exceptionCode;
        }

        public ExceptionCodes ExceptionCode { get; }
    }
}
