/*
 * The repository item behind ExtSearchLookupEdit. It registers the editor name with the DevExpress
 * editor registry and holds the ShowFindButton setting. A changed setting is pushed to an owning
 * editor at once and raised as a properties change. With no owner, or before the owner has built
 * its popup, the value waits until the next popup form reads it.
 */
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    [UserRepositoryItem("RegisterExtSearchLookupEdit")]
    public class RepositoryItemExtSearchLookupEdit : RepositoryItemSearchLookUpEdit
    {
        public const string ExtSearchLookupEditName = "ExtSearchLookupEdit";

        /// <summary>
        /// False by default, so the popup's find button is hidden unless it is turned on.
        /// </summary>
        private bool _showFindButton = false;

        static RepositoryItemExtSearchLookupEdit()
        {
            RegisterExtSearchLookupEdit();
        }

        public override string EditorTypeName
        {
            get { return ExtSearchLookupEditName; }
        }
          
        /// <summary>
        /// Pairs the name with the editor, repository item, view info and painter types used to
        /// create and draw the editor.
        /// </summary>
        public static void RegisterExtSearchLookupEdit()
        {
            EditorRegistrationInfo.Default.Editors.Add(
                new EditorClassInfo(ExtSearchLookupEditName,
                                    typeof(ExtSearchLookupEdit),
                                    typeof(RepositoryItemExtSearchLookupEdit),
                                    typeof(SearchLookUpEditBaseViewInfo),
                                    new ButtonEditPainter(),
                                    true));
        }

        public new ExtSearchLookupEdit OwnerEdit
        {
            get
            {
                return base.OwnerEdit as ExtSearchLookupEdit;
            }
        }

        public bool ShowFindButton
        {
            get { return _showFindButton; }
            set
            {
                if (_showFindButton != value)
                {
                    _showFindButton = value;
                    if (OwnerEdit != null)
                    {
                        OwnerEdit.ChangeFindButtonVisibility(value);
                    }
                    OnPropertiesChanged();
                }
            }
        }
    }
}
