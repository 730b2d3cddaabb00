/*
 * Extends the DevExpress text-edit state snapshot for editors that have a border, so that the
 * border and the editor's appearance are stored along with the base state.
 */
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtGridTextEditStyleBehavior<TEditComponent> : DevExpressBehavior<TEditComponent>
        where TEditComponent : TextEdit, IBorder
    {
        public ExtGridTextEditStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

        protected override void Store(ComponentState<TEditComponent> state)
        {
            base.Store(state);
            // The appearance is stored as a clone, so later skin edits do not change the snapshot.
            // Restore copies the stored values back with AssignInternal and keeps the editor's own
            // appearance object.
            state.Store(c => c.Border, (c, v) => c.Border = v).Store(c => c.Properties.Appearance.Clone(), (c, v) => c.Properties.Appearance.AssignInternal(v));
        }
    }
}
