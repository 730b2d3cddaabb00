/*
 * Hooks an ExtGridView into the WinForms UI around it. It builds and updates the grid control's
 * context menu, copies the whole grid or an HTML fragment to the clipboard, and drives the
 * checkable column's header check box along with a Select All item in the host form's Edit menu.
 * The header box, the menus and CheckAll share _allChecked, and CheckAll only runs while that
 * Edit-menu item is enabled, which tab-page changes and form activation switch. Drill-down clicks,
 * keys and double-clicks all reach InvokeDrillDownClicked, which asks DrillDownState handlers
 * first and raises DrillDownClicked unless the row is Hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtGridView : GridView
    {
        #region Checkbox columns and ContextMenuStrip

        /// <summary>
        /// Adds "Copy to Clipboard..." only once, since a non-null _copyAllToClipboard skips the
        /// whole block. Later calls only refresh item availability, and they pass false, so
        /// select/deselect items are laid out as if no row were checked.
        /// </summary>
        private void SetupCopyToClipboard()
        {
            if (!ShowCopyToClipboardInContext)
                return;
            if (GridControl == null)
                return;
            if (_copyAllToClipboard == null)
            {
                // The cast gives null both when the grid has no menu and when its menu is some
                // other ContextMenuStrip type; either way a fresh StaContextMenuStrip replaces it.
                StaContextMenuStrip menu = GridControl.ContextMenuStrip as StaContextMenuStrip;
                if (menu == null)
                {
                    menu = CreateContextMenuStrip();
                    // Dispose previous ContextMenu before replacing
                    GridControl.ContextMenuStrip?.Dispose();
                    GridControl.ContextMenuStrip = menu;
                }
                _copyAllToClipboard = new StaToolStripItem {Text = "Copy to Clipboard..."};
                _copyAllToClipboard.Click += copyAllToClipboard_Click;
                // Index 0 puts the item above anything already in the menu. SetupRefreshData also
                // inserts at 0, so whichever of the two runs later ends up first.
                menu.Items.Insert(0, _copyAllToClipboard);
                _copyAllToClipboard.Available = true;
            }
            RefreshContextMenu(false);
        }

        /// <summary>
        /// Skips the copy when the grid control's own menu already has items. Otherwise it rebuilds
        /// the nearest ancestor's StaContextMenuStrip item by item: StaToolStripItems are cloned,
        /// separators are recreated, and every other item type is dropped.
        /// </summary>
        private void ConstructGridContextMenu()
        {
            // On a null menu the lifted comparison null > 0 is false, so a grid with no menu goes
            // on to the copy.
            if (GridControl.ContextMenuStrip?.Items.Count > 0)
                return;

            //We want to copy the outer guys context menu, as the ctx menu on the grid control will get reset on tab switch.
            var gridCtxMenuStrip = GetContextMenuStrip(GridControl);

            // GetContextMenuStrip stops at the first control that has any menu. If that menu is
            // not a StaContextMenuStrip, nothing is copied.
            if (gridCtxMenuStrip == null)
                return;

            var newGridCtxMenu = CreateContextMenuStrip();

            for (int i = 0; i < gridCtxMenuStrip.Items.Count; i++)
            {
                if (gridCtxMenuStrip.Items[i] is StaToolStripItem)
                    newGridCtxMenu.Items.Add(((StaToolStripItem) gridCtxMenuStrip.Items[i]).Clone());
                else if(gridCtxMenuStrip.Items[i] is ToolStripSeparator)
                    newGridCtxMenu.Items.Add(new ToolStripSeparator());                
            }

            // The condition reduces to "no header select-all check box". In that case
            // RefreshContextMenu only updates the Refresh List item before returning, so that is
            // all this Opening handler does.
            if (!HasCheckableColumn || (HasCheckableColumn && !HasCheckableHeaderSelectAllNone))
            {
                newGridCtxMenu.Opening += contextMenu_Opening;
            }

            GridControl.ContextMenuStrip = newGridCtxMenu;
        }

        /// <summary>
        /// Prefers a components container so the strip is constructed with one. Without a container
        /// it builds a standalone strip.
        /// </summary>
        private StaContextMenuStrip CreateContextMenuStrip()
        {
            var container = GetContextMenuContainer();

            if (container == null)
            {
                return new StaContextMenuStrip();
            }

            return new StaContextMenuStrip(container);
        }

        /// <summary>
        /// Looks first at the grid control's own Container. Failing that, it reads the host form's
        /// non-public instance field named "components". It returns null when there is no form, no
        /// such field, or the value is not an IContainer.
        /// </summary>
        private System.ComponentModel.IContainer GetContextMenuContainer()
        {
            var container = GridControl?.Container;

            if (container != null)
            {
                return container;
            }

            var hostForm = GridControl?.FindForm();

            if (hostForm == null)
            {
                return null;
            }

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var field = hostForm.GetType().GetField("components", flags);

            return field?.GetValue(hostForm) as System.ComponentModel.IContainer;
        }

        /// <summary>
        /// Adds "Refresh List" only for read-only, refreshable grids whose control already has a
        /// context menu. It must therefore run after a menu has been assigned.
        /// </summary>
        private void SetupRefreshData()
        {
            if(IsGridEditable())
                return;

            if (!HasRefreshableGrid)
                return;

            if (GridControl == null || GridControl.ContextMenuStrip == null)
                return;

            if (!RefreshListMenuItemExist())
            {
                // Name is set so that RefreshListMenuItemExist can recognise the item on later
                // calls and not insert it twice.
                _refreshGrid = new StaToolStripItem {Text = "Refresh List", Name = "Refresh List"};
                _refreshGrid.Click += refreshGridData_Click;
                GridControl.ContextMenuStrip.Items.Insert(0, _refreshGrid);
                _refreshGrid.Available = true;
            }
        }

        /// <summary>
        /// Matches by Name and looks only at items that are ToolStripMenuItem instances.
        /// </summary>
        private bool RefreshListMenuItemExist()
        {
            return GridControl.ContextMenuStrip.Items.OfType<ToolStripMenuItem>()
                .Any(item => item.Name == "Refresh List");
        }

        private void copyAllToClipboard_Click(object sender, EventArgs e)
        {
            CopyAllToClipboard();
        }

        /// <summary>
        /// Copies every row, not only the selected ones. It remembers the selection and
        /// MultiSelect, ungroups, selects all, copies, then rebuilds grouping and restores the
        /// selection. MultiSelect is forced on because SelectAll needs it to select more than one
        /// row.
        /// </summary>
        public void CopyAllToClipboard()
        {
            Clipboard.Clear();
            var selectedRows = GetSelectedRows();
            var hasMultiselect = OptionsSelection.MultiSelect;
            OptionsSelection.MultiSelect = true;

            // Each grouped column's sort order is copied into groupingRestoreList before
            // ClearGrouping, so the grouping can be rebuilt afterwards.
            var groupedColumns = GroupedColumns;
            var expandedGroupRows = new List<int>();

            var groupedColumnCount = groupedColumns.Count;
            var groupingRestoreList = new List<GroupingRestoreInfo>(groupedColumnCount);
            if (groupedColumnCount > 0)
            {
                // While grouped, selecting all includes group rows, so the expanded group handles
                // can be collected from the selection.
                SelectAll();

                var allRows = GetSelectedRows();

                expandedGroupRows.AddRange(allRows.Where(rowHandle => IsGroupRow(rowHandle) && GetRowExpanded(rowHandle)));

                groupedColumns.ForEach(column =>
                {
                    groupingRestoreList.Add(new GroupingRestoreInfo { Column = column, SortOrder = column.SortOrder });
                });

                // Remove grouping to allow copy to work.
                ClearGrouping();
            }

            // Select everything
            SelectAll();

            // Copy selected rows
            ExtGridColumn[] removedColumns = new[] { _drilldownColumn, _validationBlinkyColumn };
            // The drill-down and validation-blinky helper columns are handed to CopyGrid as
            // removedColumns.
            ClipboardManager.CopyGrid(removedColumns);
            // Deselect everything
            foreach (var rowHandle in GetSelectedRows())
            {
                UnselectRow(rowHandle);
            }

            if (groupedColumnCount > 0)
            {
                var infos = new List<GridColumnSortInfo>(groupedColumnCount);
                infos.AddRange(groupingRestoreList.Select(info => new GridColumnSortInfo(info.Column, info.SortOrder)));
                // The second argument is the group count, so the first groupedColumnCount sort
                // entries become the group columns again, in their original order and direction.
                SortInfo.ClearAndAddRange(infos.ToArray(), groupedColumnCount);
            }

            OptionsSelection.MultiSelect = hasMultiselect;
            foreach (var rowHandle in selectedRows)
            {
                // With grouping and at least one expanded group, the first previously selected
                // handle re-expands those groups, takes the focus and ends the loop, so no row is
                // reselected. With an empty earlier selection the loop never runs, and the groups
                // stay collapsed.
                if (groupedColumnCount > 0 && expandedGroupRows.Any())
                {
                    expandedGroupRows.ForEach(ExpandGroupRow);
                    FocusedRowHandle = rowHandle;
                    return;
                }
                SelectRow(rowHandle);
            }
        }
        
        /// <summary>
        /// Wraps html in the CF_HTML clipboard format. This is a description block whose
        /// StartHTML/EndHTML/StartFragment/EndFragment values are UTF-8 byte offsets into the whole
        /// payload, followed by the HTML document with the fragment between the
        /// StartFragment/EndFragment markers.
        /// </summary>
        public static void CopyHtmlToClipBoard(string html)
        {
            var encoding = Encoding.UTF8;

            string htmlHeader = @"<html>
<head>
<meta http-equiv=""Content-Type"" content=""text/html; charset=" + encoding.WebName + @""">
<title>HTML clipboard</title>
</head>
<body>
<!--StartFragment-->";

            string htmlFooter =
@"<!--EndFragment-->
</body>
</html>
";

            string dataString =
@"Version:0.9
StartHTML:{0:000000}
EndHTML:{1:000000}
StartFragment:{2:000000}
EndFragment:{3:000000}
";

            // Formatting with zeros gives the block's final length, because every field is padded
            // to six digits whatever its value. This holds while the payload stays under 1,000,000
            // bytes.
            int dataStringByteCount = encoding.GetByteCount(string.Format(dataString, 0, 0, 0, 0));
            int headerByteCount = encoding.GetByteCount(htmlHeader);
            int htmlByteCount = encoding.GetByteCount(html);
            int footerByteCount = encoding.GetByteCount(htmlFooter);

            // With block D=100, header H=150, html N=20 and footer F=40 bytes: StartHTML=100,
            // EndHTML=310, StartFragment=250 and EndFragment=270.
            string formattedClipboardData =
                string.Format(dataString, dataStringByteCount, dataStringByteCount + headerByteCount + htmlByteCount + footerByteCount,
                                            dataStringByteCount + headerByteCount, dataStringByteCount + headerByteCount + htmlByteCount);
            formattedClipboardData += htmlHeader + html + htmlFooter;

            DataObject dataObject = new DataObject();
            // The string goes in as UTF-8 bytes in a stream, so the byte offsets above match what
            // a reader sees.
            dataObject.SetData(DataFormats.Html, new System.IO.MemoryStream(encoding.GetBytes(formattedClipboardData)));

            // Passing true asks Windows to keep the data on the clipboard after the application
            // exits.
            Clipboard.SetDataObject(dataObject, true);
        }

        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RefreshContextMenu(_allChecked);
        }

        private void deSelectAll_Click(object sender, EventArgs e)
        {
            CheckAll(false);
        }

        /// <summary>
        /// Toggles: when everything is already checked, this item unchecks all rows instead.
        /// </summary>
        private void selectAll_Click(object sender, EventArgs e)
        {
            CheckAll(!_allChecked);
        }

        /// <summary>
        /// Walks from the grid control up through its parents, the grid itself included, and
        /// returns the first IViewContainer found. It returns null if none is found.
        /// </summary>
        private IViewContainer GetViewContainerForForm()
        {
            IViewContainer viewContainer = null;
            Control gridControl = GridControl;
            if (gridControl == null)
                return null;

            do
            {
                IViewContainer container = gridControl as IViewContainer;
                if (container != null)
                    viewContainer = container;

                gridControl = gridControl.Parent;
            } while (gridControl != null && viewContainer == null);

            return viewContainer;
        }

        /// <summary>
        /// Asks the enclosing view container to refresh lists of the grid's row type. The type
        /// comes from the view's DataSource, or from the grid control's DataSource when the view
        /// has none.
        /// </summary>
        private void refreshGridData_Click(object sender, EventArgs e)
        {
            var viewContainer = GetViewContainerForForm();
            if (viewContainer != null)
            {
                var list = DataSource as IList;
                if (DataSource == null && GridControl != null && GridControl.DataSource != null)
                {
                    list = GridControl.DataSource as IList;
                }

                if (list != null)
                {
                    // Cast is lazy, so no item is converted here. targetType starts as the first
                    // generic argument of the runtime type Cast returns, or null if it has none.
                    var uiCheckables = list.Cast<IUICheckable>();
                    var targetType = uiCheckables.GetType().GetGenericArguments().FirstOrDefault();

                    try
                    {
                        // Count() casts every item, so a single item that is not an IUICheckable
                        // throws InvalidCastException. The catch then leaves targetType at its
                        // earlier value. Otherwise the first item's concrete type becomes the
                        // target.
                        if (list.Count > 0 && list[0] is IUICheckable &&
                            uiCheckables.Count() > 0)
                        {
                            targetType = uiCheckables.First().GetType();
                        }
                    }
                    catch (InvalidCastException) { }

                    if (targetType != null)
                        viewContainer.InvokeUIRefresh(new UINotificationArgs(
                            targetType, UIViewType.List, UIActionTaken.Refresh, new object[0]));
                }

            }
        }

        #endregion

        #region SelectAllEdit Toolstrip

        /// <summary>
        /// Returns the menu of the nearest control, starting with the control itself, that has any
        /// ContextMenuStrip. A menu of another type yields null rather than continuing upward.
        /// </summary>
        private static StaContextMenuStrip GetContextMenuStrip(Control control)
        {
            if (control == null)
                return null;

            if (control.ContextMenuStrip != null)
                return control.ContextMenuStrip as StaContextMenuStrip;

            if (control.Parent == null)
                return null;

            return GetContextMenuStrip(control.Parent);
        }

        /// <summary>
        /// Returns the topmost ancestor, which is the control itself if it has no parent.
        /// </summary>
        private static Control RecurseGetCsmdiParent(Control control)
        {
            if (control == null)
                return null;
            if (control.Parent == null)
                return control;
            return RecurseGetCsmdiParent(control.Parent);
        }

        /// <summary>
        /// Finds the nearest ExtXtraTabPage at or above control and returns its tab control. It
        /// returns null when there is no such page or its TabControl is not an ExtXtraTabControl.
        /// </summary>
        private static ExtXtraTabControl RecurseGetTabControl(Control control)
        {
            if (control == null)
                return null;
            if (control is ExtXtraTabPage)
                return ((ExtXtraTabPage) control).TabControl as ExtXtraTabControl;
            return RecurseGetTabControl(control.Parent);
        }

        private void BindUpTabPageChanging()
        {
            ExtXtraTabControl parentTabControl = RecurseGetTabControl(GridControl);
            if (parentTabControl != null)
            {
                parentTabControl.SelectedPageChanged += control_SelectedPageChanged;
                _hasSubscribedToSelectedChangedEvent = true;
            }
        }

        /// <summary>
        /// On a page switch it shows the Edit-menu Select All only when the grid sits somewhere
        /// inside the newly selected page, and it restores the grid layout. A null page hides the
        /// item.
        /// </summary>
        private void control_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            UpdateSelectAllEditMenu();

            var isEditToolStripSelectAllVisible = false;
            var selectedPage = e.Page;
            if (selectedPage != null)
            {
                isEditToolStripSelectAllVisible = FindGridControlInTabControl(selectedPage);
                RestoreGridViewLayout();
            }

            SetEditToolStripSelectAllVisibility(isEditToolStripSelectAllVisible);
        }

        /// <summary>
        /// Acts only for grids with a header select-all check box, and only on an item already
        /// present in the Edit menu's drop-down. Available and Enabled move together; a disabled
        /// item makes CheckAll return early and SetToolStripSelectAllText do nothing.
        /// </summary>
        private void SetEditToolStripSelectAllVisibility(bool visible)
        {
            if (!HasCheckableColumn || (HasCheckableColumn && !HasCheckableHeaderSelectAllNone))
                return;
            if (GridControl == null)
                return;

            var editmenu = GetEditMenu(GridControl);

            if (editmenu == null)
                return;

            if (_editToolStripSelectAll != null && editmenu.DropDownItems.Contains(_editToolStripSelectAll))
            {
                _editToolStripSelectAll.Available = visible;
                _editToolStripSelectAll.Enabled = visible;
            }
        }

        private void form_Activated(object sender, EventArgs e)
        {
            if (GridControl == null) 
                return;
            SetEditToolStripSelectAllVisibility(GridControl.Visible);
        }

        private void form_Deactivate(object sender, EventArgs e)
        {
            SetEditToolStripSelectAllVisibility(false);
        }

        /// <summary>
        /// A depth-first search of the page's descendants, so the grid is found however deeply it
        /// is nested.
        /// </summary>
        private bool FindGridControlInTabControl(Control tabControl)
        {
            foreach (Control kid in tabControl.Controls)
            {
                if (kid == GridControl)
                    return true;

                // This is in case the design changes and the grid is no longer directly parented to the page
                if (kid.Controls.Contains(GridControl))
                    return true;

                if (FindGridControlInTabControl(kid))
                    return true;
            }

            return false;
        }

        private static ToolStripItem GetEditMenuSelectAllItem(ToolStripMenuItem editmenu)
        {
            // The string indexer returns null when no item has the key "selectDropItem".
            ToolStripItem item = editmenu.DropDownItems["selectDropItem"];
            if (item == null)
                return null;
            return item;
        }

        /// <summary>
        /// Caches the Edit menu once it is found. Lookup goes to the topmost ancestor, which must
        /// be a Form with a MainMenuStrip holding an "editMenuStrip" ToolStripMenuItem. A null
        /// result leaves _editMenu null, so the lookup is repeated next time.
        /// </summary>
        private ToolStripMenuItem GetEditMenu(Control control)
        {
            if (_editMenu != null)
            {
                return _editMenu;
            }

            control = RecurseGetCsmdiParent(control);
            var form = control as Form;
            if (form == null)
            {
                return null;
            }

            if (form.MainMenuStrip == null)
            {
                return null;
            }

            var menu = form.MainMenuStrip.Items["editMenuStrip"] as ToolStripMenuItem;
            _editMenu = menu;
            return menu;
        }

        /// <summary>
        /// PostEditor writes the check editor's value into the row right away. The header is then
        /// repainted so its check box follows the change.
        /// </summary>
        private void edit_EditValueChanged(object sender, EventArgs e)
        {
            PostEditor();
            InvalidateColumnHeader(_checkColumn);
        }                

        /// <summary>
        /// Draws the check column header as its plain background plus a check box showing
        /// _allChecked. Clearing InnerElements drops the caption and other header parts, and
        /// Handled stops the default drawing. If drawing fails with a recoverable exception, it is
        /// logged and Handled stays false, so the default header is drawn.
        /// </summary>
        private void View_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == _checkColumn)
            {
                if (e == null || e.Info == null || e.Painter == null || _checkColumnEdit == null || _checkColumn == null)
                    return;
                try
                {
                    e.Info.InnerElements.Clear();
                    e.Painter.DrawObject(e.Info);
                    DrawCheckBox(e.Graphics, e.Bounds, _allChecked);
                    e.Handled = true;
                }
                catch (Exception ex) when (IsRecoverablePaintException(ex))
                {
                    _logger.ErrorException("Recoverable paint exception in ExtGridView.View_CustomDrawColumnHeader.", ex);
                }
            }
        }

        /// <summary>
        /// Sets Checked on every writable IUICheckable data row, handles 0 to DataRowCount-1.
        /// Read-only rows keep their value, so _allChecked can be true while some rows remain
        /// unchecked. It then refreshes the menus, raises CheckColumnCheckedChanged with a null
        /// row, updates the Edit-menu text and repaints.
        /// </summary>
        private void CheckAll(bool isChecked)
        {
            if (_editToolStripSelectAll != null && !_editToolStripSelectAll.Enabled)
                return;

            _allChecked = isChecked;

            for (int i = 0; i < DataRowCount; i++)
            {
                var r = this.GetRow(i);

                var uiCheckable = r as IUICheckable;
                if (uiCheckable != null && uiCheckable.ReadOnly == false)
                    uiCheckable.Checked = isChecked;
            }

            RefreshContextMenu(isChecked);

            if (CheckColumnCheckedChanged != null)
                CheckColumnCheckedChanged(this, new CheckedChangedArgs(null, true, isChecked));


            SetToolStripSelectAllText(isChecked);

            Invalidate();
        }

        private void SetToolStripSelectAllText(bool isChecked)
        {
            if (_editToolStripSelectAll == null || !_editToolStripSelectAll.Enabled)
                return;

            // The text names the next action: after checking all rows, the item offers "Deselect
            // All".
            _editToolStripSelectAll.Text = !isChecked ? "Select All" : "Deselect All";
        }

        /// <summary>
        /// The Refresh List item follows grid visibility for every grid. The select/deselect items
        /// are updated only with a header select-all check box. While the grid is visible exactly
        /// one of them is available, picked by isChecked; while it is hidden, neither is.
        /// </summary>
        private void RefreshContextMenu(bool isChecked)
        {
            if (_refreshGrid != null)
                _refreshGrid.Available = GridControl.Visible;

            if (!HasCheckableColumn || (HasCheckableColumn && !HasCheckableHeaderSelectAllNone))
                return;

            if (GridControl == null)
                return;

            if (_selectAll != null)
                _selectAll.Available = !isChecked && GridControl.Visible;

            if (_deSelectAll != null)
                _deSelectAll.Available = isChecked && GridControl.Visible;

            if (_separator != null)
                _separator.Available = GridControl.Visible;
        }

        /// <summary>
        /// Paints a stand-alone check box from the check column's repository item. The view info
        /// gets the value and bounds and is calculated against g before the painter draws through a
        /// GraphicsCache that is disposed afterwards.
        /// </summary>
        private void DrawCheckBox(Graphics g, Rectangle r, bool Checked)
        {
            if (g == null)
                return;
            if (_checkColumnEdit == null)
                return;
            try
            {
                //have a stab at manually drawing this
                CheckEditViewInfo info = (CheckEditViewInfo) _checkColumnEdit.CreateViewInfo();
                CheckEditPainter painter = (CheckEditPainter) _checkColumnEdit.CreatePainter();
                info.EditValue = Checked;
                info.Bounds = r;
                info.CalcViewInfo(g);
                using (GraphicsCache cache = new GraphicsCache(g))
                {
                    ControlGraphicsInfoArgs args = new ControlGraphicsInfoArgs(info, cache, r);
                    painter.Draw(args);
                }
            }
            catch (Exception ex) when (IsRecoverablePaintException(ex))
            {
                _logger.ErrorException("Recoverable paint exception in ExtGridView.DrawCheckBox.", ex);
            }
        }

        /// <summary>
        /// An empty BeginUpdate/EndUpdate pair makes the view refresh once.
        /// </summary>
        private void Invalidate()
        {
            BeginUpdate();
            EndUpdate();
        }

        /// <summary>
        /// Returns the checked rows of type T in data-row order, skipping rows of other types. The
        /// result is empty when none are checked. It throws when the grid has no checkable column.
        /// </summary>
        public IEnumerable<T> GetCheckedRows<T>()
            where T : class, IUICheckable
        {
            if (!HasCheckableColumn)
                throw new InvalidOperationException("Grid does not have a checkable column");

            var result = new List<T>();

            for (int i = 0; i < DataRowCount; i++)
            {
                var r = this.GetRow(i);

                var uiCheckable = r as T;

                if (uiCheckable != null && uiCheckable.Checked == true)
                    result.Add(uiCheckable);
            }

            return result;
        }

        #endregion

        #region DrillDown Column

        [System.ComponentModel.DefaultValue(false)]
        public bool HasDrilldownColumn
        {
            get { return _hasDrillDownColumn; }
            set
            {
                // Only a real change sets up or tears down the column, so assigning the same value
                // twice adds no second column.
                if (value != _hasDrillDownColumn)
                {
                    _hasDrillDownColumn = value;
                    RefreshDrilldownSettings(value);
                }
            }
        }

        /// <summary>
        /// SetupDrilldown reads this when it creates the drill-down column, freezing it on the left
        /// only when it sits at index 0.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool FreezingFirstColumn { get; set; }

        /// <summary>
        /// Position of the drilldown column
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int DrilldownColumnIndex
        {
            get { return _drilldownColumnIndex; }
            // Every assignment reorders the columns at once, even when the value is unchanged. The
            // drill-down column's Fixed style is not recomputed here.
            set
            {
                _drilldownColumnIndex = value;
                UpdateColumnOrder();
            }
        }

        private void RefreshDrilldownSettings(bool hasDrilldownColumn)
        {
            // In the designer nothing is added, so no runtime helper column or handlers are
            // created.
            if (DesignMode)
                return;

            if (hasDrilldownColumn)
                SetupDrilldown();
            else
                TeardownDrilldown();
        }

        /// <summary>
        /// Builds the drill-down column inside a DisableLayoutPersistence scope, so adding this
        /// helper column does not save the layout. It is an unbound, 22-pixel picture column that
        /// cannot be edited, moved, sized, grouped, merged, hidden, sorted or filtered. Its click
        /// and key-up events drive drill-down.
        /// </summary>
        private void SetupDrilldown()
        {
            using (var disableLayoutPersistence = new DisableLayoutPersistence(this))
            {
                _drilldownColumn = new ExtGridColumn();
                Columns.Add(_drilldownColumn);
                _drilldownColumn.Name = DrillDownColumnName;
                _drilldownColumn.FieldName = DrillDownColumnName;
                _drilldownColumn.Caption = DrillDownColumnName;
                _drilldownColumn.UnboundType = UnboundColumnType.Object;
                var repo = new RepositoryItemPictureEdit
                {
                    NullText = " "
                };
                repo.Click += PictureEditorClick;
                repo.KeyUp += PictureEditorKeyUp;
                _drilldownColumn.ColumnEdit = repo;
                _drilldownColumn.OptionsColumn.AllowEdit = false;
                _drilldownColumn.OptionsColumn.AllowMove = false;
                _drilldownColumn.OptionsColumn.AllowSize = false;
                _drilldownColumn.OptionsColumn.FixedWidth = true;
                _drilldownColumn.OptionsColumn.ShowCaption = false;
                _drilldownColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
                _drilldownColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
                _drilldownColumn.OptionsColumn.AllowShowHide = false;
                _drilldownColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
                _drilldownColumn.OptionsColumn.FixedWidth = true;
                _drilldownColumn.Width = 22;
                // Index 0 with FreezingFirstColumn gives FixedStyle.Left. Index 0 without it, or
                // any other index, gives None.
                _drilldownColumn.Fixed = (DrilldownColumnIndex == 0
                    ? (FreezingFirstColumn ? FixedStyle.Left : FixedStyle.None)
                    : FixedStyle.None);
                _drilldownColumn.OptionsFilter.AllowAutoFilter = false;
                _drilldownColumn.OptionsFilter.AllowFilter = false;

                if (IsInitialized)
                    UpdateColumnOrder();

                // The flag keeps ExtGridView_KeyUp from being subscribed twice if the column is
                // set up again.
                if (!_hasBoundKeyUpEvent)
                {
                    KeyUp += ExtGridView_KeyUp;
                    _hasBoundKeyUpEvent = true;
                }
                DoubleClick += ExtGridView_DoubleClick;

                UpdateContextMenu();
            }
        }

        /// <summary>
        /// Drill-down gets the key first. Only the Enter case marks it handled, so a Space that
        /// drills down still reaches HandleSpaceBarPressed.
        /// </summary>
        private void ExtGridView_KeyUp(object sender, KeyEventArgs e)
        {
            HandleInvokeDrillDown(e);

            if (e.Handled)
                return;

            HandleSpaceBarPressed(e);
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool InvokeDrillDownOnEnterKeyUp
        {
            get { return _invokeDrillDownOnEnterKeyUp; }
            set { _invokeDrillDownOnEnterKeyUp = value; }
        }

        private void HandleInvokeDrillDown(KeyEventArgs e)
        {
            // Enter drills down only when InvokeDrillDownOnEnterKeyUp is on and the focused row is
            // not a group row.
            if (HasDrilldownColumn && e.KeyCode == Keys.Return && InvokeDrillDownOnEnterKeyUp && !IsGroupRow(FocusedRowHandle))
            {
                InvokeDrillDownClicked(FocusedRowHandle);
                e.Handled = true;
            }
            else if (HasDrilldownColumn && e.KeyCode == Keys.Space && !(e.KeyCode == Keys.Space && (IsGroupRow(FocusedRowHandle) || !string.Equals(FocusedColumn.FieldName, DrillDownColumnName, StringComparison.InvariantCulture))))
            {
                // Reached only for Space on a data row while the drill-down column is focused; the
                // nested condition reduces to that.
                InvokeDrillDownClicked(FocusedRowHandle);
            }
        }

        public event SpaceKeyPressedHandler SpaceKeyPressed;

        /// <summary>
        /// SpaceKeyPressed subscribers get the key first, and setting Handled stops the delete.
        /// Otherwise Space triggers the delete column only while that column is focused.
        /// </summary>
        private void HandleSpaceBarPressed(KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space)
                return;

            if (SpaceKeyPressed != null)
            {
                var args = new SpaceKeyPressedArgs();
                SpaceKeyPressed(args);

                e.Handled = args.Handled;

                if (e.Handled)
                    return;
            }

            if (HasDeleteColumn && !(e.KeyCode == Keys.Space && !string.Equals(FocusedColumn.FieldName, DeleteColumnName, StringComparison.InvariantCulture)))
            {
                InvokeDeleteColumnClicked(FocusedRowHandle);
            }
        }

        /// <summary>
        /// Returns the live list, so callers add columns to it; double-clicks on those columns are
        /// ignored.
        /// </summary>
        public List<DevExpress.XtraGrid.Columns.GridColumn> ColumnsToIgnore
        {
            get { return _columnsToIgnore; }
        }

        /// <summary>
        /// Drills down on a double-click inside a row of a read-only grid that has a drill-down
        /// column. The mouse position is converted into grid coordinates for the hit test. Hits on
        /// ignored columns, the drill-down column or the delete column are skipped, and the focused
        /// row is the one used.
        /// </summary>
        private void ExtGridView_DoubleClick(object sender, EventArgs e)
        {
            Point p = GridControl.PointToClient(Control.MousePosition);
            GridHitInfo hit = CalcHitInfo(p);
            if (ColumnsToIgnore.Contains(hit.Column))
            {
                return;
            }
            if (!HasDrilldownColumn)
            {
                return;
            }
            if (IsGridEditable())
            {
                return;
            }
            if (!hit.InRow)
            {
                return;
            }
            if (hit.Column != _drilldownColumn && hit.Column != _deleteColumn)
            {
                InvokeDrillDownClicked(FocusedRowHandle);
            }
        }

        private void PictureEditorClick(object sender, EventArgs e)
        {
            InvokeDrillDownClicked(FocusedRowHandle);
        }

        private void PictureEditorKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space)
                return;
            InvokeDrillDownClicked(FocusedRowHandle);
        }

        /// <summary>
        /// Unhooks the picture editor's handlers before disposing the column and drops the key-up
        /// and double-click handlers; the flag lets a later setup subscribe key-up again.
        /// </summary>
        private void TeardownDrilldown()
        {
            if (_drilldownColumn != null)
            {
                var picturedit = _drilldownColumn.ColumnEdit as RepositoryItemPictureEdit;

                if (picturedit != null)
                {
                    picturedit.Click -= PictureEditorClick;
                    picturedit.KeyUp -= PictureEditorKeyUp;
                }

                _drilldownColumn.Dispose();
            }

            KeyUp -= ExtGridView_KeyUp;
            _hasBoundKeyUpEvent = false;
            DoubleClick -= ExtGridView_DoubleClick;
        }

        private void InvokeDrillDownClicked(int rowHandle)
        {
            object row = this.GetRow(rowHandle);
            InvokeDrillDownClicked(row);
        }

        /// <summary>
        /// With no DrillDownClicked subscribers, DrillDownState is never asked. Any state other
        /// than Hidden raises the click.
        /// </summary>
        private void InvokeDrillDownClicked(object row)
        {
            if (DrillDownClicked == null)
                return;
            if (InvokeDrillDownState(row) == External.DrillDownState.Hidden)
                return;
            DrillDownClicked(this, new DrilldownClickedArgs(row));
        }

        /// <summary>
        /// Every handler shares one args object, so the last handler to assign DrillDownState
        /// decides. With no handlers the state stays Enabled.
        /// </summary>
        private DrillDownState InvokeDrillDownState(object row)
        {
            var drilldownStateArgs = new DrilldownStateArgs(row);
            if (DrillDownState != null)
            {
                DrillDownState(this, drilldownStateArgs);
            }
            return drilldownStateArgs.DrillDownState;
        }

        public event DrilldownClickedEventHandler DrillDownClicked;
        public event DrilldownStateEventHandler DrillDownState;

        #endregion
    }
}
