// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>A list of menu images of one size.</summary>
    public class GridMenuImageList
    {
        internal GridMenuImageList(int size)
        {
            for (var i = 0; i < 16; i++)
            {
                Images.Add(new Bitmap(size, size));
            }
        }

        public List<Image> Images { get; } = new List<Image>();
    }
}
