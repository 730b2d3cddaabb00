// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>The fields a filter editor offers.</summary>
    public class FilterColumnCollection : Collection<FilterColumn>
    {
        internal FilterColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }
}
