/*
 * Shows validation blinkies for the cells of one designated column. Moving the mouse over a
 * BlinkyColumn cell raises ShowingBlinky so a handler can supply the content or cancel. The
 * behavior then reuses or creates a per-cell control info; all of these share one CusBlinky. The
 * cache is discarded when the row count changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	internal class GridViewCellBlinkyBehavior :  IGridViewCellBlinkyBehavior
	{
		private readonly GridView _gridView;
		private readonly CusBlinky _blinky;
		/// <summary>
		/// Factory for per-cell control infos. The public constructor supplies
		/// GridCellBlinkyControlInfo, and the internal one lets a different implementation be
		/// passed in.
		/// </summary>
		private readonly Func<CusBlinky, GridView, int, GridColumn, IGridCellBlinkyControlInfo> _createBlinkyControlInfo;

		public event EventHandler<GridCellShowBlinkyEventArgs> ShowingBlinky;

		public GridColumn BlinkyColumn { get; set; }

		public decimal GetBlinkyWindowWidth
		{
			get { return _blinky == null ? 0 : _blinky.TipWindow.Width; }
		}

		internal IDictionary<Tuple<int, GridColumn>, IGridCellBlinkyControlInfo> ControlInfos
		{
			get { return _cellInfos; }
		}

		public GridViewCellBlinkyBehavior(GridView gridView) : this(gridView, (blinky, view, rowHandle, column) => new GridCellBlinkyControlInfo(blinky, view, rowHandle, column))
		{}

		/// <summary>
		/// Keyed by row handle and column. Entries are created the first time a cell is shown or
		/// hidden.
		/// </summary>
		private readonly IDictionary<Tuple<int, GridColumn>, IGridCellBlinkyControlInfo> _cellInfos = new Dictionary<Tuple<int, GridColumn>, IGridCellBlinkyControlInfo>();

		internal GridViewCellBlinkyBehavior(GridView gridView, Func<CusBlinky, GridView, int, GridColumn, IGridCellBlinkyControlInfo> createBlinkyControlInfo)
		{
			_gridView = gridView;
			_blinky = new CusBlinky(220);
			_gridView.MouseMove += _gridView_MouseMove;
			_gridView.RowCountChanged += _gridView_RowCountChanged;
			_gridView.TopRowChanged += _gridView_TopRowChanged;
			_createBlinkyControlInfo = createBlinkyControlInfo;
		}

		private void _gridView_TopRowChanged(object sender, EventArgs e)
		{
			// Only the first visible cached cell is re-shown, which raises ShowingBlinky again for
			// its row.
			var visibleCellInfo = _cellInfos.Values.FirstOrDefault(c => c.IsVisible);
			if (visibleCellInfo != null)
			{
				ShowBlinky(visibleCellInfo.Row);
			}
		}

		private void _gridView_RowCountChanged(object sender, EventArgs e)
		{
			// Cached infos are keyed by row handle, so all of them are disposed and dropped
			// whenever the row count changes.
			_cellInfos.Values.ForEach(v => v.Dispose());
			_cellInfos.Clear();
		}

		private void _gridView_MouseMove(object sender, MouseEventArgs e)
		{
			OnShowingBlinky(_gridView.CalcHitInfo(e.Location));
		}

		internal void OnShowingBlinky(GridHitInfo info)
		{
			if (!info.InRowCell)
				return;

			OnShowingBlinky(info.RowHandle, info.Column);
		}

		private IGridCellBlinkyControlInfo GetBlinkyControl(int rowHandle, GridColumn column)
		{
			var key = new Tuple<int, GridColumn>(rowHandle, column);
			var control = _cellInfos.ContainsKey(key) ? _cellInfos[key] : null;
			if (control == null)
			{
				// The shared blinky is reparented to the grid control's current parent before each
				// new control info is created.
				_blinky.ParentContainer = _gridView.GridControl.Parent;
				control = _createBlinkyControlInfo(_blinky, _gridView, rowHandle, column);
				_cellInfos.Add(key, control);
			}
			return control;
		}

		private void OnShowingBlinky(int rowHandle, GridColumn column)
		{
			// Cells outside BlinkyColumn, and every cell while no column is set, are ignored
			// without raising the event.
			if (BlinkyColumn == null || BlinkyColumn != column)
				return;

			var args = new GridCellShowBlinkyEventArgs(rowHandle, column);
			if (ShowingBlinky != null)
				ShowingBlinky(_gridView, args);

			if (args.Cancel)
				return;

			var control = GetBlinkyControl(rowHandle, column);

			if (args.IsRichText)
			{
				control.DisplayRichTextBlinky(args.Severity, args.RichTexts);
				return;
			}

			control.DisplayBlinky(args.Severity, args.Message);
		}

		public void ShowBlinky(int rowHandle)
		{
			OnShowingBlinky(rowHandle, BlinkyColumn);
		}

		public void HideBlinky(int rowHandle)
		{
			// If no control info exists for the row yet, one is created and cached even though it
			// is only being hidden.
			GetBlinkyControl(rowHandle, BlinkyColumn).HideTip();
		}
	}
}
