// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>The registered editors.</summary>
    public class EditorClassInfoCollection : Collection<EditorClassInfo>
    {
    }
}
