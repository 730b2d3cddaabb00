/*
 * Ties the shared validation blinky to one grid cell, identified by row handle and column. The tip
 * appears only through DisplayBlinky or DisplayRichTextBlinky, which set its content before
 * calling the base display. GetIconAreaRect places the icon from the cell's current bounds, which
 * it fetches through a supplied function.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	internal class GridCellBlinkyControlInfo : ControlInfo, IGridCellBlinkyControlInfo
	{
		/// <summary>
		/// The default lookup asks the view's current layout for the cell on each call, so changed
		/// positions are picked up.
		/// </summary>
		public GridCellBlinkyControlInfo(CusBlinky blinky, GridView gridView, int row, GridColumn column) :
			this(blinky,
					gridView,
					row,
					column,
					() => ((GridViewInfo)gridView.GetViewInfo()).GetGridCellInfo(row, column))
		{
		}

		internal GridCellBlinkyControlInfo(CusBlinky blinky, GridView gridView, int row, GridColumn column, Func<GridCellInfo> getGridCellInfo) : base(blinky, gridView.GridControl, Severity.None, null, null)
		{
			_gridView = gridView;
			_row = row;
			_column = column;
			_getGridCellInfo = getGridCellInfo;
		}

		private readonly int _row;
		private readonly GridColumn _column;
		private readonly GridView _gridView;
		private readonly Func<GridCellInfo> _getGridCellInfo;

		public int Row
		{
			get { return _row; }
		}

		public GridColumn Column
		{
			get { return _column; }
		}

		/// <summary>
		/// This is a no-op, so the base display runs only from the two Display methods below, after
		/// their content has been set.
		/// </summary>
		public override void DisplayTip()
		{
			//Do nothing.
		}

		public void DisplayRichTextBlinky(Severity severity, System.Collections.Generic.IEnumerable<IRichText> richTexts)
		{
			Severity = severity;
			RichTexts = richTexts;
			IsRichText = true;
			base.DisplayTip();
		}

		public void DisplayBlinky(Severity severity, string message)
		{
			Severity = severity;
			Message = message;
			IsRichText = false;
			base.DisplayTip();
		}

		/// <summary>
		/// Gets the location of the containing control, or the cell within the containing control 
		/// </summary>
		public override Rectangle GetIconAreaRect()
		{
			// Without a parented control, a view or a cell lookup there is nowhere to place the
			// icon, so an empty rectangle is returned.
			if (Control == null || Control.Parent == null || _gridView == null || _getGridCellInfo == null)
				return new Rectangle();

			var cellInfo = _getGridCellInfo();

			// If the cell isn't laid out, the grid's client area is used instead, with the icon at
			// its top right. For a laid-out cell the icon sits at the top centre: a cell at Left
			// 100 and Width 80 gives x 140.
			var bounds = cellInfo != null ? cellInfo.Bounds : _gridView.GridControl.ClientRectangle;
			var point = cellInfo != null ?
					new Point(bounds.Left + bounds.Width / 2, bounds.Top)
					: new Point(bounds.Right - Blinky.IconWidth, bounds.Top);
			// get the location of the cell so the blinky icon appears vertically aligned with the grid cell
			var location = Control.Parent.PointToClient(Control.PointToScreen(point));

			// add the correct location to our cell.
			return new Rectangle(location, bounds.Size);
		}
	}
}
