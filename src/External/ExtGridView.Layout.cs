/*
 * Shows a centered message in the empty grid area while data loads or when no rows exist. It also
 * stores the user's column layout as XML files named from the screen type and grid name, and keeps
 * an in-memory stream cache keyed by file path so later restores skip the disk. LoadCachedState
 * first saves a "reset" baseline, but only when no user layout file exists yet, and then restores
 * the saved layout. If the current folder has no saved layout, it can copy one from the previous
 * version's folder. Layout and column events go through ColumnLayoutChanged to SaveGridViewLayout,
 * and that save is skipped while a reset is running. The column header menu is trimmed according
 * to the Prevent/Hide flags and gets "reset layout" and "searchable" items, and grid extras are
 * serialized to XML.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using JetBrains.Annotations;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtGridView : GridView
    {
        #region Show Message While Loading / initial data load

        /// <summary>
        /// The text is painted only when the view has zero rows. The loading message always wins.
        /// Otherwise the "no records" text appears only for a non-editable grid, or when
        /// _showNoDataMessageWhenEditable is set. An empty custom message falls back to the
        /// built-in sentence, and if the result is still empty nothing is drawn.
        /// </summary>
        private void ExtGridView_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if (view == null) return;
            if (view.RowCount != 0) return;

            var message = string.Empty;

            if (_isLoadingData)
                message = _dataLoadingMessage;
            else
            {
                if (!IsGridEditable() || _showNoDataMessageWhenEditable)
                {
                    message = string.IsNullOrEmpty(_emptyOrNullResultsMessage)
                        ? "No records exist or match your criteria"
                        : _emptyOrNullResultsMessage;
                }
            }

            if (string.IsNullOrEmpty(message)) return;

            // Both the StringFormat and the temporary font are disposed after drawing. The font is
            // the appearance font enlarged by two points, so 8.25 becomes 10.25.
            using (var format = new StringFormat())
            using (var largerFont = new Font(e.Appearance.Font.FontFamily, e.Appearance.Font.Size + 2))
            {
                // Centering on both axes places the text in the middle of the whole view bounds
                // rather than the top-left corner.
                format.Alignment = format.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(message, largerFont, SystemBrushes.ControlDark, new RectangleF(e.Bounds.X, e.Bounds.Y,
                    e.Bounds.Width, e.Bounds.Height), format);
            }
        }

        public void StartLoadingData()
        {
            StartLoadingData("Loading...");
        }

        /// <summary>
        /// The text is replaced on every call. RefreshData runs only on the change from not loading
        /// to loading, so calling again while loading just changes the message shown on the next
        /// paint.
        /// </summary>
        public void StartLoadingData(string loadingText)
        {
            _dataLoadingMessage = loadingText;

            if (!_isLoadingData)
            {
                _isLoadingData = true;

                RefreshData();
            }
        }

        /// <summary>
        /// This clears the loading flag. Column indexes are recached only when the control is an
        /// ExtGridControl with full, not partial, enhanced accessibility.
        /// </summary>
        public void LoadingDataComplete()
        {
            _isLoadingData = false;

            var gridControl = GridControl as ExtGridControl;

            if (gridControl == null || !gridControl.EnhancedAccessibility || gridControl.OnlySupportPartialEnhancedAccessibility) return;

            CacheColumnIndexes();
        }

        #endregion

        #region Store Layout / Advanced Sorting Tweaks

        [DefaultValue("")]
        [CanBeNull]
        public string AllowStoreIsolateGridLayoutName
        {
            get { return _extGridViewBehaviorClass.AllowStoreIsolateGridLayoutName; }
            set { _extGridViewBehaviorClass.AllowStoreIsolateGridLayoutName = value; }
        }

        [DefaultValue(false)]
        public bool DisableLayoutPersistence
        {
            // The result is true if the instance flag is set, or, outside design mode, if the app
            // setting read in the static constructor parsed as true. The setter changes only the
            // instance flag, so it cannot turn persistence back on when the app setting disables
            // it.
            get { return _disableLayoutPersistence || (!IsDesignMode && _systemDisableLayoutPersistence); }
            set { _disableLayoutPersistence = value; }
        }

        public void LoadCachedState()
        {
            // The reset file is written before any saved layout is applied, so it captures the
            // layout built in code or the designer. It is skipped once a user layout file exists,
            // and PerformLayoutFileSave also never overwrites an existing reset file.
            if(!IsRunningCustomLayout)
                SaveGridViewLayoutResetFile();
            RestoreGridViewLayout();
        }

        private string GetLayoutFileName()
        {
            // When there is no UI context this returns an empty string, and every caller treats an
            // empty or whitespace path as "no file".
            var uiContext = GetCurrentContext();

            if (uiContext == null) return string.Empty;

            return BuildFileName(uiContext.GetSavedLayoutPath(), "Grid");
        }

        private string GetResetLayoutFileName()
        {
            var uiContext = GetCurrentContext();

            if (uiContext == null) return string.Empty;

            return BuildFileName(uiContext.GetResetLayoutFilePath(), "Grid");
        }

        /// <summary>
        /// With savePath P, type "Grid", screen type S and store name N, the result is P combined
        /// with "Grid.S.N.xml". With isForDoNotCopy the extension becomes "donotcopy", giving the
        /// marker file used by the previous-version copy.
        /// </summary>
        private string BuildFileName(string savePath, string type, bool isForDoNotCopy = false)
        {
            if (string.IsNullOrWhiteSpace(savePath)) return string.Empty;

            var screenType = GetCurrentScreenViewType().ToString();
            var layoutPath = string.Format("{0}.{1}.{2}.{3}", type, screenType, _extGridViewBehaviorClass.GetStoreGridLayoutName(Name), isForDoNotCopy ? "donotcopy" : "xml");
            return Path.Combine(savePath, layoutPath);
        }

        private void SaveGridViewLayoutResetFile()
        {
            if (DisableLayoutPersistence) return;

            var layoutFile = GetResetLayoutFileName();
            // Passing false means the first baseline written stays as it is, and later calls leave
            // it untouched.
            PerformLayoutFileSave(layoutFile, false);
        }

        private void SaveGridViewLayout()
        {
            if (DisableLayoutPersistence) return;

            var layoutFile = GetLayoutFileName();
            PerformLayoutFileSave(layoutFile, true);
        }

        /// <summary>
        /// The layout is written to disk, then serialized a second time into a MemoryStream that
        /// the cache keeps under the same path. Later restores read that copy instead of the file.
        /// Any exception is swallowed, and the file stream is closed in finally. The do-not-copy
        /// marker is deleted only after a save succeeds.
        /// </summary>
        private void PerformLayoutFileSave(string layoutFile, bool overrideIfExists)
        {
            if (string.IsNullOrWhiteSpace(layoutFile)) return;
            if (!overrideIfExists && File.Exists(layoutFile)) return;

            FileStream stream = null;
            try
            {
                var optionsLayout = GetLayoutOptions();

                stream = new FileStream(layoutFile, FileMode.Create, FileAccess.Write);
                SaveLayoutToStream(stream, optionsLayout);

                // This stream is not disposed here. The cache now owns it and closes it when it is
                // replaced or removed.
                var clonedNonDisposableStream = new MemoryStream();
                SaveLayoutToStream(clonedNonDisposableStream, optionsLayout);
                CacheGridLayoutStream(layoutFile, clonedNonDisposableStream);
                DeleteDoNotCopyFile();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Any earlier stream under the same key is closed before the new one is stored, so each
        /// path keeps at most one open cached stream.
        /// </summary>
        private void CacheGridLayoutStream(string key, Stream stream)
        {
            if (!CachedGridLayouts.ContainsKey(key))
                CachedGridLayouts[key] = null;

            var oldStream = CachedGridLayouts[key];
            if (oldStream != null)
                oldStream.Close();

            CachedGridLayouts[key] = stream;
        }

        /// <summary>
        /// Returns null for an unknown key, which makes RestoreGridViewLayout fall back to the file
        /// on disk.
        /// </summary>
        private Stream GetCachedGridLayoutStream(string key)
        {
            if (!CachedGridLayouts.ContainsKey(key))
                return null;

            return CachedGridLayouts[key];
        }

        private void RemoveCachedGridLayoutStream(string key)
        {
            if (!CachedGridLayouts.ContainsKey(key))
                return;

            CachedGridLayouts[key].Close();
            CachedGridLayouts[key] = null;
            CachedGridLayouts.Remove(key);
        }

        /// <summary>
        /// This restores the baseline and runs the custom callback. It then writes the marker so no
        /// previous-version layout is copied in later, and drops the cached user stream so the next
        /// restore reads from disk.
        /// </summary>
        private void RestoreGridViewLayoutResetFile()
        {
            var layoutFile = GetResetLayoutFileName();
            PerformRestoreGridViewLayout(layoutFile);
            InvokeCustomCacheStateLoad();

            //we set this to run once per version
            WriteDoNotCopyFile();

            RemoveCachedGridLayoutStream(GetLayoutFileName());
        }

        /// <summary>
        /// The marker is an empty file; only its existence is checked, by
        /// TryCopyLayoutFromMostPreviousVersion.
        /// </summary>
        private void WriteDoNotCopyFile()
        {
            var path = BuildFileName(CurrentVersionSavedLayoutPath, "Grid", true);
            File.WriteAllText(path, (string)null);
        }

        private void DeleteDoNotCopyFile()
        {
            var path = BuildFileName(CurrentVersionSavedLayoutPath, "Grid", true);
            try
            {
                File.Delete(path);
            }
            catch
            {
                //doesn't matter if it fails
            }
        }

        /// <summary>
        /// The memory cache is tried first. On a cache hit, ResetLayoutIfRequired(true) saves and
        /// recaches if columns came back hidden. On a miss, the file is restored from disk, with a
        /// possible copy from the previous version first, and PerformRestoreGridViewLayout handles
        /// caching. The custom callback runs on both paths.
        /// </summary>
        private void RestoreGridViewLayout()
        {
            var layoutFile = GetLayoutFileName();
            var cachedStream = GetCachedGridLayoutStream(layoutFile);
            if (cachedStream != null)
            {
                var optionsLayout = GetLayoutOptions();
                cachedStream.Seek(0, SeekOrigin.Begin);
                RestoreLayoutFromStream(cachedStream, optionsLayout);
                ResetLayoutIfRequired(true);
            }
            else
            {
                if (!Exists(layoutFile))
                {
                    //just copy the layout file from a previous version if exists
                    TryCopyLayoutFromMostPreviousVersion(layoutFile);
                }

                PerformRestoreGridViewLayout(layoutFile);
            }

            InvokeCustomCacheStateLoad();
        }

        private void TryCopyLayoutFromMostPreviousVersion(string layoutFileName)
        {
            //if the layout path does not exist then we know this is the first load since it was cleared
            //or it doesn't exist (which is the same result).

            //then we try to get the previous layout version - only if it wasn't cleared.
            var path = BuildFileName(CurrentVersionSavedLayoutPath, "Grid", true);
            // When the marker exists, a reset has already happened for this version, so nothing is
            // copied back from the older folder.
            var layoutClearedForThisVersion = File.Exists(path);

            if (layoutClearedForThisVersion || string.IsNullOrWhiteSpace(PreviousVersionSavedLayoutPath)) return;

              // The file name is built the same way as the current one, just under the previous
              // version's folder, so the two names differ only by folder.
              var previousVersionLayoutFile = BuildFileName(PreviousVersionSavedLayoutPath, "Grid");
            if (!Exists(previousVersionLayoutFile)) return;

            // File.Copy runs without overwrite. The caller calls this only after finding the
            // target missing, and any failure leaves the grid to restore nothing.
            try
            {
                //copy the file from previous version into the new version save folder
                File.Copy(previousVersionLayoutFile, layoutFileName);
            }
            catch (Exception)
            {
                //we don't want this process to break anything else if it fails for some reason.
            }
        }

        /// <summary>
        /// The result is remembered only once a UI context has been found. While the context is
        /// null, each access returns the stored field and tries again later. A null or whitespace
        /// path from an existing context is remembered as it is.
        /// </summary>
        private String PreviousVersionSavedLayoutPath
        {
            get
            {
                //we only generate this path once to ensure consistency
                if (_checkedPreviousVersionSavedLayoutPath)
                    return _previousVersionSavedLayoutPath;

                var uiContext = GetCurrentContext();
                if (uiContext != null)
                    _previousVersionSavedLayoutPath = uiContext.GetPreviousVersionSavedLayoutPath();

                _checkedPreviousVersionSavedLayoutPath = uiContext != null;
                return _previousVersionSavedLayoutPath;
            }
        }

        private string CurrentVersionSavedLayoutPath
        {
            get
            {
                // Only a non-whitespace path is kept, so an empty answer from the context is asked
                // for again on the next access. With no context this returns null, and
                // BuildFileName then returns an empty string.
                if (!string.IsNullOrWhiteSpace(_currentVersionSavedLayoutPath))
                    return _currentVersionSavedLayoutPath;

                var uiContext = GetCurrentContext();

                if (uiContext == null) return null;

                _currentVersionSavedLayoutPath = uiContext.GetSavedLayoutPath();
                return _currentVersionSavedLayoutPath;
            }
        }

        private bool Exists(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath)) return false;
            return File.Exists(filePath);
        }

        private void PerformRestoreGridViewLayout(string layoutFileName)
        {
            // Loading stops here if persistence is disabled or the file is missing.
            if (DisableLayoutPersistence || !Exists(layoutFileName)) return;

            try
            {
                var optionsLayout = GetLayoutOptions();

                RestoreLayoutFromXml(layoutFileName, optionsLayout);

                // Reset files are loaded but never checked for hidden columns and never cached.
                if (layoutFileName.Contains(@"\Reset\")) return; //this should only be run for non-resets

                // The hidden-column check runs before the clone, so the cached stream holds the
                // corrected layout when a reset was needed.
                ResetLayoutIfRequired();

                var cloneStream = new MemoryStream();
                SaveLayoutToStream(cloneStream, optionsLayout);
                CacheGridLayoutStream(layoutFileName, cloneStream);
            }
            catch (Exception)
            {
                // Any failure while loading deletes the user layout file, even when the file being
                // loaded was the reset file, so a bad user layout is not read again.
                DeleteSavedLayout();
            }
        }

        private void ResetLayoutIfRequired(bool recache = false)
        {
            // This acts only when the flag is set and at least one column has a negative
            // VisibleIndex, meaning it is hidden. The reset baseline is then loaded over the
            // current layout.
            if(ResetLayoutIfAnyColumnIsHidden && Columns.Any(a => a.VisibleIndex < 0))
            {
                var optionsLayout = GetLayoutOptions();
                RestoreLayoutFromXml(GetResetLayoutFileName(), optionsLayout);

                // SaveGridViewLayout already caches a stream under the user layout key. The clone
                // made next replaces that stream, and CacheGridLayoutStream closes the first one.
                if (recache)
                {
                    SaveGridViewLayout();
                    var cloneStream = new MemoryStream();
                    SaveLayoutToStream(cloneStream, optionsLayout);
                    CacheGridLayoutStream(GetLayoutFileName(), cloneStream);
                }
            }
        }

        private void DeleteSavedLayout()
        {
            var layoutFile = GetLayoutFileName();
            if (string.IsNullOrWhiteSpace(layoutFile)) return;

            if (!File.Exists(layoutFile)) return;

            try
            {
                File.Delete(layoutFile);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The options are built once from OptionsLayout as it is on the first call, and later
        /// changes to OptionsLayout are not seen. Data settings and visual options are left out, so
        /// files hold only column layout.
        /// </summary>
        private OptionsLayoutGrid GetLayoutOptions()
        {
            if (_saveLayoutOptions != null) return _saveLayoutOptions;

            var optionsLayout = new OptionsLayoutGrid();
            optionsLayout.Assign(OptionsLayout);
            optionsLayout.StoreDataSettings = false;
            optionsLayout.StoreVisualOptions = false;
            _saveLayoutOptions = optionsLayout;
            return _saveLayoutOptions;
        }

        [DefaultValue(false)]
        public bool UseSmartConditionalFormatting { get; set; }

        [DefaultValue(false)]
        public bool PreventColumnRemoval { get; set; }

        [DefaultValue(false)]
        public bool PreventColumnChooser { get; set; }

        [DefaultValue(false)]
        public bool PreventGrouping { get; set; }

        [DefaultValue(false)]
        public bool PreventBestFit { get; set; }

        [DefaultValue(false)]
        public bool HideAdvancedSorting { get; set; }

        [DefaultValue(false)]
        public bool HideColumnChooser { get; set; }

        [DefaultValue(true)]
        public bool HideAutoFilterRowMenuItem { get; set; } = true;

        [DefaultValue(true)]
        public bool HideFindPanelMenuItem { get; set; } = true;

        /// <summary>
        /// Stop deletion of groups and columns. The advanced sorting functionality for the columns can be disabled if needed, but is present so the user can sort/group by the column values.
        /// </summary>
        private void ExtGridViewPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The handler works in four steps. It trims the group-panel menu, applies the general
            // Hide/Prevent flags to every menu, returns early for anything outside the column
            // header, then trims the header menu and adds the custom items.
            var view = sender as ExtGridView;
            if (view == null)
                return;

            // disable sort of column by multiple columns by right clicking on column header and only allow ascending or descending column sorting OR Remove...
            GridHitInfo info = view.CalcHitInfo(e.Point);

            // In the group panel only the remove and group-by-summary items are affected. The
            // general flags below still apply there too.
            if (info.InGroupPanel)
            {
                //Remove menu item if restricted
                if (PreventColumnRemoval)
                {
                    RemoveMenuItem(e.Menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnRemoveColumn));
                }

                if (HideAdvancedSorting)
                {
                    RemoveMenuItem(e.Menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortGroupBySummaryMenu));
                }
            }

            MaybeRemoveOtherMenuItems(e.Menu);

            if (!info.InColumnPanel)
            {
                // Menus outside the column panel stay allowed, except on a master-detail hit,
                // where showing is cancelled.
                e.Allow = info.HitTest != GridHitTest.MasterDetail;
                return;
            }

            //Remove menu item if restricted
            if (PreventColumnRemoval)
            {
                RemoveMenuItem(e.Menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnRemoveColumn));
            }

            //Remove menu item if restricted
            if (PreventColumnChooser)
            {
                RemoveMenuItem(e.Menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnColumnCustomization));
            }

            if (HideAdvancedSorting)
            {
                // These removals strip every sort entry and the column-removal entry, so only
                // non-sorting items remain when HideAdvancedSorting is on.
                foreach (var menuItem in new[]
                {
                    "Remove This Column",                                       //GridStringId.MenuColumnRemoveColumn is being overriden somewhere by devexpress... this isn't localizable anyway.
                    GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortAscending),
                    GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortDescending),
                    GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnClearSorting),
                    GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortGroupBySummaryMenu)
                })
                    RemoveMenuItem(e.Menu, menuItem);
            }

            // Add our special menu item
            var isMenuSupported = (e.MenuType == GridMenuType.Column);

            // A user menu that arrives with no menu object gets a new column menu, so the reset
            // item can still be offered.
            if (!isMenuSupported && e.MenuType == GridMenuType.User && e.Menu == null)
            {
                e.Menu = new GridViewColumnMenu(view);
                isMenuSupported = true;
            }

            if (!isMenuSupported) return;

            var columnMenu = e.Menu as GridViewColumnMenu;

            if (columnMenu == null) return;

            // The reset item is always added, but it is enabled only when a user layout file
            // exists and persistence is on. Otherwise there is nothing to reset.
            var isValidContextItem = IsRunningCustomLayout && !DisableLayoutPersistence;
            SetupMenuItem(columnMenu, LayoutMenuCaption, LayoutMenuItemTag, isValidContextItem , ResetLayoutClick);

            // The column under the pointer is kept for the searchable toggle and cleared again
            // when the menu closes.
            _currentContextMenuColumn = info.Column as ExtGridColumn;

            if (_currentContextMenuColumn == null) return;

            if (AllowSearchableColumnCustomisation)
            {
                // The check item shows the column's current searchable state. Its separator is
                // added only when other items are already present.
                SetupMenuCheckItem(columnMenu, SearchableMenuCaption, SearchableMenuItemTag, true, OnSearchableChecked,
                    _currentContextMenuColumn.IsSearchable, columnMenu.Items.Count > 0);
            }

            //remove the StoreLayoutMenuItem separator
            if (columnMenu.Items.Count > 0)
            {
                columnMenu.Items[0].BeginGroup = false;
            }

            // The handler is attached on every showing and removes itself on close-up, so
            // subscriptions do not pile up if the same menu object is shown again.
            columnMenu.CloseUp += columnMenu_CloseUp;
        }

        private void MaybeRemoveOtherMenuItems(GridViewMenu menu)
        {
            if (HideColumnChooser)
            {
                RemoveMenuItem(menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnColumnCustomization));
            }

            if(HideAutoFilterRowMenuItem)
            {
                RemoveMenuItem(menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnAutoFilterRowShow));
            }

            if(HideFindPanelMenuItem)
            {
                RemoveMenuItem(menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnFindFilterShow));
            }

            if(PreventGrouping)
            {
                RemoveMenuItem(menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnGroup));
                // The group box toggle has no single localized caption, so both the "Show" and
                // "Hide" forms are built and tried.
                RemoveMenuItem(menu, string.Format("Show {0}", GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnGroupBox)));
                RemoveMenuItem(menu, string.Format("Hide {0}", GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnGroupBox)));
            }

            if(PreventBestFit)
            {
                RemoveMenuItem(menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnBestFit));
                RemoveMenuItem(menu, GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnBestFitAllColumns));
            }
        }

        private void RemoveMenuItem(GridViewMenu menu, string itemString)
        {
            // An empty or null menu is ignored, and so is a caption that is not present. This
            // makes it harmless to request removal of items the current menu does not have.
            if (menu == null || menu.Items.Count <= 0)
                return;

            var badItem = menu.Items[itemString];

            if (badItem == null)
                return;

            menu.Items.Remove(badItem);
        }

        private static void SetupMenuItem(GridViewColumnMenu menu, string caption, string tag, bool enabled,
            EventHandler handler)
        {
            // Items are matched by tag, so showing the same menu again updates the existing item's
            // Enabled state instead of adding a duplicate.
            var existingItem =
                menu.Items.OfType<DXMenuItem>()
                    .SingleOrDefault(a => a.Tag.ToString().Equals(tag));

            if (existingItem != null)
            {
                existingItem.Enabled = enabled;
                return;
            }

            // A new item starts a group only if other items exist, so it is set apart from them by
            // a separator.
            var withGroup = menu.Items.Count > 0;
            var newItem = new DXMenuItem
            {
                Caption = caption,
                BeginGroup = withGroup,
                Tag = tag,
                Enabled = enabled
            };

            newItem.Click += handler;
            menu.Items.Add(newItem);
        }

        private void SetupMenuCheckItem(GridViewColumnMenu menu, string caption, string tag, bool enabled,
            EventHandler handler, bool ischecked, bool includeSeparator)
        {
            try
            {
                // The flag stays true while Checked is set or the item is created, and finally
                // clears it even on the early return. This lets the change handler tell these
                // assignments apart from a user click.
                _menuItemFeedback = true;
                var existingItem =
                    menu.Items.OfType<DXMenuCheckItem>()
                        .SingleOrDefault(a => a.Tag.ToString().Equals(tag));

                if (existingItem != null)
                {
                    existingItem.Enabled = enabled;
                    existingItem.Checked = ischecked;
                    return;
                }

                var newItem = new DXMenuCheckItem
                {
                    Caption = caption,
                    BeginGroup = includeSeparator,
                    Tag = tag,
                    Enabled = enabled,
                    Checked = ischecked
                };

                newItem.CheckedChanged += handler;
                menu.Items.Add(newItem);
            }
            finally
            {
                _menuItemFeedback = false;
            }
        }

        private void columnMenu_CloseUp(object sender, EventArgs e)
        {
            // The column is cleared first, even when the sender is not a column menu.
            _currentContextMenuColumn = null;

            var menu = sender as GridViewColumnMenu;

            if (menu == null) return;

            menu.CloseUp -= columnMenu_CloseUp;
        }

        public event OnResetLayoutEventHandler OnResetLayout;

        private void ResetLayoutClick(object sender, EventArgs e)
        {
            //this stops any calls to SaveGridViewLayout() because we only want reference to reset.
            _resettingLayout = true;

            try
            {
                // The confirmation appears only when WarnOnLayoutReset is set. Any answer other
                // than Yes aborts the reset, and finally still clears the flag.
                if (WarnOnLayoutReset)
                {
                    var alertResult = MessageBoxAlert.Show(MessageBoxAlertType.Warning,
                        "If you continue, the column layout, filters and conditions will be reset." +
                        "\n\nAre you sure you want to reset the layout?", "Reset the layout?",
                        MessageBoxAlertButtons.YesNo);

                    if (alertResult != DialogResult.Yes) return;
                }

                // Subscribers can set Cancel on the CancelEventArgs to stop the reset before any
                // file is deleted.
                if (OnResetLayout != null)
                {
                    var resetEventArgs = new CancelEventArgs();
                    OnResetLayout(resetEventArgs);

                    if (resetEventArgs.Cancel) return;
                }

                // The user file is deleted before the baseline is restored. This makes
                // IsRunningCustomLayout false afterwards, and the next restore falls back to the
                // baseline.
                DeleteSavedLayout();
                RestoreGridViewLayoutResetFile();

                if (OnAfterResetLayout == null) return;

                OnAfterResetLayout();
            }
            finally
            {
                _resettingLayout = false;
            }
        }

        private void ExtGridView_Layout(object sender, EventArgs e)
        {
            // The two triggers exclude each other. With UseMoreAccurateLayoutPersistence every
            // Layout event saves; without it, column width changes save instead.
            if (!UseMoreAccurateLayoutPersistence) return;
            ColumnLayoutChanged();
        }

        private void ExtGridView_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            if (UseMoreAccurateLayoutPersistence) return;
            ColumnLayoutChanged();
        }

        public GridColumn FirstAutoFilterableColumn { get; private set; }

        public GridColumn LastAutoFilterableColumn { get; private set; }

        public GridColumn DrillDownColumn
        {
            get { return _drilldownColumn; }
        }

        [DefaultValue(null)]
        public GridColumn FirstFocusableColumn { get; set; }

        [DefaultValue(null)]
        public GridColumn LastFocusableColumn { get; set; }

        /// <summary>
        /// The scan covers visible columns and skips index -1. Because the checks use &lt;= and
        /// &gt;=, ties go to the column met later. For example, if columns at visible indexes 0, 1
        /// and 2 allow auto filter only at 1 and 2, First becomes the column at 1 and Last the
        /// column at 2. When no column qualifies, the properties keep their earlier values.
        /// </summary>
        protected virtual void CacheColumnIndexes()
        {
            var min = int.MaxValue;
            var max = int.MinValue;
            var focusMin = int.MaxValue;
            var focusMax = int.MinValue;
            foreach (GridColumn column in VisibleColumns)
            {
                if (column.VisibleIndex == -1)
                    continue;

                if (column.OptionsFilter.AllowAutoFilter)
                {
                    if (column.VisibleIndex <= min)
                    {
                        FirstAutoFilterableColumn = column;
                        min = column.VisibleIndex;
                    }

                    if (column.VisibleIndex >= max)
                    {
                        LastAutoFilterableColumn = column;
                        max = column.VisibleIndex;
                    }
                }

                if (column.OptionsColumn.AllowFocus)
                {
                    if (column.VisibleIndex <= focusMin)
                    {
                        FirstFocusableColumn = column;
                        focusMin = column.VisibleIndex;
                    }

                    if (column.VisibleIndex >= focusMax)
                    {
                        LastFocusableColumn = column;
                        focusMax = column.VisibleIndex;
                    }
                }
            }
        }

        private void ExtGridView_ColumnPositionChanged(object sender, EventArgs e)
        {
            // Without the accurate mode a position change only saves the layout.
            if (!UseMoreAccurateLayoutPersistence)
            {
                ColumnLayoutChanged();
                return;
            }

            // While initialising, no best-fit, reindexing or save happens.
            if (_initialising) return;
            var column = sender as GridColumn;

            if (column != null && column.VisibleIndex != -1)
            {
              // Only a column that is still visible is best-fitted; a column just hidden has index
              // -1 and is skipped.
              column.BestFit();
            }

            // We need to re-cache the column indexes in the case where we are waiting for data to be indexed.
            var gridControl = GridControl as ExtGridControl;

            //don't re-index if the user has said they only want partial enhanced accessibility
            if (gridControl != null && gridControl.EnhancedAccessibility && !gridControl.OnlySupportPartialEnhancedAccessibility)
            {
                CacheColumnIndexes();
            }

            // Search fields and filters are reapplied before saving, so the saved layout follows
            // the new column set.
            SetSearchableFieldsAndApplyFindAndColumnFilters();
            ColumnLayoutChanged();
        }

        private void ColumnLayoutChanged()
        {
            // Saves are skipped before initialization, during a reset and when persistence is
            // disabled, and these are the only places that stop layout events from writing the
            // user file.
            if (!IsInitialized) return;
            if (_resettingLayout) return;
            if (DisableLayoutPersistence) return;

            SaveGridViewLayout();
        }

        private bool IsRunningCustomLayout
        {
            get
            {
                // The check hits the file system on every access. It is true only when the user
                // layout file exists on disk.
                var layout = GetLayoutFileName();
                if (string.IsNullOrWhiteSpace(layout)) return false;
                return File.Exists(layout);
            }
        }

        #endregion

        #region Extras - Current Status, FilterListState

        static ExtGridView()
        {
            // The app setting is read once per process. A missing or unparsable value gives false.
            _systemDisableLayoutPersistence = GetDefaultDisableLayoutPersistence();
        }

        private static bool GetDefaultDisableLayoutPersistence()
        {
            bool value;

            // TryParse fails on a missing key, so the setting must read "true" (in any letter
            // case) to disable persistence.
            return bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["DisableLayoutPersistence"], out value) && value;
        }

        private void InvokeCustomCacheStateLoad()
        {
            if (_customCacheStateCallback == null) return;
            _customCacheStateCallback(this, new EventArgs());
        }

        public void SetCustomCacheStateCallback(Action<object, EventArgs> callback)
        {
            _customCacheStateCallback = callback;
        }

        private void CacheGridExtras(string key, GridExtras gridExtras)
        {
            // A null placeholder is stored first so the lookup below never fails on a new key.
            if (!CachedGridExtras.ContainsKey(key))
                CachedGridExtras[key] = null;

            var oldExtras = CachedGridExtras[key];
            // The replaced extras are disposed, so a cached instance must not be used after it is
            // superseded; caching the same instance again keeps it.
            if (oldExtras != null && oldExtras != gridExtras)
                oldExtras.Dispose();

            CachedGridExtras[key] = gridExtras;
        }

        private GridExtras GetCachedGridExtras(string key)
        {
            // Returns null for an unknown key; otherwise it returns the cached instance itself,
            // which CacheGridExtras may later dispose.
            return !CachedGridExtras.ContainsKey(key) ? null : CachedGridExtras[key];
        }

        public void SaveGridExtras()
        {
            SaveGridExtras(null);
        }

        /// <summary>
        /// The current extras state is built, serialized to its file and then cached under that
        /// file name. The cache is updated only if serialization succeeds, and all failures are
        /// ignored.
        /// </summary>
        public void SaveGridExtras(bool? isShowInactiveChecked)
        {
            FileStream fileStream = null;

            try
            {
                var gridExtras = GetExtrasState(isShowInactiveChecked);
                var fileName = GetGridExtrasFileName();
                var xmlSerializer = new XmlSerializer(typeof(GridExtras));
                // The stream is assigned inside the call so finally can close it even when
                // Serialize throws part way through.
                xmlSerializer.Serialize(fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write), gridExtras);

                CacheGridExtras(fileName, gridExtras);
            }
            catch (Exception)
            {
                //if we can't save, doesn't matter
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        #endregion
    }
}
