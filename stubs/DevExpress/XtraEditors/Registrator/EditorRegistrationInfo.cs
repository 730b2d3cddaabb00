// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>The application's register of editors by name.</summary>
    public class EditorRegistrationInfo
    {
        public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();

        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();

        /// <summary>The settings of the editor registered under the name, or null when none is.</summary>
        internal RepositoryItem CreateRepositoryItem(string editorName)
        {
            return Editors.Find(editorName)?.CreateRepositoryItem();
        }
    }
}
