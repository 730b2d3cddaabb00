namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A choice from a look-up list, standing for the stored object with the same Id.
    /// </summary>
    public interface IDomainObjectLookup
    {
        int Id { get; }
    }
}
