// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// A table row: an absolute height in pixels, or a percent share of the height left over.
    /// </summary>
    public class RowDefinition
    {
        public SizeType SizeType { get; set; } = SizeType.Percent;

        public double Height { get; set; } = 100;
    }
}
