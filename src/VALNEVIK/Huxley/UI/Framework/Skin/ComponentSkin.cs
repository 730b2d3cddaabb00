using System;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Applies a skin's look to a component, from the component's current state.
    /// </summary>
    public abstract class ComponentSkin
    {
        public abstract void Update(Component component);

        /// <summary>
        /// Applies the look for an event of the component (a paint or an item click); by default
        /// the same as Update(component).
        /// </summary>
        public virtual void Update(Component component, EventArgs e)
        {
            Update(component);
        }
    }
}
