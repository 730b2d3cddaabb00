// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>The text box inside a text editor.</summary>
    public class MaskBox : TextBox
    {
        public bool MaskBoxCanUndo => CanUndo;

        public string MaskBoxSelectedText => SelectedText;

        public void MaskBoxUndo()
        {
            Undo();
        }
    }
}
