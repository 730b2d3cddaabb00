namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
    /// <summary>
    /// The style behaviour of one component of type T.
    /// </summary>
    public interface IComponentBehavior<in T>
    {
        void Connect(T component);
    }
}
