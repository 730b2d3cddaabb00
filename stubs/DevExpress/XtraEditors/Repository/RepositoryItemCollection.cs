// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.ObjectModel;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>A set of editor settings, such as a grid's editors for its columns.</summary>
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        /// <summary>
        /// Adds new settings of the editor kind with the name ("CheckEdit", or a registered
        /// editor's name); null for a name no editor has.
        /// </summary>
        public RepositoryItem Add(string editorName)
        {
            var type = EditorRegistrationInfo.Default.Editors.Find(editorName)?.PropertiesType
                       ?? typeof(RepositoryItem).Assembly.GetType("DevExpress.XtraEditors.Repository.RepositoryItem" + editorName);
            if (type == null)
            {
                return null;
            }

            var item = (RepositoryItem)Activator.CreateInstance(type);
            Add(item);
            return item;
        }
    }
}
