namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// What the ABN register says of an ABN: None when the number is not a valid or known ABN,
    /// NotFound when the register could not be asked.
    /// </summary>
    public enum AbnOnLineStatus
    {
        None,
        Active,
        Cancelled,
        NotFound
    }
}
