/*
 * Lets the base component behavior, built with the given skin manager and skin factory, style
 * CusShapeControl instances; it adds no styling logic of its own.
 */
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class CusShapeControlStyleBehavior : BaseComponentBehavior<CusShapeControl>
    {

        public CusShapeControlStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

    }
}
