/*
 * Extends the DevExpress GridView with an optional check-mark column and its Select All and
 * Deselect All menu entries, with validation-status handling driven by focus and row changes, and
 * with fields for other features such as drill-down, delete and validation indicator columns,
 * layout persistence and filter-match highlighting. Outside design mode, the constructor sets
 * fixed view options and subscribes handlers to many grid events. RefreshCheckableSettings either
 * builds the check column through SetupCheckable or removes it through TeardownCheckable. The menu
 * items it creates are kept in fields, so that later calls to UpdateContextMenu and
 * UpdateSelectAllEditMenu can find them and re-insert only the ones missing from their menus.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Paint;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public partial class ExtGridView : GridView
	{
		private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Assigned as the Name of the check column built in SetupCheckable.
		/// </summary>
		private string _checkColumnName = "colCheck_ExtGridView";

		public const string DeleteColumnName = "colDelete_ExtGridView";

		public const string DrillDownColumnName = "colDrillDown_ExtGridView";

		public const string ValidationBlinkyColumnName = "validationBlinkyColumn_ExtGridView";

		private ToolStripMenuItem _editMenu;

		private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider _errorProvider;

		/// <summary>
		/// Static, so one one-pixel bitmap is shared by every instance of the view rather than
		/// created per grid.
		/// </summary>
		public static readonly Bitmap EmptyBitmap = new Bitmap(1, 1);

		#region Checkable - Check Box Column

		private bool _allChecked;
		private ExtGridColumn _checkColumn;
		private RepositoryItemCheckEdit _checkColumnEdit;
		private RepositoryItemCheckEdit _disabledCheckColumnEdit;
		private int _checkableColumnIndex;
		private StaToolStripItem _copyAllToClipboard;
		private StaToolStripItem _deSelectAll;
		private StaToolStripItem _editToolStripSelectAll;
		private bool _hasCheckableHeaderSelectAllNone = true;
		private bool _hasSubscribedToActivatedDeactivateEventHandler;
		private bool _hasSubscribedToSelectedChangedEvent;
		private bool _hasBoundKeyUpEvent;
		private bool _hasCheckableColumn;
		private ToolStripItem _originalToolStripItem;
		private StaToolStripItem _refreshGrid;
		private StaToolStripItem _selectAll;
		private ToolStripSeparator _separator;

		/// <summary>
		/// Setting this only stores the flag; the column itself is built or removed by
		/// RefreshCheckableSettings. UpdateContextMenu and UpdateSelectAllEditMenu read it to
		/// decide whether to add their select-all items.
		/// </summary>
		[DefaultValue(false)]
		public bool HasCheckableColumn
		{
			get { return _hasCheckableColumn; }
			set
			{
				if (value != _hasCheckableColumn)
				{
					_hasCheckableColumn = value;
				}
			}
		}

		/// <summary>
		/// When false, SetupCheckable does not hook the header drawing handler, and neither menu
		/// method adds its select-all items. TeardownCheckable reads it again when deciding whether
		/// to unhook that handler.
		/// </summary>
		[DefaultValue(true)]
		public bool HasCheckableHeaderSelectAllNone
		{
			get { return _hasCheckableHeaderSelectAllNone; }
			set
			{
				if (value != _hasCheckableHeaderSelectAllNone)
				{
					_hasCheckableHeaderSelectAllNone = value;
				}
			}
		}

		/// <summary>
		/// The constructor sets this to true only after its design-mode early return, so in design
		/// mode it keeps the auto-property default of false.
		/// </summary>
		[DefaultValue(true)]
		public bool HasRefreshableGrid { get; set; }

		/// <summary>
		/// Every assignment calls UpdateColumnOrder, even when the value is unchanged.
		/// </summary>
		[DefaultValue(0)]
		public int CheckableColumnIndex
		{
			get { return _checkableColumnIndex; }
			set
			{
				_checkableColumnIndex = value;
				UpdateColumnOrder();
			}
		}

		[DefaultValue(false)]
		public bool ShowCopyToClipboardInContext { get; set; }

		[DefaultValue(false)]
		public bool HasMultipleFocusSelection { get; set; }

		/// <summary>
		/// Does nothing in design mode; true runs the full setup and false runs the full teardown.
		/// </summary>
		public void RefreshCheckableSettings(bool hasCheckableColumn)
		{
			if (DesignMode)
			{
				return;
			}

			if (hasCheckableColumn)
			{
				SetupCheckable();
			}
			else
			{
				TeardownCheckable();
			}
		}

		private bool _skipRowFocus = true;
		private bool _selectAllTextInEditorWhenActivated = true;

		[DefaultValue(true)]
		public bool SelectAllTextInEditorWhenActivated
		{
			get { return _selectAllTextInEditorWhenActivated; }
			set
			{
				if (_selectAllTextInEditorWhenActivated != value)
				{
					_selectAllTextInEditorWhenActivated = value;
				}
			}
		}

		/// <summary>
		/// Creates two check-edit repository items: an enabled one wired to edit_EditValueChanged,
		/// and a disabled, read-only one. It then adds the check column and hooks header drawing,
		/// the editor gate and the context menu. If either Add result is not a
		/// RepositoryItemCheckEdit, setup stops at that point.
		/// </summary>
		private void SetupCheckable()
		{
			// Add creates the editor by its registered type name; the as-cast gives null if the
			// result is not a check edit.
			_checkColumnEdit = GridControl.RepositoryItems.Add("CheckEdit") as RepositoryItemCheckEdit;

			if (_checkColumnEdit == null)
			{
				return;
			}

			_checkColumnEdit.EditValueChanged += edit_EditValueChanged;

			_disabledCheckColumnEdit = GridControl.RepositoryItems.Add("CheckEdit") as RepositoryItemCheckEdit;

			if (_disabledCheckColumnEdit == null)
			{
				return;
			}

			// This second item is disabled and read-only, and this method does not assign it to
			// any column.
			_disabledCheckColumnEdit.Enabled = false;
			_disabledCheckColumnEdit.ReadOnly = true;

			// The column build, the event subscriptions and the menu update all run inside a
			// DisableLayoutPersistence scope for this view.
			using (new DisableLayoutPersistence(this))
			{
				_checkColumn = new ExtGridColumn();

				// The column is added to Columns before its properties are set.
				Columns.Add(_checkColumn);

				_checkColumn.Name = _checkColumnName;
				_checkColumn.FieldName = "CheckMarkSelection";
				_checkColumn.Caption = "Mark";
				_checkColumn.OptionsColumn.ShowCaption = false;
				// Because the column is unbound, the grid asks for its values through
				// CustomUnboundColumnData, which the constructor routes to
				// ExtGridView_CustomUnboundColumnData.
				_checkColumn.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
				_checkColumn.ColumnEdit = _checkColumnEdit;
				_checkColumn.OptionsColumn.AllowMove = false;
				_checkColumn.OptionsColumn.AllowSize = false;
				_checkColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
				_checkColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
				_checkColumn.OptionsColumn.AllowShowHide = false;
				_checkColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
				_checkColumn.OptionsColumn.FixedWidth = true;
				// The fixed width of 22 pixels, together with the AllowSize and AllowMove settings
				// above, keeps the check box column at a constant size and position.
				_checkColumn.Width = 22;

				ColumnsToIgnore.Add(_checkColumn);

				// Runs after the column exists, so the ordering includes it.
				UpdateColumnOrder();

				BindUpTabPageChanging();

				// Only subscribe to events if there is no custom select all none methodology
				if (HasCheckableHeaderSelectAllNone)
				{
					CustomDrawColumnHeader += View_CustomDrawColumnHeader;
				}

				// Lets View_ShowingEditor refuse edits on rows whose checkable item is read-only.
				ShowingEditor += View_ShowingEditor;

				UpdateContextMenu();
			}
		}

		/// <summary>
		/// Does nothing if the column was never created; it only hides the column and leaves its
		/// menu items and handlers in place.
		/// </summary>
		public void HideCheckableColumn()
		{
			if (_checkColumn == null)
			{
				return;
			}

			_checkColumn.Visible = false;
		}

		/// <summary>
		/// Acts only when the check column is focused. If the focused row implements IUICheckable,
		/// its ReadOnly value becomes e.Cancel; for example, ReadOnly true blocks the check box
		/// editor. Rows that do not implement the interface leave e.Cancel untouched, so they stay
		/// editable.
		/// </summary>
		void View_ShowingEditor(object sender, CancelEventArgs e)
		{
			if (FocusedColumn == _checkColumn)
			{
				var iCheckable = GetRow(FocusedRowHandle) as IUICheckable;

				if (iCheckable != null)
				{
					e.Cancel = iCheckable.ReadOnly;
				}
			}
		}

		/// <summary>
		/// Reverses SetupCheckable and the menu and form wiring. It disposes the column, removes
		/// and disposes both repository items, unhooks the handlers, removes the Select All,
		/// Deselect All and separator items, and detaches the tab control and form handlers.
		/// </summary>
		private void TeardownCheckable()
		{
			if (_checkColumn != null)
			{
				_checkColumn.Dispose();
			}

			if (_checkColumnEdit != null)
			{
				GridControl.RepositoryItems.Remove(_checkColumnEdit);
				_checkColumnEdit.Dispose();
			}

			if (_disabledCheckColumnEdit != null)
			{
				GridControl.RepositoryItems.Remove(_disabledCheckColumnEdit);
				_disabledCheckColumnEdit.Dispose();
			}

			// Only subscribe to events if there is no custom select all none methodology
			if (HasCheckableHeaderSelectAllNone)
			{
				CustomDrawColumnHeader -= View_CustomDrawColumnHeader;
			}

			ShowingEditor -= View_ShowingEditor;

			// The menu may be null; the click handlers are still detached and the fields cleared,
			// so UpdateContextMenu builds new items next time.
			var contextMenu = GetContextMenuStrip(GridControl);

			if (_selectAll != null)
			{
				if (contextMenu != null)
				{
					contextMenu.Items.Remove(_selectAll);
				}

				_selectAll.Click -= selectAll_Click;
				_selectAll = null;
			}

			if (_deSelectAll != null)
			{
				if (contextMenu != null)
				{
					contextMenu.Items.Remove(_deSelectAll);
				}

				_deSelectAll.Click -= deSelectAll_Click;
				_deSelectAll = null;
			}

			if (_separator != null)
			{
				if (contextMenu != null)
				{
					contextMenu.Items.Remove(_separator);
				}

				_separator = null;
			}

			if (contextMenu != null)
			{
				contextMenu.Opening -= contextMenu_Opening;
			}

			RemoveEditToolStripSelectAll();

			if (_hasSubscribedToSelectedChangedEvent)
			{
				// The tab control is looked up again through RecurseGetTabControl rather than
				// taken from a stored reference.
				var tabControl = RecurseGetTabControl(GridControl);

				if (tabControl != null)
				{
					tabControl.SelectedPageChanged -= control_SelectedPageChanged;
				}
			}

			if (_hasSubscribedToActivatedDeactivateEventHandler)
			{
				if (RecurseParentsToGetIViewForm() is Form parentForm)
				{
					parentForm.Activated -= form_Activated;
					parentForm.Deactivate -= form_Deactivate;
				}

				// Cleared so that a later teardown does not try to detach the form handlers again.
				_hasSubscribedToActivatedDeactivateEventHandler = false;
			}
		}

		/// <summary>
		/// Every visibility change re-runs the menu and blinky-column setup. The two menu methods
		/// re-insert only items missing from their menus, so repeated calls do not duplicate them.
		/// Tab-page binding is retried until it has subscribed.
		/// </summary>
		protected override void OnVisibleChanged()
		{
			base.OnVisibleChanged();
			UpdateContextMenu();
			UpdateSelectAllEditMenu();
			SetupValidationBlinkyColumn();

			if (_hasSubscribedToSelectedChangedEvent == false)
			{
				BindUpTabPageChanging();
			}
		}

		private bool _focusedLastSelected;

		/// <summary>
		/// First resets the current context's validation status to None. It then clears the pending
		/// flag and returns early if focus stays on the grid, on one of its child controls, or
		/// inside a GridLookUpEdit. Only when focus has really left the grid while an editable grid
		/// sits on its new-item row is validation marked as pending.
		/// </summary>
		protected override void OnLostFocus()
		{
			var context = GetCurrentContext();

			// GetCurrentContext can return null, in which case no status scope is created.
			if (context != null && context.Validation.ValidationStatus != ObjectValidationState.None)
			{
				context.Validation.CreateValidationStatusScope(ObjectValidationState.None);
			}

			base.OnLostFocus();
			_validationPending = false;

			// Don't show validation errors if grid or children of grid has focus.
			if (GridControl.IsFocused)
			{
				return;
			}

			if (GridControl.Controls.Cast<Control>().Any(s => s.Focused))
			{
				return;
			}

			if (GridControl.Controls.OfType<GridLookUpEdit>().Any(s => s.EditorContainsFocus))
			{
				return;
			}


			// The flag set here is cleared again by OnGotFocus or by the next OnLostFocus.
			if (IsGridEditable() && IsNewItemRow(FocusedRowHandle))
			{
				_validationPending = true;
			}
		}

		/// <summary>
		/// On returning to the grid, the pending flag is dropped and the focused row's cell errors
		/// are redrawn.
		/// </summary>
		protected override void OnGotFocus()
		{
			base.OnGotFocus();
			_validationPending = false;
			RefreshCellErrors(FocusedRowHandle);
		}

		/// <summary>
		/// The status is switched to Update before the base method raises CellValueChanging, so
		/// handlers of that event see the Update status.
		/// </summary>
		protected override void RaiseCellValueChanging(CellValueChangedEventArgs e)
		{
			var context = GetCurrentContext();

			if (context != null && context.Validation.ValidationStatus != ObjectValidationState.Update)
			{
				context.Validation.CreateValidationStatusScope(ObjectValidationState.Update);
			}

			base.RaiseCellValueChanging(e);
		}

		/// <summary>
		/// The status is reset to None before the base raises FocusedRowChanged, so handlers never
		/// see a status left over from the previous row.
		/// </summary>
		protected override void RaiseFocusedRowChanged(int prevFocused, int focusedRowHandle)
		{
			var context = GetCurrentContext();

			if (context != null && context.Validation.ValidationStatus != ObjectValidationState.None)
			{
				context.Validation.CreateValidationStatusScope(ObjectValidationState.None);
			}


			base.RaiseFocusedRowChanged(prevFocused, focusedRowHandle);
		}

		private int _lastCurrentRowHandle;
		private int _lastCurrentRowCount;
		private bool _isDataReloaded;

		/// <summary>
		/// Replaces the host Edit menu's own Select All item with one that toggles the check
		/// column. This runs only when the check column and the header select-all option are both
		/// on and the grid and an Edit menu exist. The new item gets the Ctrl+A shortcut, and its
		/// text is taken from _allChecked when it is created.
		/// </summary>
		private void UpdateSelectAllEditMenu()
		{
			if (!HasCheckableColumn)
			{
				return;
			}
			// The line above has already returned when HasCheckableColumn is false, so this in
			// effect tests only the header option.
			if (HasCheckableColumn && HasCheckableHeaderSelectAllNone == false)
			{
				return;
			}
			if (GridControl == null)
			{
				return;
			}

			var editMenu = GetEditMenu(GridControl);
			if (editMenu == null)
			{
				return;
			}

			_originalToolStripItem = GetEditMenuSelectAllItem(editMenu);
			if (_originalToolStripItem is null)
			{
				return;
			}
			// Available false hides the original item, but it stays in DropDownItems, so IndexOf
			// below can still find its position.
			_originalToolStripItem.Available = false;

			if (_editToolStripSelectAll == null || editMenu.DropDownItems.Contains(_editToolStripSelectAll) == false)
			{
				var item = new StaToolStripItem
				{
					Text = _allChecked ? "Deselect All" : "Select All",
					ShortcutKeys = Keys.A | Keys.Control
				};

				item.Click += selectAll_Click;

				_editToolStripSelectAll = item;

				// Inserting at the original item's index puts the new item where the hidden one
				// was.
				editMenu.DropDownItems.Insert(editMenu.DropDownItems.IndexOf(_originalToolStripItem),
					_editToolStripSelectAll);

				item.Available = true;

				// Form activation handlers are attached each time a new item is created; the flag
				// lets TeardownCheckable detach them.
				if (RecurseParentsToGetIViewForm() is Form parentForm)
				{
					parentForm.Activated += form_Activated;
					parentForm.Deactivate += form_Deactivate;
					_hasSubscribedToActivatedDeactivateEventHandler = true;
				}
			}

		}

		public void RefreshContextMenu()
		{
			UpdateContextMenu();
		}

		/// <summary>
		/// The clipboard, grid-menu and refresh steps always run; the select-all items follow only
		/// with the check column and header option on. Each item is inserted at index 0, so the
		/// order of insertion (separator, Deselect All, Select All) ends up as Select All, Deselect
		/// All, separator from the top.
		/// </summary>
		private void UpdateContextMenu()
		{
			SetupCopyToClipboard();
			ConstructGridContextMenu();
			SetupRefreshData();

			if (!HasCheckableColumn)
			{
				return;
			}
			if (HasCheckableColumn && HasCheckableHeaderSelectAllNone == false)
			{
				return;
			}

			if (GridControl == null)
			{
				return;
			}

			var gridMenu = GetContextMenuStrip(GridControl);
			if (gridMenu == null)
			{
				return;
			}

			bool itemsAdded = false;
			// Each item is recreated if its field is null or the menu no longer contains it.
			if (_separator == null || gridMenu.Items.Contains(_separator) == false)
			{
				var separator = new ToolStripSeparator();
				_separator = separator;
				gridMenu.Items.Insert(0, _separator);
				separator.Available = true;
				itemsAdded = true;
			}

			if (_deSelectAll == null || gridMenu.Items.Contains(_deSelectAll) == false)
			{
				var item = new StaToolStripItem { Text = "Deselect All" };

				item.Click += deSelectAll_Click;
				_deSelectAll = item;
				gridMenu.Items.Insert(0, _deSelectAll);

				item.Available = true;
				itemsAdded = true;
			}

			// When _selectAll is still null, the Contains check fails and the item is created.
			if (gridMenu.Items.Contains(_selectAll) == false)
			{
				var item = new StaToolStripItem { Text = "Select All " };

				item.Click += selectAll_Click;
				_selectAll = item;
				gridMenu.Items.Insert(0, _selectAll);

				item.Available = true;
			}

			// Opening is subscribed only when the separator or Deselect All was newly added;
			// re-adding Select All alone does not set itemsAdded.
			if (itemsAdded)
			{
				gridMenu.Opening += contextMenu_Opening;
			}

			// The new items start as not all checked: Select All shows and Deselect All is hidden.
			RefreshContextMenu(isChecked: false);
		}

		private bool _disableLayoutPersistence;

		#endregion

		private readonly List<GridColumn> _columnsToIgnore = new List<GridColumn>();

		#region Validation BlinkyColumn

		private readonly List<GridColumn> _possibleLastGridColumns = new List<GridColumn>();
		private readonly ConcurrentDictionary<object, IEnumerable<IUIValidationResult>> rowValidationResults = new ConcurrentDictionary<object, IEnumerable<IUIValidationResult>>();
		private readonly object rowValidationResultsLock = new object();

		private bool _suppressValidationRules = true;

		private string _emptyOrNullResultsMessage = "";

		#endregion

		#region Checkable - Drilldown Column

		private ExtGridColumn _drilldownColumn;
		private int _drilldownColumnIndex;
		private bool _hasDrillDownColumn;
		private bool _invokeDrillDownOnEnterKeyUp;

		public Action<DrillDownState, CustomColumnDataEventArgs> DrillDownReskinCallBack;
		public Action<GridCellInfo> CustomDrawCellCallBack;

		/// <summary>
		/// Matches ArgumentException and its subclasses, such as ArgumentNullException, as well as
		/// ObjectDisposedException and ExternalException, which includes COMException. Any other
		/// type, for example InvalidOperationException, gives false.
		/// </summary>
		private static bool IsRecoverablePaintException(Exception ex)
		{
			return ex is ArgumentException
				|| ex is ObjectDisposedException
				|| ex is ExternalException;
		}

		#endregion

		[DefaultValue(false)]
		public bool UseColourBackgroundForFocusedRowCells;

		#region DeleteRowColumn

		private ExtGridColumn _deleteColumn;
		private bool _hasDeleteColumn;
		private int _deleteColumnIndex = -1;

		#endregion

		#region ValidationBlinkyColumn

		private ExtGridColumn _validationBlinkyColumn;
		private bool _hasValidationBlinkyColumn = true;

		#endregion

		#region Constructors

		/// <summary>
		/// Chains to the main constructor with no grid control.
		/// </summary>
		public ExtGridView()
			: this(null)
		{
		}


		private bool _initialising;
		private bool _considerMouseEntry;

		public Action<int> HandleGroupRowHeaderClick;

		/// <summary>
		/// In design mode this returns at once. No clipboard manager is created, no handlers are
		/// attached and HasRefreshableGrid stays false.
		/// </summary>
		public ExtGridView(GridControl grid)
			: base(grid)
		{
			if (DesignMode)
			{
				return;
			}

			// ClipboardManager stays null in design mode, because this line is skipped there.
			ClipboardManager = new GridClipboardManager(this);

			// Some standard settings we always want
			OptionsView.ShowGroupPanel = false;
			OptionsView.ShowIndicator = false;

			// Support windows high contrast --> alternate row color
			if (SystemInformation.HighContrast && !DesignMode)
			{
				OptionsView.EnableAppearanceEvenRow = false;
			}
			else
			{
				OptionsView.EnableAppearanceEvenRow = true;
			}

			OptionsDetail.EnableMasterViewMode = false;
			OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;

			OptionsCustomization.AllowFilter = false;

			OptionsBehavior.FocusLeaveOnTab = true;

			OptionsSelection.EnableAppearanceFocusedCell = false;

			// quick show hide column: causing some problems when multi select enabled
			OptionsCustomization.AllowQuickHideColumns = false;

			//Grid footer filter was too complex and never used
			OptionsFilter.AllowAutoFilterConditionChange = DefaultBoolean.False;

			// Hide column header hints
			OptionsHint.ShowColumnHeaderHints = false;

			if (!DesignMode)
			{
				CellValueChanged += ExtGridView_CellValueChanged;
				CellValueChanging += ExtGridView_CellValueChanging;
				FocusedRowChanged += ExtGridView_FocusedRowChanged;
				DataSourceChanged += ExtGridView_DataSourceChanged;
				RowCountChanged += ExtGridView_RowCountChanged;
				KeyDown += ExtGridView_KeyDown;
				InvalidValueException += ExtGridView_InvalidValueException;
				RowStyle += ExtGridView_RowStyle;
				CustomDrawEmptyForeground += ExtGridView_CustomDrawEmptyForeground;
				Click += ExtGridView_Click;
				CustomUnboundColumnData += ExtGridView_CustomUnboundColumnData;
				CustomColumnDisplayText += ExtGridView_CustomColumnDisplayText;
				CustomRowCellEditForEditing += ExtGridView_CustomRowCellEditForEditing;
				CustomRowCellEdit += ExtGridView_CustomRowCellEdit;
				PopupMenuShowing += ExtGridViewPopupMenuShowing;

				ColumnPositionChanged += ExtGridView_ColumnPositionChanged;
				FocusedColumnChanged += ExtGridView_FocusedColumnChanged;
				ColumnWidthChanged += ExtGridView_ColumnWidthChanged;
				// CustomDrawCell has two handlers, cell drawing and filter highlighting, and they
				// run in the order they are subscribed.
				CustomDrawCell += ExtGridView_CustomDrawCell;
				CustomDrawCell += ExtGridView_CustomFilterHighlighting;
				CustomDrawFilterPanel += ExtGridView_CustomDrawFilterPanel;
				CustomDrawFooterCell += ExtGridView_CustomDrawFooterCell;
				CustomFilterDialog += ExtGridView_CustomFilterDialog;
				FilterEditorCreated += ExtGridView_FilterEditorCreated;
				Layout += ExtGridView_Layout;
				MouseDown += ExtGridView_MouseDown;
				MouseEnter += ExtGridView_MouseEnter;
				MouseLeave += ExtGridView_MouseLeave;
			}

			HasRefreshableGrid = true;
			HideAutoFilterRowMenuItem = true;
			HideFindPanelMenuItem = true;
		}

		#endregion

		#region Customisation & Behavior Engine

		public ExtGridViewClipboard.GridClipboardManager ClipboardManager { get; private set; }

		/// <summary>
		/// Allow a form designer to set the form title that will appear on the column customisation form
		/// </summary>
		[DefaultValue("")]
		public string CustomisationFormCaption;

		private readonly ExtGridViewBehavior _extGridViewBehaviorClass = new ExtGridViewBehavior();

		#endregion


		#region Resize view by rows

		// Holds the ExtGridViewResizeByRows object that will handle all this functionality
		private ExtGridViewResizeByRowsBehavior _resizeByRowsBehavior;
		private IGridViewCellBlinkyBehavior _cellBlinkyBehavior;

		#endregion

		#region Validation & Context

		private bool _validationPending;

		#endregion

		#region Column Highlighting

		private readonly Dictionary<string, ColumnHighlightingInfo> _currentColumnHighlightingInfo = new Dictionary<string, ColumnHighlightingInfo>();

		private bool _customAlternateRowHighlighting;

		#region Highlighting Behavior

		/// <summary>
		/// Returns the text to highlight and where it starts. A match is found only for a Contains
		/// function whose first operand is this column's field and whose second is a value: the
		/// result is the value and its case-insensitive index in textToParse. For example, Contains
		/// on the column with value "ell" over "Hello" gives ("ell", 1). Every other case returns
		/// (textToParse, -1).
		/// </summary>
		private readonly Func<FunctionOperator, GridColumn, string, Tuple<string, int>> _getMatchTextFromFunctionOperator = (functionOperator, column, textToParse) =>
		{
			var startIndex = -1;
			if (functionOperator.OperatorType != FunctionOperatorType.Contains)
			{
				return new Tuple<string, int>(textToParse, startIndex);
			}
			var firstOperand = functionOperator.Operands[0] as OperandProperty;
			if (firstOperand == null || firstOperand.PropertyName != column.FieldName)
			{
				return new Tuple<string, int>(textToParse, startIndex);
			}

			var secondOperand = functionOperator.Operands[1] as OperandValue;
			return secondOperand == null ?
				new Tuple<string, int>(textToParse, startIndex) :
				new Tuple<string, int>(secondOperand.Value.LegacyToString() ?? "", textToParse.IndexOf(secondOperand.Value.LegacyToString() ?? "", StringComparison.OrdinalIgnoreCase));
		};

		/// <summary>
		/// For decimal, double and DateTime columns, whatever the operator, this returns the cell
		/// text with leading '$' characters removed. Otherwise it returns the right operand's text,
		/// with null or whitespace values returned unchanged. Surrounding single quotes are
		/// stripped, and for Like on string columns the '%' characters are stripped too. For
		/// example, '%lon%' gives lon.
		/// </summary>
		private readonly Func<BinaryOperator, GridColumn, string, string> _getMatchTextFromBinaryOperator = (binaryOperator, column, textToParse) =>
		{
			var columnType = column.ColumnType;
			if (columnType == typeof(decimal) || columnType == typeof(decimal?) || columnType == typeof(double) || columnType == typeof(double?) || columnType == typeof(DateTime) || columnType == typeof(DateTime?))
			{
				return textToParse.TrimStart('$'); //hack for currency type filtering
			}
			var valueToUse = binaryOperator.RightOperand.LegacyToString();
			if (string.IsNullOrWhiteSpace(valueToUse))
			{
				return valueToUse;
			}
			// TrimStart and TrimEnd strip every leading and trailing quote, not just one pair.
			valueToUse = valueToUse.TrimStart('\'').TrimEnd('\'');
			switch (binaryOperator.OperatorType)
			{
				case BinaryOperatorType.Equal:
					return valueToUse;
				case BinaryOperatorType.Like:
					return columnType == typeof(string) ? valueToUse.TrimStart('%').TrimEnd('%') : valueToUse;
				default:
					return valueToUse;
			}
		};

		/// <summary>
		/// Draws the cell's display text with textToHighlight picked out in black on gold, starting
		/// at startIndex. Hyperlink editors are painted from a new appearance built on the view's
		/// default appearance instead of the event's one. The function always returns true.
		/// </summary>
		private readonly Func<RowCellCustomDrawEventArgs, string, int, bool> _highlightSubString = (e, textToHighlight, startIndex) =>
		{
			var app = e.Appearance;
			var info = (e.Cell) as GridCellInfo;
			if (info != null)
			{
				if (info.Editor is RepositoryItemHyperLinkEdit)
				{
					app = new AppearanceObject(info.ViewInfo.DefaultAppearance);
				}
			}
			XPaint.Graphics.DrawMultiColorString((e.Cache), e.Bounds, e.DisplayText, textToHighlight, app, Color.Black, Color.Gold, true, startIndex);
			return true;
		};

		#endregion

		#endregion

		private long _editorEnteredOn;

		#region Grid Events

		public Action AfterDataSourceChange;

		private string _dataLoadingMessage;

		private bool _showNoDataMessageWhenEditable;

		private bool _isLoadingData;

		#region GridMenu

		#region "Reset Layout"

		private const string LayoutMenuCaption = "Reset Layout";
		private const string LayoutMenuItemTag = "__BrivodexResetLayout__";

		private bool _resettingLayout;

		#region Persistence Disablers

		private OptionsLayoutGrid _saveLayoutOptions;
		/// <summary>
		/// Static, so these cached layout streams are shared by every ExtGridView in the process,
		/// keyed by string.
		/// </summary>
		private static readonly Dictionary<string, Stream> CachedGridLayouts = new Dictionary<string, Stream>();
		private static string _previousVersionSavedLayoutPath;
		private static bool _checkedPreviousVersionSavedLayoutPath;
		private static string _currentVersionSavedLayoutPath;

		private static readonly bool _systemDisableLayoutPersistence;

		#endregion

		/// <summary>
		/// If this property is true, then if any column that is in the current layout is hidden (after the layout is restored),
		/// the layout is reset for the grid.
		/// Useful if some other user has hidden a column and this user isn't showing the grid, and so it won't show correctly
		/// if the layout is restored due to the hidden column.
		/// </summary>
		[Browsable(false), DefaultValue(false)]
		public bool ResetLayoutIfAnyColumnIsHidden;

		#endregion

		#region "Searchable"

		private const string SearchableMenuCaption = "Is Searchable";
		private const string SearchableMenuItemTag = "__BrivodexSearchable__";

		private ExtGridColumn _currentContextMenuColumn;
		private bool _menuItemFeedback;

		#endregion

		public Action OnAfterResetLayout;

		[DefaultValue(false)]
		public bool WarnOnLayoutReset;

		[DefaultValue(false)]
		public bool UseMoreAccurateLayoutPersistence;
		private Action<object, EventArgs> _customCacheStateCallback;
		/// <summary>
		/// Also static, so these extras are shared across all instances, keyed by string.
		/// </summary>
		private static readonly Dictionary<string, GridExtras> CachedGridExtras = new Dictionary<string, GridExtras>();

		#region "Is Searchable"

		[DefaultValue(false)]
		public bool AllowSearchableColumnCustomisation;

		#endregion

		#endregion

		#region "Allow Group State Persistence"

		[DefaultValue(false)]
		public bool AllowGroupStatePersistence;

		#endregion

		private bool _popupMenuShowingIsSubscribed;

		#region Search

		#region Properties

		[DefaultValue(false)]
		public bool CustomiseEditFilterButtonLabel;

		[DefaultValue(false)]
		public string CustomLabelForEditFilterButton;

		private Font _filterPanelUnderlineFont;
		private string _filterPanelUnderlineFontFamilyName;
		private float _filterPanelUnderlineFontSize;
		private FontStyle _filterPanelUnderlineFontStyle;
		private GraphicsUnit _filterPanelUnderlineFontUnit;

		#endregion

		#endregion

		#region Select All/None

		#region Properties

		private bool _allowDownArrowToFocusAutoFilterRow;

		private bool _showFindPanelClearAsIcon;

		#endregion

		#endregion

		#endregion
	}
}
