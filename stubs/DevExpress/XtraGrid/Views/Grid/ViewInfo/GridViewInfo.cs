// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>
    /// Lays out a grid view top to bottom (find panel, group panel, column headers, auto-filter
    /// row, rows with their group footers, footer, filter panel), places its columns, and tells
    /// what is under a point. Its sizes come from the view's options and fonts, the filter
    /// panel's from GetFilterPanelHeight and a group footer's from GroupFooterHeight.
    /// </summary>
    public class GridViewInfo : BaseViewInfo
    {
        internal const int IndicatorWidth = 14;
        internal const int GroupIndent = 16;
        private readonly List<GridRowFooterInfo> _groupFooters = new List<GridRowFooterInfo>();

        public GridViewInfo(GridView gridView)
            : base(gridView)
        {
            View = gridView;
        }

        public new GridView View { get; }

        public GridViewRects ViewRects { get; } = new GridViewRects();

        /// <summary>The rows on screen.</summary>
        public GridRowInfoCollection RowsInfo { get; } = new GridRowInfoCollection();

        public GridViewAppearances PaintAppearance => View.Appearance;

        /// <summary>The height of a group's footer.</summary>
        public virtual int GroupFooterHeight => RowHeightCore + 4;

        /// <summary>The height of a cell in a group's footer.</summary>
        public virtual int GroupFooterCellHeight => RowHeightCore;

        internal GridScrollInfo ScrollInfo { get; } = new GridScrollInfo();

        internal List<GridColumnInfoArgs> ColumnsInfo { get; } = new List<GridColumnInfoArgs>();

        internal List<KeyValuePair<GridColumn, Rectangle>> GroupPanelColumns { get; } = new List<KeyValuePair<GridColumn, Rectangle>>();

        internal GridRowInfo AutoFilterRowInfo { get; private set; }

        internal List<GridRowFooterInfo> GroupFooters => _groupFooters;

        internal List<GridFooterCellInfoArgs> FooterCells { get; } = new List<GridFooterCellInfoArgs>();

        internal GridFilterPanelInfoArgs FilterPanelInfo { get; private set; }

        /// <summary>The rows that would fit the rows' area (the page the view scrolls by).</summary>
        internal int RowsPerPage { get; private set; } = 1;

        internal int RowHeightCore => View.RowHeight > 0 ? View.RowHeight : Math.Max(18, Font.Height + 6);

        internal int CellsLeft { get; private set; }

        internal Font Font => View.Appearance.Row.GetFont(View.GridControl?.Font ?? Control.DefaultFont);

        /// <summary>Works out the layout within the bounds (the grid control's client area).</summary>
        public void Calc(Graphics graphics, Rectangle bounds)
        {
            SetCalculated();
            Bounds = bounds;
            RowsInfo.Clear();
            ColumnsInfo.Clear();
            GroupPanelColumns.Clear();
            FooterCells.Clear();
            _groupFooters.Clear();
            AutoFilterRowInfo = null;
            FilterPanelInfo = null;
            var rects = ViewRects;
            rects.Bounds = bounds;
            var top = bounds.Top;
            var bottom = bounds.Bottom;

            var findPanel = View.OptionsFind.AlwaysVisible ? View.EnsureFindPanel() : View.FindPanelCore;
            if (findPanel != null && (View.OptionsFind.AlwaysVisible || !View.FindPanelHidden))
            {
                var height = findPanel.Height;
                rects.FindPanel = new Rectangle(bounds.Left, top, bounds.Width, height);
                if (findPanel.Parent != View.GridControl)
                {
                    View.GridControl.Controls.Add(findPanel);
                }

                findPanel.Bounds = rects.FindPanel;
                findPanel.Visible = true;
                top += height;
            }
            else
            {
                rects.FindPanel = Rectangle.Empty;
                if (findPanel != null)
                {
                    findPanel.Visible = false;
                }
            }

            var scrollWidth = SystemInformation.VerticalScrollBarWidth;
            var headerHeight = View.ColumnPanelRowHeight > 0 ? View.ColumnPanelRowHeight : View.Appearance.HeaderPanel.GetFont(Font).Height + 8;
            if (View.OptionsView.ShowGroupPanel)
            {
                rects.GroupPanel = new Rectangle(bounds.Left, top, bounds.Width, headerHeight + 16);
                top += rects.GroupPanel.Height;
            }
            else
            {
                rects.GroupPanel = Rectangle.Empty;
            }

            if (IsFilterPanelShown)
            {
                var height = GetFilterPanelHeight();
                rects.FilterPanel = new Rectangle(bounds.Left, bottom - height, bounds.Width, height);
                bottom -= height;
            }
            else
            {
                rects.FilterPanel = Rectangle.Empty;
            }

            if (View.OptionsView.ShowFooter)
            {
                var height = RowHeightCore + 6;
                rects.Footer = new Rectangle(bounds.Left, bottom - height, bounds.Width, height);
                bottom -= height;
            }
            else
            {
                rects.Footer = Rectangle.Empty;
            }

            var columnsTop = top;
            if (View.OptionsView.ShowColumnHeaders)
            {
                top += headerHeight;
            }

            if (View.OptionsView.ShowAutoFilterRow)
            {
                rects.AutoFilterRow = new Rectangle(bounds.Left, top, bounds.Width, RowHeightCore);
                top += RowHeightCore;
            }
            else
            {
                rects.AutoFilterRow = Rectangle.Empty;
            }

            var rowsArea = new Rectangle(bounds.Left, top, bounds.Width, Math.Max(0, bottom - top));
            var needScroll = TotalRowsHeight(graphics) > rowsArea.Height && View.RowCount > 0;
            ScrollInfo.VScrollVisible = needScroll;
            ScrollInfo.VScrollSize = needScroll ? scrollWidth : 0;
            var right = bounds.Right - ScrollInfo.VScrollSize;
            rects.Rows = new Rectangle(bounds.Left, top, right - bounds.Left, rowsArea.Height);
            if (View.OptionsView.ShowColumnHeaders)
            {
                rects.ColumnPanel = new Rectangle(bounds.Left, columnsTop, right - bounds.Left, headerHeight);
            }
            else
            {
                rects.ColumnPanel = Rectangle.Empty;
            }

            CalcColumns(right);
            CalcGroupPanel(graphics);
            if (!rects.AutoFilterRow.IsEmpty)
            {
                rects.AutoFilterRow = new Rectangle(bounds.Left, rects.AutoFilterRow.Top, right - bounds.Left, RowHeightCore);
                AutoFilterRowInfo = CreateDataRow(GridControl.AutoFilterRowHandleValue, -1, 0, rects.AutoFilterRow);
                AutoFilterRowInfo.IsAutoFilterRow = true;
                AutoFilterRowInfo.IsDataRow = false;
            }

            CalcRows(graphics);
            CalcFooter();
            CalcFilterPanel();
            View.GridControl?.UpdateScrollBar(ScrollInfo.VScrollVisible, new Rectangle(right, rects.Rows.Top, ScrollInfo.VScrollSize, rects.Rows.Height),
                View.RowCount, RowsPerPage, View.TopRowIndex);
        }

        /// <summary>The height of a row: a data row's, or a group row's.</summary>
        public int CalcRowHeight(Graphics graphics, int rowHandle, int visibleIndex, int level)
        {
            // In this stub a row's height depends only on whether the row is a group row,
            // RowHeightCore plus 4 for a group row and RowHeightCore otherwise, so graphics,
            // visibleIndex and level are ignored; in DevExpress a row's height can also change
            // with OptionsView.RowAutoHeight and with a handler of the view's CalcRowHeight event.
            return View.IsGroupRow(rowHandle) ? RowHeightCore + 4 : RowHeightCore;
        }

        /// <summary>The cell of a row on screen, or null when the row or column is not shown.</summary>
        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column)
        {
            EnsureCalculated();
            var row = rowHandle == GridControl.AutoFilterRowHandleValue ? AutoFilterRowInfo : RowsInfo.GetInfoByHandle(rowHandle);
            return row?.GetCell(column);
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            EnsureCalculated();
            var hit = new GridHitInfo(point);
            var rects = ViewRects;
            if (!Bounds.Contains(point) || rects.FindPanel.Contains(point))
            {
                return hit;
            }

            if (rects.GroupPanel.Contains(point))
            {
                hit.HitTest = GridHitTest.GroupPanel;
                foreach (var item in GroupPanelColumns.Where(item => item.Value.Contains(point)))
                {
                    hit.HitTest = GridHitTest.GroupPanelColumn;
                    hit.Column = item.Key;
                }

                return hit;
            }

            if (rects.ColumnPanel.Contains(point))
            {
                hit.HitTest = GridHitTest.ColumnPanel;
                foreach (var header in ColumnsInfo.Where(header => header.Bounds.Contains(point)))
                {
                    hit.HitTest = GridHitTest.Column;
                    hit.Column = header.Column;
                }

                return hit;
            }

            if (FilterPanelInfo != null && rects.FilterPanel.Contains(point))
            {
                hit.HitTest = FilterPanelInfo.CloseButtonBounds.Contains(point) ? GridHitTest.FilterPanelCloseButton
                    : FilterPanelInfo.CustomizeButtonInfo.Bounds.Contains(point) ? GridHitTest.FilterPanelCustomizeButton : GridHitTest.FilterPanel;
                return hit;
            }

            if (rects.Footer.Contains(point))
            {
                hit.HitTest = GridHitTest.Footer;
                hit.Column = ColumnsInfo.FirstOrDefault(h => h.Bounds.Left <= point.X && point.X < h.Bounds.Right)?.Column;
                return hit;
            }

            var rows = AutoFilterRowInfo == null ? RowsInfo : new[] { AutoFilterRowInfo }.Concat(RowsInfo);
            foreach (var row in rows.Where(r => r.Bounds.Contains(point)))
            {
                hit.RowHandle = row.RowHandle;
                if (row is GridGroupRowInfo group)
                {
                    hit.Column = group.Column;
                    hit.HitTest = group.ButtonBounds.Contains(point) ? GridHitTest.RowGroupButton : GridHitTest.Row;
                    return hit;
                }

                var cell = row.Cells.FirstOrDefault(c => c.Bounds.Contains(point));
                hit.Column = cell?.Column;
                hit.HitTest = cell != null ? GridHitTest.RowCell : point.X < CellsLeft && View.OptionsView.ShowIndicator ? GridHitTest.RowIndicator : GridHitTest.Row;
                return hit;
            }

            var footer = _groupFooters.FirstOrDefault(f => f.Bounds.Contains(point));
            if (footer != null)
            {
                hit.HitTest = GridHitTest.RowFooter;
                hit.RowHandle = footer.RowHandle;
                return hit;
            }

            if (rects.Rows.Contains(point))
            {
                hit.HitTest = GridHitTest.EmptyRow;
            }

            return hit;
        }

        internal RowVisibleState IsRowVisible(int rowHandle)
        {
            EnsureCalculated();
            var row = RowsInfo.GetInfoByHandle(rowHandle);
            if (row == null)
            {
                return RowVisibleState.Hidden;
            }

            return row.Bounds.Bottom <= ViewRects.Rows.Bottom ? RowVisibleState.Visible : RowVisibleState.Partially;
        }

        /// <summary>The height of the filter panel.</summary>
        protected virtual int GetFilterPanelHeight()
        {
            return View.Appearance.FilterPanel.GetFont(Font).Height + 12;
        }

        /// <summary>Fills a group footer with a cell for each of the group's summaries shown under a column.</summary>
        protected virtual void CalcRowCellsFooterInfo(GridRowFooterInfo fi, GridRowInfo ri)
        {
            foreach (var item in View.GroupSummary.Where(s => s.ShowInGroupColumnFooter != null))
            {
                var header = ColumnsInfo.FirstOrDefault(h => h.Column == item.ShowInGroupColumnFooter);
                if (header == null)
                {
                    continue;
                }

                var value = View.CalcGroupSummary(fi.RowHandle, item);
                fi.Cells.Add(new GridFooterCellInfoArgs(header)
                {
                    Bounds = new Rectangle(header.Bounds.Left, fi.Bounds.Top + 2, header.Bounds.Width, GroupFooterCellHeight),
                    Value = value,
                    DisplayText = GridView.FormatSummary(item.DisplayFormat, value)
                });
            }
        }

        internal bool IsFilterPanelShown
        {
            get
            {
                switch (View.OptionsView.ShowFilterPanelMode)
                {
                    case ShowFilterPanelMode.ShowAlways:
                        return true;
                    case ShowFilterPanelMode.Never:
                        return false;
                    default:
                        return !ReferenceEquals(View.ActiveFilterCriteria, null);
                }
            }
        }

        internal IEnumerable<GridColumn> DrawnColumns => View.VisibleColumns.Where(c => !View.GroupedColumns.Contains(c));

        private void EnsureCalculated()
        {
            if (IsDirty && View.GridControl != null)
            {
                View.GetViewInfo();
            }
        }

        private int TotalRowsHeight(Graphics graphics)
        {
            var total = 0;
            for (var i = 0; i < View.RowCount; i++)
            {
                total += CalcRowHeight(graphics, View.GetVisibleRowHandle(i), i, 0);
            }

            return total + (HasGroupFooters ? View.GroupCount * GroupFooterHeight : 0);
        }

        private bool HasGroupFooters => View.GroupCount > 0 && View.GroupSummary.Any(s => s.ShowInGroupColumnFooter != null);

        private void CalcColumns(int right)
        {
            CellsLeft = Bounds.Left + (View.OptionsView.ShowIndicator ? IndicatorWidth : 0) + View.GroupCount * GroupIndent;
            var columns = DrawnColumns.ToList();
            var available = Math.Max(0, right - CellsLeft);
            var widths = columns.Select(c => c.Width).ToList();
            if (View.OptionsView.ColumnAutoWidth && columns.Count > 0)
            {
                var fixedTotal = columns.Where(c => c.OptionsColumn.FixedWidth).Sum(c => c.Width);
                var free = columns.Where(c => !c.OptionsColumn.FixedWidth).ToList();
                var freeTotal = free.Sum(c => c.Width);
                var room = Math.Max(free.Count * 10, available - fixedTotal);
                var used = 0;
                for (var i = 0; i < columns.Count; i++)
                {
                    if (columns[i].OptionsColumn.FixedWidth)
                    {
                        continue;
                    }

                    var last = columns[i] == free.Last();
                    widths[i] = last ? room - used : freeTotal == 0 ? room / free.Count : (int)((long)columns[i].Width * room / freeTotal);
                    used += widths[i];
                }
            }

            var x = CellsLeft;
            for (var i = 0; i < columns.Count; i++)
            {
                var info = new GridColumnInfoArgs(columns[i])
                {
                    Bounds = new Rectangle(x, ViewRects.ColumnPanel.Top, widths[i], ViewRects.ColumnPanel.Height),
                    Caption = columns[i].OptionsColumn.ShowCaption ? columns[i].HeaderText : string.Empty
                };
                ColumnsInfo.Add(info);
                x += widths[i];
            }
        }

        private void CalcGroupPanel(Graphics graphics)
        {
            if (ViewRects.GroupPanel.IsEmpty)
            {
                return;
            }

            var x = ViewRects.GroupPanel.Left + 8;
            var level = 0;
            foreach (var column in View.GroupedColumns)
            {
                var width = TextRenderer.MeasureText(graphics, column.HeaderText, View.Appearance.HeaderPanel.GetFont(Font)).Width + 24;
                GroupPanelColumns.Add(new KeyValuePair<GridColumn, Rectangle>(column, new Rectangle(x, ViewRects.GroupPanel.Top + 4 + level * 4, width, ViewRects.GroupPanel.Height - 8 - View.GroupCount * 4 + 4)));
                x += width + 6;
                level++;
            }
        }

        private void CalcRows(Graphics graphics)
        {
            var rows = ViewRects.Rows;
            var y = rows.Top;
            var perPage = 0;
            for (var index = View.TopRowIndex; index < View.RowCount && y < rows.Bottom; index++)
            {
                var handle = View.GetVisibleRowHandle(index);
                var height = CalcRowHeight(graphics, handle, index, 0);
                var level = View.GetRowLevel(handle);
                var bounds = new Rectangle(rows.Left, y, rows.Width, height);
                GridRowInfo info;
                if (View.IsGroupRow(handle))
                {
                    info = CreateGroupRow(handle, index, level, bounds);
                }
                else
                {
                    info = CreateDataRow(handle, index, level, bounds);
                }

                RowsInfo.Add(info);
                y += height;
                if (y <= rows.Bottom)
                {
                    perPage++;
                }

                if (HasGroupFooters)
                {
                    y = AddGroupFooters(handle, y);
                }
            }

            RowsPerPage = Math.Max(1, perPage);
            ViewRects.EmptyRows = y < rows.Bottom ? new Rectangle(rows.Left, y, rows.Width, rows.Bottom - y) : Rectangle.Empty;
        }

        private int AddGroupFooters(int rowHandle, int y)
        {
            var handle = rowHandle;
            if (View.IsGroupRow(handle) && View.GetRowExpanded(handle))
            {
                return y;
            }

            for (var parent = View.GetParentRowHandle(handle); View.IsGroupRow(parent); parent = View.GetParentRowHandle(parent))
            {
                if (View.GetLastDescendant(parent) != rowHandle)
                {
                    break;
                }

                var footer = new GridRowFooterInfo(parent, View.GetRowLevel(parent))
                {
                    Bounds = new Rectangle(ViewRects.Rows.Left, y, ViewRects.Rows.Width, GroupFooterHeight)
                };
                var groupInfo = RowsInfo.GetInfoByHandle(parent);
                CalcRowCellsFooterInfo(footer, groupInfo);
                _groupFooters.Add(footer);
                y += footer.Bounds.Height;
            }

            return y;
        }

        private GridRowInfo CreateGroupRow(int handle, int index, int level, Rectangle bounds)
        {
            var group = View.GetGroup(handle);
            var valueText = View.GetDisplayText(group.Column, group.Value, -1, handle);
            var summaries = string.Join(", ", View.GroupSummary.Where(s => s.ShowInGroupColumnFooter == null)
                .Select(s => GridView.FormatSummary(s.DisplayFormat, View.CalcGroupSummary(handle, s))));
            var info = new GridGroupRowInfo(handle, index, level, group.Column)
            {
                Bounds = bounds,
                EditValue = group.Value,
                GroupValueText = valueText,
                GroupText = group.Column.HeaderText + ": " + valueText + (summaries.Length > 0 ? " (" + summaries + ")" : string.Empty),
                IsExpanded = group.Expanded
            };
            var indent = bounds.Left + (View.OptionsView.ShowIndicator ? IndicatorWidth : 0) + level * GroupIndent;
            info.ButtonBounds = new Rectangle(indent + 2, bounds.Top + (bounds.Height - 11) / 2, 11, 11);
            return info;
        }

        private GridRowInfo CreateDataRow(int handle, int index, int level, Rectangle bounds)
        {
            var info = new GridDataRowInfo(handle, index, level) { Bounds = bounds };
            foreach (var header in ColumnsInfo)
            {
                var cell = new GridCellInfo(info, header.Column, new Rectangle(header.Bounds.Left, bounds.Top, header.Bounds.Width, bounds.Height));
                cell.CellValue = View.GetRowCellValue(handle, header.Column);
                cell.Editor = handle == GridControl.AutoFilterRowHandleValue
                    ? header.Column.RealColumnEdit
                    : View.RaiseCustomRowCellEdit(handle, header.Column, header.Column.RealColumnEdit, false);
                cell.ViewInfo = cell.Editor.CreateViewInfo();
                cell.ViewInfo.EditValue = cell.CellValue;
                cell.ViewInfo.Bounds = cell.Bounds;
                info.Cells.Add(cell);
            }

            return info;
        }

        private void CalcFooter()
        {
            if (ViewRects.Footer.IsEmpty)
            {
                return;
            }

            foreach (var header in ColumnsInfo)
            {
                var summary = header.Column.SummaryItem;
                if (summary.SummaryType == SummaryItemType.None)
                {
                    continue;
                }

                var value = View.CalcTotalSummary(header.Column, summary);
                FooterCells.Add(new GridFooterCellInfoArgs(header)
                {
                    Bounds = new Rectangle(header.Bounds.Left + 1, ViewRects.Footer.Top + 3, header.Bounds.Width - 2, ViewRects.Footer.Height - 6),
                    Value = value,
                    DisplayText = GridView.FormatSummary(summary.DisplayFormat, value)
                });
            }
        }

        private void CalcFilterPanel()
        {
            if (ViewRects.FilterPanel.IsEmpty)
            {
                return;
            }

            var panel = ViewRects.FilterPanel;
            var info = new GridFilterPanelInfoArgs
            {
                Bounds = panel,
                DisplayText = View.ActiveFilterString,
                CustomizeText = GridLocalizer.Active.GetLocalizedString(GridStringId.FilterPanelCustomizeButton),
                CloseButtonBounds = new Rectangle(panel.Left + 4, panel.Top + (panel.Height - 13) / 2, 13, 13)
            };
            var buttonWidth = TextRenderer.MeasureText(info.CustomizeText, View.Appearance.FilterPanel.GetFont(Font)).Width + 12;
            info.CustomizeButtonInfo.Bounds = new Rectangle(panel.Right - buttonWidth - 4, panel.Top + 2, buttonWidth, panel.Height - 4);
            FilterPanelInfo = info;
        }
    }
}
