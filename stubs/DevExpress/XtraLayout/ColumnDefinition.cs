// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// A table column: an absolute width in pixels, or a percent share of the width left over.
    /// </summary>
    public class ColumnDefinition
    {
        public SizeType SizeType { get; set; } = SizeType.Percent;

        public double Width { get; set; } = 100;
    }
}
