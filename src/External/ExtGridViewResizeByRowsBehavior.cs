/*
 * Sizes an ExtGridView's grid control by its rows when enabled. If the rows' computed height fits
 * above the parent's bottom minus PaddingBottom, the control shrinks to it; otherwise it stretches
 * down to that limit. The size is recomputed when the row count changes, when the grid control
 * resizes, and when the view moves to another grid control. The size handler moves along to the
 * new control. Turning IsEnabled on also adds top and bottom anchors and resizes at once.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    internal class ExtGridViewResizeByRowsBehavior
    {
        public int PaddingBottom { get; set; }

        private readonly ExtGridView _gridView;
        private readonly IGridViewMinHeightCalculator _minHeightCalculator;

        private bool _isEnabled;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            // Setting false only stops later adjustments; the current height and anchors stay as
            // they are.
            set
            {
                _isEnabled = value;
                if (!value) return;
                SetupGridControl();
                AdjustToMinHeight();
            }
        }

        public ExtGridViewResizeByRowsBehavior(ExtGridView gridView) :
            this(gridView, new GridViewMinHeightCalculator())
        {
        }

        internal ExtGridViewResizeByRowsBehavior(ExtGridView gridView, IGridViewMinHeightCalculator minHeightCalculator)
        {
            // Default gap of 15 pixels kept free below the grid control inside its parent.
            PaddingBottom = 15;
            _gridView = gridView;
            _minHeightCalculator = minHeightCalculator;
            // The view events are subscribed whether or not the behavior is enabled.
            // AdjustToMinHeight checks IsEnabled on each call.
            _gridView.GridControlChanged += gridView_GridControlChanged;
            _gridView.RowCountChanged += RowCountChanged;
            SetupGridControl();
        }

        private void SetupGridControl()
        {
            if (_gridView.GridControl == null) return;
            _gridView.GridControl.Anchor = _gridView.GridControl.Anchor | AnchorStyles.Top | AnchorStyles.Bottom;
            // Removing before adding leaves a single handler when SetupGridControl runs more than
            // once for the same control.
            _gridView.GridControl.SizeChanged -= GridControl_SizeChanged;
            _gridView.GridControl.SizeChanged += GridControl_SizeChanged;
        }

        /// <summary>
        /// prevControl is the control the view just left. Unhooking it stops its resizes from
        /// driving this behavior.
        /// </summary>
        private void gridView_GridControlChanged(GridControl prevControl)
        {
            if (prevControl != null)
            {
                prevControl.SizeChanged -= GridControl_SizeChanged;
            }
            SetupGridControl();
        }

        private void GridControl_SizeChanged(object sender, EventArgs e)
        {
            AdjustToMinHeight();
        }

        private void RowCountChanged(object sender, EventArgs e)
        {
            AdjustToMinHeight();
        }

        private void AdjustToMinHeight()
        {
            if (!IsEnabled) return;
            if (_gridView.GridControl == null) return;
            if (_gridView.GridControl.Parent == null) return;
            var gridControl = _gridView.GridControl;
            // Both the limit and Top are in the parent's client coordinates, so they can be
            // compared directly.
            int bottomLimit = gridControl.Parent.ClientSize.Height - PaddingBottom;
            int minHeight = _minHeightCalculator.ComputeMinHeight(_gridView);
            // Shrinks to fit the rows only when rows exist and fit above the limit; otherwise
            // fills down to it. E.g. parent height 500, padding 15, top 100 gives height 385 when
            // the rows do not fit.
            if (_gridView.RowCount > 0 && (minHeight + gridControl.Top) < bottomLimit)
            {
                gridControl.Height = minHeight;
            }
            else
            {
                gridControl.Height = bottomLimit - gridControl.Top;
            }
        }
    }
}
