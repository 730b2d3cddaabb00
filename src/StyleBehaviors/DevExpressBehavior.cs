using System.Windows.Forms;
using DevExpress.LookAndFeel;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Controls.Widgets;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    ///     Provides base DevExpress behavior.
    /// </summary>
    /// <typeparam name="TComponent">Type of component.</typeparam>
    public class DevExpressBehavior<TComponent> : StateComponentBehavior<TComponent>,
        IComponentBehavior<ExtPopupDateEditForm>,
        IComponentBehavior<ExtPopupCalendarControl>,
        IComponentBehavior<ExtCalculatorPopupForm>,
        IComponentBehavior<MouseOverlay>
        where TComponent : Control, ISupportLookAndFeel

    {
        /// <summary>
        /// Gets or sets the name of the skin.
        /// </summary>
        protected string SkinName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevExpressBehavior{TComponent}" /> class.
        /// </summary>
        /// <param name="skinManager">The skin manager.</param>
        /// <param name="skinFactory">The skin factory.</param>
        public DevExpressBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

        /// <summary>
        ///     Connects the specified component to this behavior.
        /// </summary>
        /// <param name="component">The component.</param>
        public override void Connect(TComponent component)
        {
            // Records the skin the control had before styling, so the standard skin can fall back
            // to it later.
            SkinName = component.LookAndFeel.ActiveSkinName;
            // Layout is suspended while the skin name changes and the base state is stored, so the
            // control lays out only once, at ResumeLayout.
            component.SuspendLayout();
            SetSkinName(component);
            base.Connect(component);
            component.ResumeLayout();
        }

        /// <summary>
        ///     Applies the skin.
        /// </summary>
        protected override void ApplySkin()
        {
            SetSkinName(Parent);

            base.ApplySkin();
        }

        /// <summary>
        /// Sets the name of the skin.
        /// </summary>
        /// <param name="component">The component.</param>
        protected virtual void SetSkinName(TComponent component)
        {
            // For any skin but Standard, the skin enum's name is passed as the DevExpress skin
            // name; Standard restores the control's own skin recorded at Connect.
            var skinName = SkinManager.CurrentSkin != HuxleySkin.Standard
                               ? SkinManager.CurrentSkin.ToString()
                               : SkinName;
            component.SetDevExpressSkinName(skinName);
        }

        /// <summary>
        ///     Connects the specified component to this behavior.
        /// </summary>
        /// <param name="component">The component.</param>
        public void Connect(ExtPopupDateEditForm component)
        {
            // The "as" cast yields null when the popup is not a TComponent, and that null is
            // passed on to Connect.
            Connect(component as TComponent);
        }

        /// <summary>
        ///     Connects the specified component to this behavior.
        /// </summary>
        /// <param name="component">The component.</param>
        public void Connect(ExtPopupCalendarControl component)
        {
            Connect(component as TComponent);
        }

        /// <summary>
        ///     Connects the specified component to this behavior.
        /// </summary>
        /// <param name="component">The component.</param>
        public void Connect(ExtCalculatorPopupForm component)
        {
            Connect(component as TComponent);
        }

        /// <summary>
        /// Connects the specified component to this behavior.
        /// </summary>
        /// <param name="component">The component.</param>
        public void Connect(MouseOverlay component)
        {
            Connect(component as TComponent);
        }
    }
}
