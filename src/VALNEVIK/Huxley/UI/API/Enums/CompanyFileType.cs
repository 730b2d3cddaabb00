namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Where the open company file lives.
    /// </summary>
    public enum CompanyFileType
    {
        Unknown,
        V1Local,
        Local,
        Network,
        CloudLive,
        CloudTest
    }
}
