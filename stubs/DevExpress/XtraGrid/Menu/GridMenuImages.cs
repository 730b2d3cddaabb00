// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>The images of the column menu's items (plain blank images here).</summary>
    public static class GridMenuImages
    {
        public static GridMenuImageList Column { get; } = new GridMenuImageList(16);

        public static GridMenuImageList ColumnLarge { get; } = new GridMenuImageList(32);
    }
}
