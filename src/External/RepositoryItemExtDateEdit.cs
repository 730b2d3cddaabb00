/*
 * Defines the repository item for the date editor; its static constructor registers the editor
 * with the default DevExpress registration info, and it reports the editor type name used for it.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.API;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class RepositoryItemExtDateEdit: RepositoryItemDateEdit, ISupportLookAndFeel
    {
        static RepositoryItemExtDateEdit()
        {
            EditorRegistrationInfoExtensions.RegisterExtDateEdit(EditorRegistrationInfo.Default);
        }

        public override string EditorTypeName
        {
            get
            {
                return "ExtDateEdit";
            }
        }

        /// <summary>
        /// Fixed at true, with no setter or state behind it.
        /// </summary>
        public bool IgnoreChildren { get { return true; } }

        public RepositoryItemExtDateEdit()
        {

        }

    }
}
