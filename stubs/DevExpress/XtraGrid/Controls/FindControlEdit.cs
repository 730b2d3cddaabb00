// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraGrid.Controls
{
    /// <summary>The find panel's text box, remembering what was searched.</summary>
    public class FindControlEdit : MRUEdit
    {
        /// <summary>The text typed to search for.</summary>
        public string AutoSearchText => Text;
    }
}
