// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Drawing
{
    /// <summary>
    /// What describes a column header: its column, caption, look, and the inner elements drawn on
    /// it (the sort glyph); clearing them leaves the bare header.
    /// </summary>
    public class GridColumnInfoArgs : ObjectInfoArgs
    {
        internal GridColumnInfoArgs(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; }

        public string Caption { get; set; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public List<ObjectInfoArgs> InnerElements { get; } = new List<ObjectInfoArgs>();
    }
}
