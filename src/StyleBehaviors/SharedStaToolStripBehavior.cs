/*
 * Provides two state-based skin behaviors, one for standard tool strips and one for their items.
 * The strip behavior asks the behavior factory for a behavior for each item before connecting the
 * strip, and stores padding, colours, font and renderer for restore. The item behavior connects
 * the item first, then creates behaviors for the drop-down items of StaToolStripItem and
 * StaToolStripDropDownButton components. It restores stored state before each skin and updates the
 * component skin whenever the item's icon type changes.
 */
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Controls.Utilities;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    /// One behavior shared by tool strips, context menus and menu strips; each interface Connect
    /// forwards to Connect(TComponent), which hands the items to the factory.
    /// </summary>
    public class SharedStaToolStripBehavior<TComponent> : StateComponentBehavior<TComponent>, IComponentBehavior<StaToolStrip>, IComponentBehavior<StaContextMenuStrip>, IComponentBehavior<StaMenuStrip>
            where TComponent : ToolStrip
    {
        /// <summary>
        /// Used only in Connect(TComponent), to create behaviors for the child items.
        /// </summary>
        private readonly IBehaviorFactory _behaviorFactory;

        public SharedStaToolStripBehavior(ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory) : base(skinManager, skinFactory)
        {
            _behaviorFactory = behaviorFactory;
        }

        protected override void Store(ComponentState<TComponent> state)
        {
            base.Store(state);
            state.Store(c => c.Padding, (c, v) => c.Padding = v)
               .Store(c => c.ForeColor, (c, v) => c.ForeColor = v)
               .Store(c => c.BackColor, (c, v) => c.BackColor = (c is ContextMenuStrip) ? Color.Empty : v)
               .Store(c => c.Font, (c, v) => c.Font = v)
               .Store(c => c.Renderer, (c, v) => c.Renderer = v);
        }

        public override void Connect(TComponent component)
        {
            foreach (var subComp in component.Items)
            {
                // Every entry of Items is a ToolStripItem, which is a Component, so this cast only
                // changes the static type.
                _behaviorFactory.CreateBehaviorType(subComp as Component);
            }

            base.Connect(component);
        }

        void IComponentBehavior<StaToolStrip>.Connect(StaToolStrip component)
        {
            // These are explicit interface implementations, so they are reached only through the
            // interface type. The as-cast gives null when the strip is not a TComponent.
            Connect(component as TComponent);
        }

        void IComponentBehavior<StaContextMenuStrip>.Connect(StaContextMenuStrip component)
        {
            Connect(component as TComponent);
        }

        void IComponentBehavior<StaMenuStrip>.Connect(StaMenuStrip component)
        {
            Connect(component as TComponent);
        }
    }
    public class SharedStaToolStripItemBehavior<TComponent> : StateComponentBehavior<TComponent>, IComponentBehavior<StaToolStripButton> where TComponent : ToolStripItem, IIconTypeControl
    {
        /// <summary>
        /// Protected, so derived behaviors such as the company-file drop-down button behavior can
        /// create behaviors for their own child components.
        /// </summary>
        protected IBehaviorFactory _behaviorFactory { get; private set; }

        public SharedStaToolStripItemBehavior(ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory) : base(skinManager, skinFactory)
        {
            _behaviorFactory = behaviorFactory;
        }

        protected override void Store(ComponentState<TComponent> state)
        {
            base.Store(state);
            state.Store(c => c.Padding, (c, v) => c.Padding = v)
            .Store(c => c.ForeColor, (c, v) => c.ForeColor = v)
            .Store(c => (Image)c.Image?.Clone(), (c, v) => c.Image = v)
            .Store(c => c.TextImageRelation, (c, v) => c.TextImageRelation = v)
            .Store(c => c.AutoSize, (c, v) => c.AutoSize = v)
            .Store(c => c.Height, (c, v) => c.Height = v)
            .Store(c => c.ImageScaling, (c, v) => c.ImageScaling = v);
        }

        public override void Connect(TComponent component)
        {
            // Unlike the strip behavior, this runs the base connection before behaviors for the
            // child items are created.
            base.Connect(component);

            var stItemComponent = component as StaToolStripItem;
            if (stItemComponent != null)
            {
                foreach (var dropDownComponent in stItemComponent.DropDownItems)
                {
                    _behaviorFactory.CreateBehaviorType(dropDownComponent as Component);
                }
            }

            var button = component as StaToolStripDropDownButton;
            if (button != null)
            {
                foreach (var dropDownComponent in button.DropDownItems)
                {
                    _behaviorFactory.CreateBehaviorType(dropDownComponent as Component);
                }
            }
        }

        protected override void ApplySkin()
        {
            // Restoring first means each new skin starts from the state recorded by Store, not
            // from the last skin's result.
            Restore();
            base.ApplySkin();
        }

        protected override void RegisterBehaviors()
        {
            // Unsubscribing first keeps the handler attached only once, even when
            // RegisterBehaviors runs more than once.
            Parent.IconTypeChanged -= Parent_IconTypeChanged;
            Parent.IconTypeChanged += Parent_IconTypeChanged;
        }

        private void Parent_IconTypeChanged(object sender, System.EventArgs e)
        {
            // The skin update runs on every icon-type change, not only when a skin is applied.
            ComponentSkin.Update(Parent);
        }

        public void Connect(StaToolStripButton component)
        {
            base.Connect(component as TComponent);
        }

    }
}
