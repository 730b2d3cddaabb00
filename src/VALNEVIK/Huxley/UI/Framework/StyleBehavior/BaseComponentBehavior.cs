using System;
using System.ComponentModel;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
    /// <summary>
    /// Connects a component to the skin: applies the current skin to it on Connect, and again
    /// whenever the skin manager's CurrentSkin changes, until the component is disposed.
    /// </summary>
    public abstract class BaseComponentBehavior<TComponent> : IComponentBehavior<TComponent>
        where TComponent : Component
    {
        private readonly ISkinFactory _skinFactory;

        protected BaseComponentBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
        {
            SkinManager = skinManager;
            _skinFactory = skinFactory;
        }

        protected TComponent Parent { get; set; }

        protected ISkinManager SkinManager { get; }

        /// <summary>
        /// The component skin of the current skin.
        /// </summary>
        protected ComponentSkin ComponentSkin => _skinFactory.GetComponentSkin(SkinManager.CurrentSkin);

        public virtual void Connect(TComponent component)
        {
            Parent = component;
            RegisterBehaviors();
            ApplySkin();
            SkinManager.CurrentSkinChanged += OnCurrentSkinChanged;
            component.Disposed += (sender, e) => SkinManager.CurrentSkinChanged -= OnCurrentSkinChanged;
        }

        protected virtual void RegisterBehaviors()
        {
        }

        protected virtual void ApplySkin()
        {
            ComponentSkin.Update(Parent);
        }

        private void OnCurrentSkinChanged(object sender, EventArgs e)
        {
            ApplySkin();
        }
    }
}
