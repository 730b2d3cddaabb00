/*
 * Connects an ExtGridControl through the DevExpress behavior. It then uses the shared
 * HuxleyBehaviorFactory instance to give each ExtGridView in the view collection a grid view style
 * behavior, and each ExtRepositoryItemGridLookUpEdit in the external repository a repository text
 * edit style behavior.
 */
using System.Linq;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    /// Style behaviour for <see cref="ExtGridControl" />.
    /// </summary>
    public class ExtGridControlStyleBehavior : DevExpressBehavior<ExtGridControl>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtGridControlStyleBehavior" /> class.
        /// </summary>
        /// <param name="skinManager">The skin manager.</param>
        /// <param name="skinFactory">The skin factory.</param>
        public ExtGridControlStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

        public override void Connect(ExtGridControl component)
        {
            base.Connect(component);

            if (component.ViewCollection != null)
            {
                foreach (var view in component.ViewCollection.OfType<ExtGridView>())
                {
                    HuxleyBehaviorFactory.Instance.CreateBehavior<ExtGridView, ExtGridViewStyleBehavior>(view);
                }
            }

            // A grid without an external repository stops here, after its views have been handled.
            if (component.ExternalRepository == null)
            {
                return;
            }

            // OfType passes over every repository item that is not an
            // ExtRepositoryItemGridLookUpEdit.
            foreach (var editor in component.ExternalRepository.Items.OfType<ExtRepositoryItemGridLookUpEdit>())
            {
                HuxleyBehaviorFactory.Instance.CreateBehavior<ExtRepositoryItemGridLookUpEdit, ExtRepositoryItemTextEditStyleBehavior<ExtRepositoryItemGridLookUpEdit>>(editor);
            }
        }
    }
}
