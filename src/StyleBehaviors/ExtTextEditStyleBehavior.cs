/*
 * Keeps a text editor's CurrentState as Hover, Pressed, Focus, Default, Disabled or ReadOnly from
 * its mouse, focus, enabled and ReadOnly events, and re-skins the editor after each change. Mouse
 * and focus events go through Update, which ignores them while the editor is read-only or
 * disabled. Enabled and ReadOnly changes set the state directly. Connect initializes the text edit
 * state before the base class connects, and Store records the properties to keep.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Controls.Utilities;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
    public class ExtTextEditStyleBehavior<TEditComponent> : DevExpressBehavior<TEditComponent>, IComponentBehavior<ExtTextEdit>, IComponentBehavior<CusPasswordControl>, IComponentBehavior<ExtMemoEdit> where TEditComponent : TextEdit, IControlState {

        public ExtTextEditStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory) { }

        /// <summary>
        /// InitializeTextEditState runs before base.Connect, so it is done before any of the base
        /// class's connect work.
        /// </summary>
        public override void Connect(TEditComponent component) {
            component.InitializeTextEditState();
            base.Connect(component);
        }

        /// <summary>
        /// The font and appearance are cloned so later edits to the live objects do not change the
        /// stored values. The appearance is written back with AssignInternal into the existing
        /// object.
        /// </summary>
        protected override void Store(ComponentState<TEditComponent> state) {
            base.Store(state);
            state
                .Store((TEditComponent c) => c.Height, (c, v) => c.Height = v)
                .Store((TEditComponent c) => c.BorderStyle, (c, v) => c.BorderStyle = v)
                .Store((TEditComponent c) => c.Properties.AutoHeight, (c, v) => c.Properties.AutoHeight = v)
                .Store((TEditComponent c) => c.BackColor, (c, v) => c.BackColor = v)
                .Store((TEditComponent c) => c.Font.Clone<Font>(), (c, v) => c.Font = v)
                .Store((TEditComponent c) => c.Properties.Appearance.Clone<AppearanceObject>(), (c, v) => c.Properties.Appearance.AssignInternal(v))
                ;
        }

        /// <summary>
        /// Each handler is removed and re-added so repeated registration stays single, and
        /// base.RegisterBehaviors runs after all of them.
        /// </summary>
        protected override void RegisterBehaviors() {
            Parent.MouseEnter -= OnMouseEnter;
            Parent.MouseEnter += OnMouseEnter;

            Parent.MouseLeave -= OnMouseLeave;
            Parent.MouseLeave += OnMouseLeave;

            Parent.MouseDown -= OnMouseDown;
            Parent.MouseDown += OnMouseDown;

            Parent.GotFocus -= OnGotFocus;
            Parent.GotFocus += OnGotFocus;

            Parent.LostFocus -= OnLostFocus;
            Parent.LostFocus += OnLostFocus;

            Parent.EnabledChanged -= OnEnabledChanged;
            Parent.EnabledChanged += OnEnabledChanged;

            Parent.PropertiesChanged -= OnPropertiesChanged;
            Parent.PropertiesChanged += OnPropertiesChanged;

            // Only parents implementing IInputControlState get this hook, and its handler re-skins
            // without changing CurrentState.
            if (Parent is IInputControlState control) {
                control.DisplayStateChanged -= OnDisplayStateChanged;
                control.DisplayStateChanged += OnDisplayStateChanged;
            }

            base.RegisterBehaviors();
        }

        private void OnDisplayStateChanged(object sender, EventArgs e) {
            ComponentSkin.Update(Parent);
        }

        private void OnMouseEnter(object sender, EventArgs e) {
            // Hover is not applied over a focused or pressed editor, so moving the mouse over a
            // focused field keeps the Focus look.
            if (Parent.CurrentState == ControlState.Focus || Parent.CurrentState == ControlState.Pressed) {
                return;
            }

            Update(ControlState.Hover);
        }

        private void OnMouseLeave(object sender, EventArgs e) {
            // The same guard applies on leave, so a focused editor keeps Focus until LostFocus
            // sets Default.
            if (Parent.CurrentState == ControlState.Focus || Parent.CurrentState == ControlState.Pressed) {
                return;
            }

            Update(ControlState.Default);
        }

        private void OnMouseDown(object sender, MouseEventArgs e) {
            // Pressed is not guarded. A click on a focused, editable editor moves it from Focus to
            // Pressed, and later enter and leave events are ignored until focus changes.
            Update(ControlState.Pressed);
        }

        private void OnGotFocus(object sender, EventArgs e) {
            Update(ControlState.Focus);
        }

        private void OnLostFocus(object sender, EventArgs e) {
            Update(ControlState.Default);
        }

        private void OnEnabledChanged(object sender, EventArgs eventArgs) {
            // Set directly rather than through Update, because Update refuses to act while the
            // editor is disabled. Re-enabling always gives Default, even when the editor is
            // read-only.
            Parent.CurrentState = Parent.Enabled ? ControlState.Default : ControlState.Disabled;
            ComponentSkin.Update(Parent);
        }

        private void OnPropertiesChanged(object sender, EventArgs eventArgs) {
            // Reacts only to PropertyChangedEventArgs naming ReadOnly; any other property change
            // or argument type is ignored.
            if (!(eventArgs is PropertyChangedEventArgs ev) || !ev.PropertyName.Equals("ReadOnly")) {
                return;
            }
            // Either the editor's ReadOnly flag or IsInputReadonly puts it in ReadOnly; otherwise
            // it returns to Default.
            Parent.CurrentState = Parent.ReadOnly || Parent.IsInputReadonly() ? ControlState.ReadOnly : ControlState.Default;
            ComponentSkin.Update(Parent);
        }



        /// <summary>
        /// Hover, press and focus changes are dropped while the editor is read-only, disabled or
        /// input-readonly, so its ReadOnly or Disabled state is kept.
        /// </summary>
        private void Update(ControlState state) {
            if (Parent.ReadOnly || !Parent.Enabled || Parent.IsInputReadonly()) {
                return;
            }

            Parent.CurrentState = state;
            ComponentSkin.Update(Parent);
        }

        /// <summary>
        /// A component that is not a TEditComponent becomes null through the as cast before
        /// reaching Connect.
        /// </summary>
        void IComponentBehavior<ExtTextEdit>.Connect(ExtTextEdit component) => Connect(component as TEditComponent);
        void IComponentBehavior<CusPasswordControl>.Connect(CusPasswordControl component) => Connect(component as TEditComponent);
        void IComponentBehavior<ExtMemoEdit>.Connect(ExtMemoEdit component) => Connect(component as TEditComponent);
    }

}
