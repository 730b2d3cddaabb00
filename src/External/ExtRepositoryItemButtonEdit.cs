/*
 * Button edit repository item with no added members, plus a style behavior bound to it that passes
 * the skin manager and skin factory to its base behavior.
 */
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtRepositoryItemButtonEdit : RepositoryItemButtonEdit
    {
    }
    
    public class ExtRepositoryItemButtonEditStyleBehavior : BaseComponentBehavior<ExtRepositoryItemButtonEdit>
    {
        public ExtRepositoryItemButtonEditStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }
    }
}
