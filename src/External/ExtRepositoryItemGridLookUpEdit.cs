/*
 * Repository item for ExtGridLookUpEdit that reports that editor's type name and, when
 * TurnOnNewSkin is set, attaches an ExtGridLookUpEditStyleBehavior to each editor it creates.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtRepositoryItemGridLookUpEdit : RepositoryItemGridLookUpEdit, ISupportLookAndFeel
    {
        public bool TurnOnNewSkin { get; set; }

        public override string EditorTypeName => nameof(ExtGridLookUpEdit);
        
        public bool IgnoreChildren => true;
        
        public override BaseEdit CreateEditor()
        {
            var editor = base.CreateEditor();
            
            // Editors that are not ExtGridLookUpEdit, and any editor while TurnOnNewSkin is false,
            // are returned without a behavior.
            if (TurnOnNewSkin && editor is ExtGridLookUpEdit gridLookUpEdit)
            {
                HuxleyBehaviorFactory.Instance.CreateBehavior<ExtGridLookUpEdit, ExtGridLookUpEditStyleBehavior>(gridLookUpEdit);
            }
            
            return editor;
        }
    }
}
