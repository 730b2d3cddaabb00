/*
 * Gives widgets and tile panels a behavior that adds nothing of its own. Both Connect overloads
 * cast the component to TComponent and pass it to the base connection.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.UI.Controls.Widgets;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class EmptyStyleBehaviour<TComponent> : BaseComponentBehavior<TComponent>, IComponentBehavior<Widget>, IComponentBehavior<TilePanel>
        where TComponent : Component
    {
        public EmptyStyleBehaviour(ISkinManager skinManager, ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

        public void Connect(Widget component)
        {
            // The as-cast gives null when the widget is not a TComponent, and that null is passed
            // on to base.Connect.
            base.Connect(component as TComponent);
        }

        public void Connect(TilePanel component)
        {
            base.Connect(component as TComponent);
        }
    }
}
