// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>The image a button or item shows.</summary>
    public class ImageOptions
    {
        public Image Image { get; set; }
    }
}
