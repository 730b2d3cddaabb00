using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Creates and connects the style behaviour of a component and of the components below it.
    /// </summary>
    public interface IBehaviorFactory
    {
        object CreateBehaviorType(Component component);
    }
}
