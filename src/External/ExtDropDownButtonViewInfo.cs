/*
 * Decides which painter draws an ExtDropDownButton. The custom ExtDropDownButtonPainter is used
 * only when a BackgroundColor is set, the arrow style is not split and the owner's class is
 * ToolStrip; every other case gets the default painter. ExtDropDownButton.CreateViewInfo creates
 * this view info when the Huxley skin manager is enabled.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Overridden viewinfo for the ExtDropDownButton - to provide simple styling functionality
    /// </summary>
    internal class ExtDropDownButtonViewInfo : DropDownButtonViewInfo
    {
        public ExtDropDownButtonViewInfo(DropDownButton owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Null when the owner is a plain DropDownButton.
        /// </summary>
        private ExtDropDownButton CustomOwner
        {
            get { return this.Owner as ExtDropDownButton; }
        }

        protected override DevExpress.XtraEditors.Drawing.EditorButtonPainter GetButtonPainter()
        {
            // Without a custom background colour, the stock painter is kept.
            if (CustomOwner.BackgroundColor == Color.Empty)
            {
                return base.GetButtonPainter();
            }
            else if (!IsSplitButton() && CustomOwner != null && CustomOwner.ButtonClass == DropDownButtonClass.ToolStrip)
            {
                // A new painter is built on each call, bound to the active look and feel and to
                // the owner.
                return new ExtDropDownButtonPainter(LookAndFeel.ActiveLookAndFeel, Owner);
            }

            return base.GetButtonPainter();
        }

        private bool IsSplitButton()
        {
            // The Default style counts as a split button, so only an explicitly non-split style
            // qualifies for the custom painter.
            var dropDownArrowStyle = (OwnerControl.DropDownArrowStyle == DropDownArrowStyle.Default ? DropDownArrowStyle.SplitButton : OwnerControl.DropDownArrowStyle);

            return dropDownArrowStyle == DropDownArrowStyle.SplitButton;
        }
    }
}
