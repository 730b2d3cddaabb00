namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A stored business object, known by its Id.
    /// </summary>
    public interface IUIEntity
    {
        int Id { get; }
    }
}
