/*
 * Extends the grid text edit behavior for ExtGridLookUpEdit. After the base pairs, it adds the
 * editor height and mask box padding to the state, along with the dropdown view's row height, row
 * and header panel fonts, and column panel row height.
 */
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtGridLookUpEditStyleBehavior : ExtGridTextEditStyleBehavior<ExtGridLookUpEdit>
    {
        public ExtGridLookUpEditStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) 
            : base(skinManager, skinFactory)
        {
        }

        protected override void Store(ComponentState<ExtGridLookUpEdit> state)
        {
            // The base pairs from ExtGridTextEditStyleBehavior are registered before the
            // lookup-specific ones.
            base.Store(state);

            state
                .Store(c => c.Height, (c, v) => c.Height = v)
                .Store(c => c.Properties.MaskBoxPadding, (c, v) => c.Properties.MaskBoxPadding = v)
                .Store(c => c.Properties.View.RowHeight, (c, v) => c.Properties.View.RowHeight = v)
                .Store(c => c.Properties.View.Appearance.Row.Font, (c, v) => c.Properties.View.Appearance.Row.Font = v)
                .Store(c => c.Properties.View.Appearance.HeaderPanel.Font, (c, v) => c.Properties.View.Appearance.HeaderPanel.Font = v)
                .Store(c => c.Properties.View.ColumnPanelRowHeight, (c, v) => c.Properties.View.ColumnPanelRowHeight = v);
        }
    }
}
