namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// The codes the application's exceptions carry; each has a localised message.
    /// </summary>
    public enum ExceptionCodes
    {
        DevParametersInvalidMin = 10001,
        DateMinSet = 10010,
        InvalidAmountFormat = 10012,
        NumericOutsideValidRange = 10013
    }
}
