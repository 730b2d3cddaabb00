// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.Drawing
{
    /// <summary>
    /// Draws a grid view from its view info, part by part. Each part is first handed to its
    /// CustomDraw event (rows to RowStyle) and drawn plainly unless the handler set Handled:
    /// headers as raised boxes with their caption and sort arrow, cells through their editor
    /// (a check box, an image, a link or text), group rows with their expand box and text.
    /// </summary>
    internal class GridPainter
    {
        private static readonly Color GridLine = Color.FromArgb(218, 218, 218);
        private readonly GridView _view;
        private readonly GridViewInfo _info;

        public GridPainter(GridView view, GridViewInfo info)
        {
            _view = view;
            _info = info;
        }

        public void Draw(Graphics graphics)
        {
            using (var cache = new GraphicsCache(graphics))
            {
                var back = _view.Appearance.Empty.GetBackColor(SystemColors.Window);
                cache.FillRectangle(cache.GetSolidBrush(back), _info.Bounds);
                DrawGroupPanel(cache);
                DrawHeaders(cache);
                if (_info.AutoFilterRowInfo != null)
                {
                    DrawDataRow(cache, _info.AutoFilterRowInfo);
                }

                foreach (var row in _info.RowsInfo)
                {
                    row.Cache = cache;
                    if (row is GridGroupRowInfo group)
                    {
                        DrawGroupRow(cache, group);
                    }
                    else
                    {
                        DrawDataRow(cache, row);
                    }
                }

                DrawGroupFooters(cache);
                DrawEmptyArea(cache);
                DrawFooter(cache);
                DrawFilterPanel(cache);
            }
        }

        private void DrawGroupPanel(GraphicsCache cache)
        {
            var rect = _info.ViewRects.GroupPanel;
            if (rect.IsEmpty)
            {
                return;
            }

            var appearance = _view.Appearance.GroupPanel;
            cache.FillRectangle(cache.GetSolidBrush(appearance.GetBackColor(SystemColors.ControlDark)), rect);
            var font = appearance.GetFont(_info.Font);
            if (_info.GroupPanelColumns.Count == 0)
            {
                // This stub draws fixed English text here, unlike DevExpress, which takes the
                // group panel prompt from GridLocalizer so that it can be localized.
                TextRenderer.DrawText(cache.Graphics, "Drag a column header here to group by that column", font, rect,
                    appearance.GetForeColor(SystemColors.ControlLightLight), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                return;
            }

            foreach (var item in _info.GroupPanelColumns)
            {
                DrawHeaderBox(cache, item.Value, item.Key.HeaderText, _view.Appearance.HeaderPanel, item.Key.SortOrder);
            }
        }

        private void DrawHeaders(GraphicsCache cache)
        {
            var panel = _info.ViewRects.ColumnPanel;
            if (panel.IsEmpty)
            {
                return;
            }

            cache.FillRectangle(cache.GetSolidBrush(SystemColors.Control), panel);
            var painter = new HeaderObjectPainter(this);
            foreach (var header in _info.ColumnsInfo)
            {
                header.Cache = cache;
                header.Appearance.Assign(_view.Appearance.HeaderPanel);
                Merge(header.Appearance, header.Column.AppearanceHeader);
                header.InnerElements.Clear();
                AddSortArrow(header, header.Column.SortOrder);

                var e = new ColumnHeaderCustomDrawEventArgs(cache, header.Column, painter, header, header.Appearance);
                _view.RaiseCustomDrawColumnHeader(e);
                if (!e.Handled)
                {
                    painter.DrawObject(header);
                }
            }
        }

        internal void DrawHeaderBox(GraphicsCache cache, Rectangle bounds, string caption, AppearanceObject appearance, Data.ColumnSortOrder sortOrder)
        {
            var info = new GridColumnInfoArgs(null) { Bounds = bounds, Caption = caption, Cache = cache };
            info.Appearance.Assign(appearance);
            AddSortArrow(info, sortOrder);
            DrawHeader(info, sortOrder);
        }

        /// <summary>Gives a header sorted by its column the inner element DrawHeader draws the sort arrow in.</summary>
        private static void AddSortArrow(GridColumnInfoArgs info, Data.ColumnSortOrder sortOrder)
        {
            if (sortOrder != Data.ColumnSortOrder.None)
            {
                var bounds = info.Bounds;
                info.InnerElements.Add(new ObjectInfoArgs { Bounds = new Rectangle(bounds.Right - 14, bounds.Top + bounds.Height / 2 - 3, 9, 6) });
            }
        }

        internal void DrawHeader(GridColumnInfoArgs info, Data.ColumnSortOrder sortOrder)
        {
            var cache = info.Cache;
            var bounds = info.Bounds;
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            var back = info.Appearance.GetBackColor(SystemColors.Control);
            // This stub fills every header with a plain vertical gradient and a border, whatever
            // the view's LookAndFeel is, unlike DevExpress, which draws headers with the skin or
            // style painter that the look and feel selects.
            using (var brush = new LinearGradientBrush(bounds, ControlPaint.Light(back, 0.6f), back, LinearGradientMode.Vertical))
            {
                cache.FillRectangle(brush, bounds);
            }

            cache.DrawRectangle(cache.GetPen(SystemColors.ControlDark), bounds);
            var textBounds = new Rectangle(bounds.Left + 4, bounds.Top, bounds.Width - 8 - (info.InnerElements.Count > 0 ? 12 : 0), bounds.Height);
            TextRenderer.DrawText(cache.Graphics, info.Caption ?? string.Empty, info.Appearance.GetFont(_info.Font), textBounds,
                info.Appearance.GetForeColor(SystemColors.ControlText), info.Appearance.TextOptions.GetFlags(HorzAlignment.Near, VertAlignment.Center) | TextFormatFlags.EndEllipsis);
            foreach (var element in info.InnerElements)
            {
                var r = element.Bounds;
                var points = sortOrder == Data.ColumnSortOrder.Descending
                    ? new[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Left + r.Width / 2, r.Bottom) }
                    : new[] { new Point(r.Left, r.Bottom), new Point(r.Right, r.Bottom), new Point(r.Left + r.Width / 2, r.Top) };
                cache.Graphics.FillPolygon(cache.GetSolidBrush(SystemColors.ControlDarkDark), points);
            }
        }

        private void DrawGroupRow(GraphicsCache cache, GridGroupRowInfo row)
        {
            var appearance = new AppearanceObject();
            appearance.Assign(_view.Appearance.GroupRow);
            var focused = row.RowHandle == _view.FocusedRowHandle;
            if (focused && _view.OptionsSelection.EnableAppearanceFocusedRow)
            {
                appearance.BackColor = _view.Appearance.FocusedRow.GetBackColor(SystemColors.Highlight);
                appearance.ForeColor = _view.Appearance.FocusedRow.GetForeColor(SystemColors.HighlightText);
            }

            row.Appearance = appearance;
            var e = new RowObjectCustomDrawEventArgs(cache, row.RowHandle, new ObjectPainter(), row, appearance);
            _view.RaiseCustomDrawGroupRow(e);
            if (e.Handled)
            {
                return;
            }

            appearance.FillBackground(cache.Graphics, row.Bounds, appearance.GetBackColor(SystemColors.Control));
            cache.Graphics.DrawLine(cache.GetPen(GridLine), row.Bounds.Left, row.Bounds.Bottom - 1, row.Bounds.Right, row.Bounds.Bottom - 1);
            // This stub draws the expand box as a bordered square with plus or minus lines, unlike
            // DevExpress, which takes the expand button glyph from the active skin or style.
            var box = row.ButtonBounds;
            cache.FillRectangle(cache.GetSolidBrush(SystemColors.Window), box);
            cache.DrawRectangle(cache.GetPen(SystemColors.ControlDark), box);
            var middle = box.Top + box.Height / 2;
            cache.Graphics.DrawLine(cache.GetPen(SystemColors.ControlText), box.Left + 2, middle, box.Right - 3, middle);
            if (!row.IsExpanded)
            {
                var centre = box.Left + box.Width / 2;
                cache.Graphics.DrawLine(cache.GetPen(SystemColors.ControlText), centre, box.Top + 2, centre, box.Bottom - 3);
            }

            var textBounds = new Rectangle(box.Right + 6, row.Bounds.Top, row.Bounds.Right - box.Right - 6, row.Bounds.Height);
            using (var bold = new Font(appearance.GetFont(_info.Font), FontStyle.Bold))
            {
                TextRenderer.DrawText(cache.Graphics, row.GroupText ?? string.Empty, bold, textBounds,
                    appearance.GetForeColor(SystemColors.ControlText), TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }

        private void DrawDataRow(GraphicsCache cache, GridRowInfo row)
        {
            row.Cache = cache;
            var handle = row.RowHandle;
            var gridFocused = _view.GridControl != null && _view.GridControl.ContainsFocus;
            var state = GridRowCellState.Default;
            var focused = handle == _view.FocusedRowHandle;
            if (focused) state |= GridRowCellState.Focused;
            if (_view.IsRowSelected(handle)) state |= GridRowCellState.Selected;
            if (gridFocused) state |= GridRowCellState.GridFocused;
            state |= row.VisibleIndex % 2 == 0 ? GridRowCellState.Even : GridRowCellState.Odd;
            row.RowState = state;

            var appearance = new AppearanceObject();
            appearance.Assign(_view.Appearance.Row);
            if (!row.IsAutoFilterRow)
            {
                if (_view.OptionsView.EnableAppearanceEvenRow && (state & GridRowCellState.Even) != 0)
                {
                    Merge(appearance, _view.Appearance.EvenRow, GridSkins.GetSkin(_view.LookAndFeel)[GridSkins.SkinGridEvenRow].Color.BackColor);
                }

                if (_view.OptionsView.EnableAppearanceOddRow && (state & GridRowCellState.Odd) != 0)
                {
                    Merge(appearance, _view.Appearance.OddRow, GridSkins.GetSkin(_view.LookAndFeel)[GridSkins.SkinGridOddRow].Color.BackColor);
                }

                appearance = _view.RaiseRowStyle(handle, state, appearance).Appearance;
                var showSelection = gridFocused || !_view.OptionsSelection.EnableAppearanceHideSelection;
                if ((state & GridRowCellState.Selected) != 0 && _view.OptionsSelection.MultiSelect && !focused && showSelection)
                {
                    appearance.BackColor = _view.Appearance.SelectedRow.GetBackColor(ControlPaint.LightLight(SystemColors.Highlight));
                    appearance.ForeColor = _view.Appearance.SelectedRow.GetForeColor(SystemColors.ControlText);
                }

                if (focused && _view.OptionsSelection.EnableAppearanceFocusedRow && showSelection)
                {
                    appearance.BackColor = _view.Appearance.FocusedRow.GetBackColor(SystemColors.Highlight);
                    appearance.BackColor2 = Color.Empty;
                    appearance.ForeColor = _view.Appearance.FocusedRow.GetForeColor(SystemColors.HighlightText);
                }
            }

            row.Appearance = appearance;
            var rowBack = appearance.GetBackColor(SystemColors.Window);
            appearance.FillBackground(cache.Graphics, row.Bounds, rowBack);
            if (_view.OptionsView.ShowIndicator)
            {
                DrawIndicator(cache, row, focused);
            }

            foreach (var cell in row.Cells)
            {
                DrawCell(cache, row, cell, focused);
            }

            cache.Graphics.DrawLine(cache.GetPen(GridLine), row.Bounds.Left, row.Bounds.Bottom - 1, row.Bounds.Right, row.Bounds.Bottom - 1);
        }

        private void DrawIndicator(GraphicsCache cache, GridRowInfo row, bool focused)
        {
            var rect = new Rectangle(row.Bounds.Left, row.Bounds.Top, GridViewInfo.IndicatorWidth, row.Bounds.Height);
            cache.FillRectangle(cache.GetSolidBrush(SystemColors.Control), rect);
            cache.DrawRectangle(cache.GetPen(SystemColors.ControlDark), rect);
            if (focused)
            {
                // This stub marks only the focused row, with a triangle, unlike DevExpress, whose
                // row indicator also shows other row states, such as an edited row or the new item
                // row, with their own glyphs.
                var middle = rect.Top + rect.Height / 2;
                cache.Graphics.FillPolygon(cache.GetSolidBrush(SystemColors.ControlText),
                    new[] { new Point(rect.Left + 4, middle - 4), new Point(rect.Left + 8, middle), new Point(rect.Left + 4, middle + 4) });
            }
        }

        private void DrawCell(GraphicsCache cache, GridRowInfo row, GridCellInfo cell, bool rowFocused)
        {
            var column = cell.Column;
            var appearance = new AppearanceObject();
            appearance.Assign(row.Appearance);
            Merge(appearance, column.AppearanceCell);
            foreach (var condition in _view.FormatConditions.Where(c => row.IsDataRow && c.Applies(column, field => _view.GetListSourceRowCellValue(_view.GetDataSourceRowIndex(row.RowHandle), field))))
            {
                Merge(appearance, condition.Appearance);
            }

            var state = row.RowState;
            var focusedCell = rowFocused && column == _view.FocusedColumn;
            if (focusedCell)
            {
                state |= GridRowCellState.FocusedCell;
                if (_view.OptionsSelection.EnableAppearanceFocusedCell)
                {
                    appearance.BackColor = _view.Appearance.FocusedCell.GetBackColor(SystemColors.Window);
                    appearance.ForeColor = _view.Appearance.FocusedCell.GetForeColor(SystemColors.WindowText);
                }
            }

            cell.State = state;
            cell.Appearance = appearance;
            var displayText = row.IsAutoFilterRow ? Convert.ToString(_view.GetAutoFilterDisplayValue(column)) : _view.GetRowCellDisplayText(row.RowHandle, column);
            var e = new RowCellCustomDrawEventArgs(cache, cell.Bounds, appearance, row.RowHandle, column, cell.CellValue, displayText, cell);
            if (row.IsDataRow)
            {
                _view.RaiseCustomDrawCell(e);
            }

            if (!e.Handled)
            {
                DrawCellContent(cache, cell, e.Appearance, e.DisplayText, row.Appearance.GetBackColor(SystemColors.Window));
            }

            cache.Graphics.DrawLine(cache.GetPen(GridLine), cell.Bounds.Right - 1, cell.Bounds.Top, cell.Bounds.Right - 1, cell.Bounds.Bottom - 1);
            if (rowFocused && row.IsDataRow)
            {
                DrawCellError(cache, cell);
            }
        }

        private void DrawCellContent(GraphicsCache cache, GridCellInfo cell, AppearanceObject appearance, string displayText, Color rowBack)
        {
            var bounds = cell.Bounds;
            var back = appearance.GetBackColor(rowBack);
            if (back != rowBack || appearance.Options.UseBackColor)
            {
                appearance.FillBackground(cache.Graphics, bounds, back);
            }

            // This stub has its own drawing only for check editors, images and hyperlinks and
            // shows every other editor as plain text, unlike DevExpress, which draws each cell
            // through its repository item's own painter, so progress bars or button edits keep
            // their look.
            var item = cell.Editor;
            if (item is RepositoryItemCheckEdit)
            {
                cell.ViewInfo.EditValue = cell.CellValue is bool b && b;
                cell.ViewInfo.Bounds = bounds;
                cell.ViewInfo.CalcViewInfo(cache.Graphics);
                item.CreatePainter().Draw(new ControlGraphicsInfoArgs(cell.ViewInfo, cache, bounds));
                return;
            }

            if (cell.CellValue is Image image)
            {
                var size = new Size(Math.Min(image.Width, bounds.Width - 2), Math.Min(image.Height, bounds.Height - 2));
                cache.Graphics.DrawImage(image, new Rectangle(bounds.Left + (bounds.Width - size.Width) / 2, bounds.Top + (bounds.Height - size.Height) / 2, size.Width, size.Height));
                return;
            }

            var font = appearance.GetFont(_info.Font);
            var fore = appearance.GetForeColor(SystemColors.WindowText);
            var link = item is RepositoryItemHyperLinkEdit;
            if (link)
            {
                fore = appearance.Options.UseForeColor ? fore : Color.Blue;
            }

            var numeric = cell.CellValue is decimal || cell.CellValue is int || cell.CellValue is double || cell.CellValue is long || cell.CellValue is short || cell.CellValue is float;
            var flags = appearance.TextOptions.GetFlags(numeric ? HorzAlignment.Far : HorzAlignment.Near, VertAlignment.Center) | TextFormatFlags.NoPrefix;
            if (appearance.TextOptions.Trimming == Trimming.Default)
            {
                flags |= TextFormatFlags.EndEllipsis;
            }

            using (var underlined = link ? new Font(font, FontStyle.Underline) : null)
            {
                TextRenderer.DrawText(cache.Graphics, displayText ?? string.Empty, underlined ?? font, new Rectangle(bounds.Left + 3, bounds.Top, bounds.Width - 6, bounds.Height), fore, flags);
            }
        }

        private void DrawCellError(GraphicsCache cache, GridCellInfo cell)
        {
            var type = _view.GetColumnErrorType(cell.Column);
            if (type == ErrorType.None)
            {
                return;
            }

            // This stub paints the error icon as a coloured circle with a letter, unlike
            // DevExpress, which draws the icon image for the error type.
            var color = type == ErrorType.Warning ? Color.Orange : type == ErrorType.Information ? Color.SteelBlue : Color.Firebrick;
            var rect = ErrorIconBounds(cell.Bounds);
            var size = rect.Width;
            cache.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            cache.Graphics.FillEllipse(cache.GetSolidBrush(color), rect);
            cache.Graphics.SmoothingMode = SmoothingMode.Default;
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(6, size - 5), FontStyle.Bold, GraphicsUnit.Pixel))
            {
                TextRenderer.DrawText(cache.Graphics, type == ErrorType.Information ? "i" : "!", font, rect, Color.White,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }

        /// <summary>Where a cell's error icon is drawn: at its right end, up to 12 pixels square.</summary>
        internal static Rectangle ErrorIconBounds(Rectangle cell)
        {
            var size = Math.Min(12, cell.Height - 4);
            return new Rectangle(cell.Right - size - 3, cell.Top + (cell.Height - size) / 2, size, size);
        }

        private void DrawGroupFooters(GraphicsCache cache)
        {
            foreach (var footer in _info.GroupFooters)
            {
                footer.Cache = cache;
                var appearance = new AppearanceObject();
                appearance.Assign(_view.Appearance.GroupFooter);
                var e = new RowObjectCustomDrawEventArgs(cache, footer.RowHandle, new ObjectPainter(), footer, appearance);
                _view.RaiseCustomDrawRowFooter(e);
                if (!e.Handled)
                {
                    appearance.FillBackground(cache.Graphics, footer.Bounds, appearance.GetBackColor(SystemColors.Control));
                }

                foreach (var cell in footer.Cells)
                {
                    DrawFooterCell(cache, footer.RowHandle, cell, _view.Appearance.GroupFooter, true);
                }
            }
        }

        private void DrawFooter(GraphicsCache cache)
        {
            var rect = _info.ViewRects.Footer;
            if (rect.IsEmpty)
            {
                return;
            }

            cache.FillRectangle(cache.GetSolidBrush(_view.Appearance.FooterPanel.GetBackColor(SystemColors.Control)), rect);
            cache.DrawRectangle(cache.GetPen(SystemColors.ControlDark), rect);
            foreach (var cell in _info.FooterCells)
            {
                DrawFooterCell(cache, ColumnView.InvalidRowHandle, cell, _view.Appearance.FooterPanel, false);
            }
        }

        private void DrawFooterCell(GraphicsCache cache, int rowHandle, GridFooterCellInfoArgs cell, AppearanceObject source, bool groupFooter)
        {
            cell.Cache = cache;
            var appearance = new AppearanceObject();
            appearance.Assign(source);
            if (!appearance.Options.UseTextOptions)
            {
                appearance.TextOptions.HAlignment = HorzAlignment.Far;
            }

            var e = new FooterCellCustomDrawEventArgs(cache, rowHandle, cell.ColumnInfo.Column, new ObjectPainter(), cell, appearance);
            if (groupFooter)
            {
                _view.RaiseCustomDrawRowFooterCell(e);
            }
            else
            {
                _view.RaiseCustomDrawFooterCell(e);
            }

            if (e.Handled)
            {
                return;
            }

            cache.DrawRectangle(cache.GetPen(SystemColors.ControlDark), cell.Bounds);
            var textRect = Rectangle.Inflate(cell.Bounds, -3, 0);
            appearance.DrawString(cache, cell.DisplayText, textRect, appearance.GetFont(_info.Font), appearance.GetStringFormat());
        }

        private void DrawEmptyArea(GraphicsCache cache)
        {
            var bounds = _view.RowCount == 0 ? _info.ViewRects.Rows : _info.ViewRects.EmptyRows;
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            var appearance = new AppearanceObject();
            appearance.Assign(_view.Appearance.Empty);
            _view.RaiseCustomDrawEmptyForeground(new CustomDrawEventArgs(cache, bounds, appearance));
        }

        private void DrawFilterPanel(GraphicsCache cache)
        {
            var info = _info.FilterPanelInfo;
            if (info == null)
            {
                return;
            }

            info.Cache = cache;
            var appearance = new AppearanceObject();
            appearance.Assign(_view.Appearance.FilterPanel);
            var e = new CustomDrawObjectEventArgs(cache, new ObjectPainter(), info, appearance);
            _view.RaiseCustomDrawFilterPanel(e);
            if (e.Handled)
            {
                return;
            }

            // This stub draws only the close button, the filter text and the customize link,
            // unlike DevExpress, whose filter panel also has a check box that turns the filter on
            // and off.
            var rect = info.Bounds;
            cache.FillRectangle(cache.GetSolidBrush(appearance.GetBackColor(SystemColors.Control)), rect);
            cache.Graphics.DrawLine(cache.GetPen(SystemColors.ControlDark), rect.Left, rect.Top, rect.Right, rect.Top);
            var close = info.CloseButtonBounds;
            cache.DrawRectangle(cache.GetPen(SystemColors.ControlDark), close);
            cache.Graphics.DrawLine(cache.GetPen(SystemColors.ControlText), close.Left + 3, close.Top + 3, close.Right - 4, close.Bottom - 4);
            cache.Graphics.DrawLine(cache.GetPen(SystemColors.ControlText), close.Right - 4, close.Top + 3, close.Left + 3, close.Bottom - 4);
            var font = appearance.GetFont(_info.Font);
            var button = info.CustomizeButtonInfo;
            var buttonFont = button.Appearance.GetFont(font);
            var width = TextRenderer.MeasureText(info.CustomizeText ?? string.Empty, buttonFont).Width + 12;
            button.Bounds = new Rectangle(rect.Right - width - 4, rect.Top + 2, width, rect.Height - 4);
            TextRenderer.DrawText(cache.Graphics, info.DisplayText, font, new Rectangle(close.Right + 6, rect.Top, button.Bounds.Left - close.Right - 10, rect.Height),
                appearance.GetForeColor(SystemColors.ControlText), TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            TextRenderer.DrawText(cache.Graphics, info.CustomizeText ?? string.Empty, buttonFont, button.Bounds, button.Appearance.GetForeColor(Color.Blue),
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix);
        }

        /// <summary>Lays the values a second appearance sets over the first.</summary>
        private static void Merge(AppearanceObject target, AppearanceObject source, Color defaultBackColor = default(Color))
        {
            if (source.Options.UseBackColor)
            {
                target.BackColor = source.BackColor;
                target.BackColor2 = source.BackColor2;
            }
            else if (!defaultBackColor.IsEmpty)
            {
                target.BackColor = defaultBackColor;
            }

            if (source.Options.UseForeColor) target.ForeColor = source.ForeColor;
            if (source.Options.UseFont) target.Font = source.Font;
            if (source.Options.UseTextOptions)
            {
                target.TextOptions.Assign(source.TextOptions);
                target.Options.UseTextOptions = true;
            }
        }

        /// <summary>Draws a column header with its caption and inner elements.</summary>
        private class HeaderObjectPainter : ObjectPainter
        {
            private readonly GridPainter _owner;

            public HeaderObjectPainter(GridPainter owner)
            {
                _owner = owner;
            }

            public override void DrawObject(ObjectInfoArgs e)
            {
                if (e is GridColumnInfoArgs info)
                {
                    _owner.DrawHeader(info, info.Column?.SortOrder ?? Data.ColumnSortOrder.None);
                }
            }
        }
    }
}
