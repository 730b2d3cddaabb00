using DevExpress.XtraGrid.Controls;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using VALNEVIK.Huxley.UI.Framework.Skin;
using System;
using System.Linq;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
	/// <summary>
	/// Style Behavior for the FindControl.
	/// </summary>
	/// <typeparam name="TFindControl">The component type, which must derive from the <see cref="FindControl"/>,
	/// implement <see cref="IFindControl"/>, and have component state.</typeparam>
	public class FindControlStyleBehavior<TFindControl> : DevExpressBehavior<TFindControl>, IComponentBehavior<ExtBandedGridFindControl>, IComponentBehavior<ExtGridFindControl>
		where TFindControl : FindControl, IControlState, IFindControl {

		public FindControlStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
			: base(skinManager, skinFactory) { }

		/// <summary>
		/// Override storage of membership properties from the find control.
		/// </summary>
		protected override void Store(Framework.StyleBehavior.ComponentState<TFindControl> state) {

			// Store Edit appearance properties to remove designer border
			state.Store(
				c => c.FindEdit.BorderStyle, 
				(c, v) => c.FindEdit.BorderStyle = v)
			.Store(
				c => c.FindEdit.BackColor,
				(c, v) => c.FindEdit.BackColor = v)
			.Store(
				c => c.LciFindLabelFont,
				(c, v) => c.LciFindLabelFont = v)
			.Store(
				c => c.FindEdit.ForeColor,
				(c, v) => c.FindEdit.ForeColor = v)
			.Store(
				c => c.FindEdit.MinimumSize,
				(c, v) => c.FindEdit.MinimumSize = v)
			.Store(
				c => c.FindEdit.Properties.Appearance.BorderColor,
				(c, v) => c.FindEdit.Properties.Appearance.BorderColor = v)
			.Store(
				c => c.FindEdit.Font.Clone(),
				(c, v) => c.FindEdit.Font = v)
			.Store(
				c => c.Appearance.Clone(),
				(c, v) => c.Appearance.Assign(v))
			.Store(
				c => c.ClearButtonSize,
				(c, v) => { 
					if (c.ClearButtonSize.HasValue) 
						c.ClearButtonSize = new System.Drawing.Size(20,20); }); //Revert clear button size to default as appearance setting is WAY too big without this adjustment
		}

		/// <summary>
		/// Overrides behaviors to register events within the find control.
		/// </summary>
		protected override void RegisterBehaviors() {
			// Events
			Parent.FindEdit.MouseEnter -= OnMouseEnter;
			// Each event is removed before it is added, so calling RegisterBehaviors again leaves
			// exactly one handler per event instead of stacking duplicate skin updates.
			Parent.FindEdit.MouseEnter += OnMouseEnter;

			Parent.FindEdit.MouseLeave -= OnMouseLeave;
			Parent.FindEdit.MouseLeave += OnMouseLeave;

			Parent.FindEdit.MouseDown -= OnMouseDown;
			Parent.FindEdit.MouseDown += OnMouseDown;

			Parent.FindEdit.GotFocus -= OnGotFocus;
			Parent.FindEdit.GotFocus += OnGotFocus;

			Parent.FindEdit.LostFocus -= OnLostFocus;
			Parent.FindEdit.LostFocus += OnLostFocus;

			Parent.FindEdit.EnabledChanged -= OnEnabledChanged;
			Parent.FindEdit.EnabledChanged += OnEnabledChanged;

			Parent.VisibleChanged -= Parent_VisibleChanged;
			Parent.VisibleChanged += Parent_VisibleChanged;

			// The base registration runs after these local handlers are attached.
			base.RegisterBehaviors();
		}

		/// <summary>
		/// Update the component skin when the parent is made visible.
		/// </summary>
		void Parent_VisibleChanged(object sender, EventArgs e) {
			// This fires on both show and hide and reskins with whatever CurrentState already
			// holds.
			ComponentSkin.Update(Parent);
		}

		void OnMouseEnter(object sender, EventArgs e) {
			// Hover must not overwrite Focus or Pressed, or moving the mouse over a focused or
			// pressed edit would drop its stronger look.
			if (Parent.CurrentState == ControlState.Focus || Parent.CurrentState == ControlState.Pressed) { return; }
			Update(ControlState.Hover);
		}

		void OnMouseLeave(object sender, EventArgs e) {
			// Leaving with the mouse returns to Default only from Hover or Default; Focus and
			// Pressed stay until focus is lost.
			if (Parent.CurrentState == ControlState.Focus || Parent.CurrentState == ControlState.Pressed) { return; }
			Update(ControlState.Default);
		}

		/// <summary>
		/// Pressed is set without the focus check, so a click always wins over Hover or Focus while
		/// the control is enabled.
		/// </summary>
		void OnMouseDown(object sender, MouseEventArgs e) {
			Update(ControlState.Pressed);
		}
		
		void OnGotFocus(object sender, EventArgs e) {
			Update(ControlState.Focus);
		}

		void OnLostFocus(object sender, EventArgs e) {
			// Losing focus always resets to Default, clearing Pressed and Hover along with Focus.
			Update(ControlState.Default);
		}

		void OnEnabledChanged(object sender, EventArgs e) {
			// This bypasses Update because Update ignores every change while disabled, and the
			// Disabled state could never be applied through it.
			Parent.CurrentState = Parent.Enabled ? ControlState.Default : ControlState.Disabled;
			ComponentSkin.Update(Parent);
		}

		/// <summary>
		/// Updates the control state and the skin.
		/// </summary>
		/// <param name="state">The desired state to move the user to before updating.</param>
		void Update(ControlState state) {
			// When disabled, hover, press and focus changes are dropped, so a disabled control
			// keeps the Disabled look until it is enabled again.
			if (Parent.Enabled == true) {
				Parent.CurrentState = state;
				ComponentSkin.Update(Parent);
			}
		}

		/// <summary>
		/// Explicit interface call to allow the <see cref="BandedGridView"/> and <see cref="GridView"/> derived controls to use this behavior.
		/// </summary>
		/// <param name="component">The component being passed in must inherit from <see cref="FindControl"/></param>
		void IComponentBehavior<ExtBandedGridFindControl>.Connect(ExtBandedGridFindControl component) { 
			// The as cast yields null when the component is not a TFindControl, so Connect then
			// receives null.
			Connect(component as TFindControl);
		}

		void IComponentBehavior<ExtGridFindControl>.Connect(ExtGridFindControl component) { 
			// Same as the banded grid case: a component that is not a TFindControl reaches Connect
			// as null.
			Connect(component as TFindControl);
		}
	}
}
