/*
 * Styles an ExtBarManager and its bar items. RegisterBehaviors hooks the custom draw, item
 * collection change and disposal events, then asks the behavior factory for a behavior for each
 * existing BarItem. Items added later get one from the collection change handler. Each custom draw
 * first paints a rounded hover background and then runs the skin update with the same event
 * arguments. This behavior owns the cached rounded painter and disposes it, after detaching all
 * three handlers, when the manager is disposed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraBars.ViewInfo;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtBarManagerStyleBehavior : BaseComponentBehavior<ExtBarManager>
    {
        private readonly IBehaviorFactory _behaviorFactory;

        private readonly CachedRoundedBackgroundPainter _painter;

        public ExtBarManagerStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory)
            : base(skinManager, skinFactory)
        {
            _behaviorFactory = behaviorFactory;
            _painter = new CachedRoundedBackgroundPainter();
        }

        protected override void RegisterBehaviors()
        {
            Parent.CustomDrawItem -= ExtBarManagerCustomDrawItem;
            Parent.CustomDrawItem += ExtBarManagerCustomDrawItem;

            Parent.Items.CollectionChanged += ItemsCollectionChanged;
            Parent.Disposed += ComponentDisposed;

            AttachBehaviours();
        }

        void ItemsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Removals and refreshes are ignored, so only newly added elements get a behavior.
            if (e.Action == CollectionChangeAction.Add)
            {
                _behaviorFactory.CreateBehaviorType(e.Element as Component);
            }
        }

        private void AttachBehaviours()
        {
            var items = Parent.Items.OfType<BarItem>();
            foreach (var item in items)
            {
                _behaviorFactory.CreateBehaviorType(item);
            }
        }

        private void ComponentDisposed(object sender, System.EventArgs e)
        {
            Parent.CustomDrawItem -= ExtBarManagerCustomDrawItem;
            Parent.Items.CollectionChanged -= ItemsCollectionChanged;
            Parent.Disposed -= ComponentDisposed;

            _painter.Dispose();
        }

        private void ExtBarManagerCustomDrawItem(object sender, BarItemCustomDrawEventArgs e)
        {
            // The hover fill is painted before the skin update for the same event arguments.
            DrawHoverSection(e);
            ComponentSkin.Update(Parent, e);
        }

        private void DrawHoverSection(BarItemCustomDrawEventArgs e)
        {
            if (Parent.HoverBorderRadius.HasValue)
            {
                // Edit links (BarEditLinkViewInfo) get no hover fill. Other links get it only when
                // highlighted and only when HoverBorderRadius has a value.
                var shouldDraw = !(e.LinkInfo is BarEditLinkViewInfo);

                if (shouldDraw)
                {
                    var bounds = e.Bounds;
                    if (e.State == BarLinkState.Highlighted)
                    {
                        // Shrinks the rectangle by 4 px on each side horizontally and by 2 px
                        // vertically. For example, a 100x24 rectangle at (10,5) becomes 92x20 at
                        // (14,7).
                        bounds.Inflate(-4, -2);
                        // A new Border is built from the current radius on every paint, so a
                        // changed HoverBorderRadius shows on the next draw.
                        _painter.Border = new Custom.Border.Border(Parent.HoverBorderRadius.Value);
                        _painter.Paint(e.Graphics, bounds, Parent.HoverBackgroundColor);
                    }
                }
            }
        }
    }
}
