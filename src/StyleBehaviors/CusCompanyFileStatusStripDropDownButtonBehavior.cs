/*
 * Styles the company-file drop-down button on a status strip. On connect it first asks the
 * behavior factory to create a behavior for the button's drop-down menu, when that menu is a
 * StaContextMenuStrip, and then runs the shared tool-strip-item connection. Its state snapshot
 * adds layout and drop-down settings to the base item snapshot, so that restoring puts them back
 * after skinning.
 */
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.CSMDIParent;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Controls.Utilities;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class CusCompanyFileStatusStripDropDownButtonBehavior : SharedStaToolStripItemBehavior<CusCompanyFileStatusStripDropDownButton>
    {
        public CusCompanyFileStatusStripDropDownButtonBehavior(ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory)
            : base(skinManager, skinFactory, behaviorFactory)
        {
        }

        public override void Connect(CusCompanyFileStatusStripDropDownButton component)
        {
            // The as-cast gives null for any other drop-down type, and then no menu behavior is
            // created.
            var dropDownMenu = component.DropDown as StaContextMenuStrip;
            if (dropDownMenu != null)
            {
                 _behaviorFactory.CreateBehaviorType(dropDownMenu);
            }

            // The menu behavior is created before base.Connect, so it already exists when the
            // button's own connection runs.
            base.Connect(component);
        }

        protected override void Store(ComponentState<CusCompanyFileStatusStripDropDownButton> state)
        {
            // The base item state is stored first; the calls below chain further entries onto the
            // same state object.
            base.Store(state);
            // These restore actions do not all put back the stored value: the image is reset to
            // the button's own normal image, which its company file type set, and the drop-down
            // back colour to Color.Empty.
            state
                .Store(c => c.Image, (c, v) => c.Image = c.ImageNormal)
                .Store(c => c.TextOffset, (c, v) => c.TextOffset = v)
                .Store(c => c.DropDownDirection, (c, v) => c.DropDownDirection = v)
                .Store(c => c.Margin, (c, v) => c.Margin = v)
                .Store(c => c.ShowDropDownArrow, (c, v) => c.ShowDropDownArrow = v)
                .Store(c => c.DropDown.BackColor, (c, v) => c.DropDown.BackColor = Color.Empty);
        }
    }

}
