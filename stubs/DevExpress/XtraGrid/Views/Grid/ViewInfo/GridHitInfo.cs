// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What is under a point of a grid view: the part, and the row and column there.</summary>
    public class GridHitInfo
    {
        internal GridHitInfo(Point hitPoint)
        {
            HitPoint = hitPoint;
        }

        public Point HitPoint { get; }

        public GridHitTest HitTest { get; internal set; }

        public int RowHandle { get; internal set; } = ColumnView.InvalidRowHandle;

        public GridColumn Column { get; internal set; }

        /// <summary>Over a row (a data row, a group row, or the auto-filter row).</summary>
        public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowGroupButton || HitTest == GridHitTest.RowIndicator;

        public bool InRowCell => HitTest == GridHitTest.RowCell;

        /// <summary>Over the column headers.</summary>
        public bool InColumnPanel => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnPanel;

        public bool InGroupPanel => HitTest == GridHitTest.GroupPanel || HitTest == GridHitTest.GroupPanelColumn;

        public bool InFooter => HitTest == GridHitTest.Footer;
    }
}
