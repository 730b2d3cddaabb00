using System;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Raised by a business object when a value it is given is not acceptable, for example by a
    /// property setter that a binding writes to.
    /// </summary>
    public class HuxleyDataException : Exception
    {
        public HuxleyDataException(ExceptionCodes exceptionCode)
            : base(exceptionCode.ToString())
        {
            ExceptionCode = exceptionCode;
        }

        public ExceptionCodes ExceptionCode { get; }

        /// <summary>
        /// The codes of the domain's own value checks.
        /// </summary>
        public static class DomainErrorCodes
        {
            public const ExceptionCodes NumericOutsideValidRange = ExceptionCodes.NumericOutsideValidRange;
        }
    }
}
