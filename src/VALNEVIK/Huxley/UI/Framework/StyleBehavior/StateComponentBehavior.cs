using System.ComponentModel;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
    /// <summary>
    /// A behaviour that stores the component's original look before connecting, and restores it
    /// before every skin it applies, so no skin's settings carry into the next.
    /// </summary>
    public abstract class StateComponentBehavior<TComponent> : BaseComponentBehavior<TComponent>
        where TComponent : Component
    {
        private ComponentState<TComponent> _state;

        protected StateComponentBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

        public override void Connect(TComponent component)
        {
            Backup(component);
            base.Connect(component);
        }

        protected virtual void Backup(TComponent component)
        {
            _state = new ComponentState<TComponent>(component);
            Store(_state);
        }

        protected virtual void Store(ComponentState<TComponent> state)
        {
        }

        protected virtual void Restore()
        {
            _state?.Restore();
        }

        protected override void ApplySkin()
        {
            Restore();
            base.ApplySkin();
        }
    }
}
