// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The image of an editor button and where it is drawn.</summary>
    public class EditorButtonImageOptions
    {
        public ImageLocation Location { get; set; }

        public Image Image { get; set; }
    }
}
