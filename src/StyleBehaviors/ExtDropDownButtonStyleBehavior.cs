/*
 * Moves an ExtDropDownButton between visual states. Hover, leave, mouse down and focus set
 * CurrentState to Hover, Default, Pressed or Focus, then update the skin and repaint. Toggling
 * Enabled switches the state between Default and Disabled. Store adds the height, padding, three
 * fore colours, the pressed and normal appearances and the XP theme flag, all before the base
 * pairs.
 */
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using System;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtDropDownButtonStyleBehavior : DevExpressBehavior<ExtDropDownButton>
    {
        public ExtDropDownButtonStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }

        protected override void Store(ComponentState<ExtDropDownButton> state)
        {
            // The appearance getters return Clone() results instead of the live objects. Their
            // setters copy values back into the existing objects with AssignInternal or Assign
            // rather than replacing them.
            state
                .Store(c => c.Height, (c, v) => c.Height = v)
                .Store(c => c.Padding, (c, v) => c.Padding = v)
                .Store(c => c.InitialForeColor, (c, v) => c.InitialForeColor = v)
                .Store(c => c.DisabledForeColor, (c, v) => c.DisabledForeColor = v)
                .Store(c => c.MouseHoverOnLeftForeColor, (c, v) => c.MouseHoverOnLeftForeColor = v)
                .Store(c => c.AppearancePressed.Clone(), (c, v) => c.AppearancePressed.AssignInternal(v))
                .Store(c => c.Appearance.Clone(), (c, v) => c.Appearance.Assign(v))
                .Store(c => c.LookAndFeel.UseWindowsXPTheme, (c, v) => c.LookAndFeel.UseWindowsXPTheme = v);

            // Unlike the other behaviors here, base.Store runs after this class's own pairs have
            // been added.
            base.Store(state);
        }

        protected override void RegisterBehaviors()
        {
            // Each handler is removed before it is added, so calling this more than once leaves
            // exactly one subscription per event.
            Parent.MouseHover -= OnMouseHover;
            Parent.MouseHover += OnMouseHover;

            Parent.MouseLeave -= OnMouseLeave;
            Parent.MouseLeave += OnMouseLeave;

            Parent.MouseDown -= OnMouseDown;
            Parent.MouseDown += OnMouseDown;

            Parent.GotFocus -= OnGotFocus;
            Parent.GotFocus += OnGotFocus;

            Parent.EnabledChanged -= OnEnabledChanged;
            Parent.EnabledChanged += OnEnabledChanged;

            base.RegisterBehaviors();
        }

        private void OnMouseHover(object sender, EventArgs e) => Update(ControlState.Hover);

        private void OnMouseLeave(object sender, EventArgs e) => Update(ControlState.Default);

        private void OnMouseDown(object sender, MouseEventArgs e) => Update(ControlState.Pressed);

        private void OnGotFocus(object sender, EventArgs e) => Update(ControlState.Focus);

        /// <summary>
        /// Sets the state directly instead of calling Update. Update returns early on a disabled
        /// button, so going through it would never record Disabled.
        /// </summary>
        private void OnEnabledChanged(object sender, EventArgs e)
        {
            Parent.CurrentState = Parent.Enabled ? ControlState.Default : ControlState.Disabled;
            ComponentSkin.Update(Parent);
        }

        private void Update(ControlState state)
        {
            // While the button is disabled, hover, leave, press and focus are all ignored. For
            // example, a MouseDown on a disabled button leaves CurrentState at Disabled.
            if (!Parent.Enabled)
            {
                return;
            }
            Parent.CurrentState = state;
            ComponentSkin.Update(Parent);
            // Invalidate forces a repaint so the new state shows immediately.
            Parent.Invalidate();
        }
    }
}
