// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings kept as a component of their own, which several controls can share.</summary>
    public class PersistentRepository : Component
    {
        public RepositoryItemCollection Items { get; } = new RepositoryItemCollection();
    }
}
