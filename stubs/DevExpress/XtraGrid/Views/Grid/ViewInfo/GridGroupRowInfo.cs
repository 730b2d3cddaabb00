// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>A group row as laid out: the column and value it groups by, and the text it shows (which a handler may change).</summary>
    public class GridGroupRowInfo : GridRowInfo
    {
        internal GridGroupRowInfo(int rowHandle, int visibleIndex, int level, GridColumn column)
            : base(rowHandle, visibleIndex, level)
        {
            Column = column;
        }

        public GridColumn Column { get; }

        public object EditValue { get; internal set; }

        /// <summary>The text of the group's value.</summary>
        public string GroupValueText { get; internal set; }

        /// <summary>The whole text the row shows.</summary>
        public string GroupText { get; set; }

        public bool IsExpanded { get; internal set; }

        internal Rectangle ButtonBounds { get; set; }
    }
}
