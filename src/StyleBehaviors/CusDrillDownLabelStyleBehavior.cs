/*
 * Attaches hover, press and focus-loss handling to a drill-down label and keeps a snapshot of its
 * look so a skin change can start from it. Connect snapshots the drill-down button, font, height,
 * image size and text layout before the base class connects. Each ApplySkin puts that snapshot
 * back first, except under the v2 skin, and then lets the base class apply the skin. Mouse and
 * focus events set the label's CurrentState and ask the component skin to redraw it for that
 * state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class CusDrillDownLabelStyleBehavior : BaseComponentBehavior<CusDrillDownLabel>
    {
        #region Field
        /// <summary>
        /// Values captured by Backup and written back by Restore; they hold whatever the label had
        /// when Connect was called.
        /// </summary>
        private BorderStyles _originaDrillDownButtonBorderStyle;
        private Image _originalDrillDownButtonImage;
        private string _originalDrillDownButtonText;
        private Font _originalDrillDownButtonFont;
        private AppearanceObject _originalDrillDownButtonAppearance;
        private Font _originalFont;
        private SizeF _originalDrillDownImageSize;
        private int _originalHeight;
        private ContentAlignment _originalTextAlignment;
        private Point _originalTextLocation;
        #endregion

        public CusDrillDownLabelStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }

        #region Overridden
        /// <summary>
        /// Backup must run before base.Connect so the snapshot holds the label's own values and not
        /// anything the base class sets during connection.
        /// </summary>
        public override void Connect(CusDrillDownLabel component)
        {
            Backup(component);
            
            base.Connect(component);
        }

        /// <summary>
        /// Restoring first means each skin is applied to the original values rather than on top of
        /// the previous skin's changes.
        /// </summary>
        protected override void ApplySkin()
        {
            Restore();
            
            base.ApplySkin();
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling this more than once still leaves
        /// a single subscription per event.
        /// </summary>
        protected override void RegisterBehaviors()
        {
            Parent.MouseEnter -= OnMouseEnter;
            Parent.MouseEnter += OnMouseEnter;

            Parent.MouseLeave -= OnMouseLeave;
            Parent.MouseLeave += OnMouseLeave;

            Parent.MouseDown -= OnMouseDown;
            Parent.MouseDown += OnMouseDown;

            Parent.LostFocus -= OnLostFocus;
            Parent.LostFocus += OnLostFocus;

            base.RegisterBehaviors();
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Hover is ignored while the label is focused or pressed, so moving the mouse over it does
        /// not replace the stronger state.
        /// </summary>
        private void OnMouseEnter(object sender, EventArgs e)
        {
            if (Parent.CurrentState == ControlState.Focus || Parent.CurrentState == ControlState.Pressed) return;

            Update(ControlState.Hover);
        }

        /// <summary>
        /// The same guard keeps a pressed or focused label from dropping back to Default just
        /// because the mouse left it.
        /// </summary>
        private void OnMouseLeave(object sender, EventArgs e)
        {
            if(Parent.CurrentState == ControlState.Focus || Parent.CurrentState == ControlState.Pressed) return;

            Update(ControlState.Default);
        }

        /// <summary>
        /// A press always wins, whatever the current state; only losing focus returns it to
        /// Default.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            Update(ControlState.Pressed);
        }

        private void OnLostFocus(object sender, EventArgs e)
        {
            Update(ControlState.Default);
        }

        /// <summary>
        /// The appearance is cloned because the button's live appearance object is changed later,
        /// and a reference to it would change with it.
        /// </summary>
        protected void Backup(CusDrillDownLabel component)
        {
            _originaDrillDownButtonBorderStyle = component.DrillDownButton.BorderStyle;
            _originalDrillDownButtonImage = component.DrillDownButton.Image;
            _originalDrillDownButtonText = component.DrillDownButton.Text;
            _originalDrillDownButtonFont = component.DrillDownButton.Font;
            _originalDrillDownButtonAppearance = (AppearanceObject)component.DrillDownButton.Appearance.Clone();
            _originalDrillDownImageSize = component.DrillDownImageSize;
            _originalFont = component.Font;
            _originalHeight = component.Height;
            _originalTextAlignment = component.TextAlignment;
            
            _originalTextLocation = component.TextLocation;
        }

        /// <summary>
        /// Under the v2 skin nothing is restored, so that skin builds on the label's current
        /// values. Restore works on Parent, so it must run only after Connect has set it. It also
        /// sets DrillDownEnabledChanged to null.
        /// </summary>
        protected void Restore()
        {
            if (HuxleySkinManager.Instance.CurrentSkin != HuxleySkin.v2)
            {
                Parent.DrillDownButton.BorderStyle = _originaDrillDownButtonBorderStyle;
                Parent.DrillDownButton.Image = _originalDrillDownButtonImage;
                Parent.DrillDownButton.Text = _originalDrillDownButtonText;
                Parent.DrillDownButton.Font = _originalDrillDownButtonFont;
                Parent.DrillDownButton.Appearance.Assign(_originalDrillDownButtonAppearance);
                Parent.DrillDownImageSize = _originalDrillDownImageSize;
                Parent.Font = _originalFont;
                Parent.Height = _originalHeight;
                Parent.TextAlignment = _originalTextAlignment;
                Parent.DrillDownEnabledChanged = null;
                Parent.TextLocation = _originalTextLocation;
            }
        }

        /// <summary>
        /// Disabled labels keep their state and are not redrawn; otherwise the new state is stored
        /// before the skin redraw reads it.
        /// </summary>
        private void Update(ControlState state)
        {
            if (!Parent.Enabled) return;
            Parent.CurrentState = state;
            ComponentSkin.Update(Parent);
        }
        #endregion
    }
}
