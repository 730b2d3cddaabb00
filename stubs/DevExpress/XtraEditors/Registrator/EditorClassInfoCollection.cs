// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>The registered editors; a name registered again is found at its latest registration.</summary>
    public class EditorClassInfoCollection : Collection<EditorClassInfo>
    {
        internal EditorClassInfo Find(string name)
        {
            return name == null ? null : this.LastOrDefault(info => info.Name == name);
        }
    }
}
