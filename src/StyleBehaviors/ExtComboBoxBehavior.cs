/*
 * Extends the text-edit state snapshot with the combo box's drop-down back colour, fore colour,
 * font and item height. Each entry pairs a getter, used when the state is stored, with a setter
 * that writes the value back on restore. The base values are stored first, so these are added on
 * top of everything the text-edit behavior keeps.
 */
using DevExpress.XtraEditors.Mask;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtComboBoxBehavior : ExtTextEditStyleBehavior<ExtComboBox>
    {
        public ExtComboBoxBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }

        protected override void Store(ComponentState<ExtComboBox> state)
        {
            base.Store(state);
            state
                .Store(c => c.Properties.AppearanceDropDown.BackColor, (c, v) => c.Properties.AppearanceDropDown.BackColor = v)
                .Store(c => c.Properties.AppearanceDropDown.ForeColor, (c, v) => c.Properties.AppearanceDropDown.ForeColor = v)
                .Store(c => c.Properties.AppearanceDropDown.Font, (c, v) => c.Properties.AppearanceDropDown.Font = v)
                .Store(c => c.Properties.DropDownItemHeight, (c, v) => c.Properties.DropDownItemHeight = v);
        }
    }
}
