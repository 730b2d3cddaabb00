/*
 * Extends a DevExpress grid view with rule-driven editing and row validation that runs in the
 * background. When an editor opens, ShowEditor reads the row's business rules by reflection and
 * applies a maximum length, a numeric edit mask and the flag that blocks negative input;
 * ApplyColumnFormatting applies the same kind of rules to each column's repository editor from the
 * data source. Focus changes go through ExtGridView_FocusedRowChanged, which restores the last row
 * after a data reload and starts a BackgroundWorker that validates the row just left. Results are
 * stored per row object in rowValidationResults under rowValidationResultsLock, and
 * RefreshCellErrors turns the highest-severity result for each column into a cell error.
 * SetFocusToFirstBlinky validates synchronously instead and jumps to the first error.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
  public partial class ExtGridView : GridView
  {
#region HandleFocus
    public override void ShowEditor()
    {
      //Bypass the column editor overrides if we're on the auto filter row.
      if (FocusedRowHandle == GridControl.AutoFilterRowHandle)
      {
        base.ShowEditor();
        return;
      }

      // Reset before the base call so a flag left by a previous editor cannot carry into this one;
      // it only becomes true again below, for currency columns whose rules forbid negatives.
      _preventNegativeValues = false;
      base.ShowEditor();
      if (ActiveEditor == null)
        return;

      BaseEdit editCell = ActiveEditor;

      // Ticks are 100 ns, so 1,500,000 ticks is 150 ms: a click within that window after opening
      // selects all text (see ActiveEditor_Click), and later clicks place the caret normally.
      _editorEnteredOn = DateUtility.NowForClient().Ticks + 1500000;

      // HideEditor removes this handler, so each ShowEditor/HideEditor pair leaves no handler
      // attached.
      editCell.Click += ActiveEditor_Click;

      // If the base call created the editor but it is not yet active while the view is editing, it
      // is activated on the focused cell so the mask and SelectAll below act on a live editor.
      if (editCell.IsEditorActive == false &&
          State == GridState.Editing)
      {
        ActivateEditor(ViewInfo.GetGridCellInfo(FocusedRowHandle, FocusedColumn));
      }

      // With rules suppressed the editor keeps its repository settings; SetFocusToFirstBlinky sets
      // this while it calls ShowEditor.
      if (SuppressValidationRules)
      {
        return;
      }

      object row = GetRow(FocusedRowHandle);

      if (row == null)
      {
        return;
      }

      // The bound name must match a public property of the row's runtime type; if it does not, no
      // rules or masks are applied.
      string propertyName = GetColumnBinding(FocusedColumn as ExtGridColumn);

      PropertyInfo propInfo = row.GetType().GetProperty(propertyName);

      if (propInfo == null)
      {
        return;
      }

      Type propType = propInfo.PropertyType;

      bool isNumeric = propType.IsTypeHuxleyNumeric();

      // Starts from the widest mask for the property type; rules and the column display format can
      // narrow it below.
      string mask =
        ControlUtilities.GetMaximumMask(propType);

      // The method is found by name, and its result is cast to a sequence of
      // IUIBusinessRuleDescriptor, so a row type whose GetObjectRules returns another sequence
      // type makes the cast throw.
      MethodInfo getObjectRulesMethod =
        row.GetType().GetMethod("GetObjectRules");

      if (getObjectRulesMethod != null)
      {
        object allRules =
          getObjectRulesMethod.Invoke(row, null);

        if (allRules != null)
        {
          // Filtered to this property and to the exact runtime type of the row. The query is
          // deferred, so each helper below enumerates the rules again.
          IEnumerable<IUIBusinessRuleDescriptor> rulesForThisColumn =
            ((IEnumerable<IUIBusinessRuleDescriptor>) allRules).Where(x => x.PropertyName == propertyName &&
                                                                           x.ObjectType == row.GetType());

          editCell.MenuManager = HuxleyMenuManager.Default;

          // MaxLength is found by reflection because only some repository item types have it. With
          // no StringMaxLength rule, the default 0 is written; the set is skipped when the value
          // already matches.
          PropertyInfo maxLengthInfo = editCell.Properties.GetType().GetProperty("MaxLength");

          if (maxLengthInfo != null)
          {
            var stringMaxLength = UIRulesUtility.GetRuleParameter<int>(
              rulesForThisColumn,
              "CommonBusinessRules.StringMaxLength", 0);
            if (!stringMaxLength.Equals(maxLengthInfo.GetValue(editCell.Properties, null)))
            {
              maxLengthInfo.SetValue(editCell.Properties, stringMaxLength, null);
            }
          }

          // The column's own rules, such as min and max values, may narrow the mask further.
          mask = GetMaximumMask(FocusedColumn, propType, rulesForThisColumn, mask);

          // Rule names embed the property type: for a decimal? property the names read are
          // CommonBusinessRules.NullableDecimalMinValue and
          // CommonBusinessRules.NullableDecimalNotNegative. For any other type typeNameForRule
          // stays empty, giving CommonBusinessRules.MinValue and CommonBusinessRules.NotNegative.
          if (IsColumnCurrencyColumn(FocusedColumn as ExtGridColumn))
          {
            string typeNameForRule = string.Empty;
            if (propType == typeof (int))
            {
              typeNameForRule = "Integer";
            }
            else if (propType == typeof (decimal))
            {
              typeNameForRule = "Decimal";
            }
            else if (propType == typeof (double))
            {
              typeNameForRule = "Double";
            }
            else if (propType == typeof (short))
            {
              typeNameForRule = "Short";
            }
            else if (propType == typeof (int?))
            {
              typeNameForRule = "NullableInteger";
            }
            else if (propType == typeof (decimal?))
            {
              typeNameForRule = "NullableDecimal";
            }
            else if (propType == typeof (double?))
            {
              typeNameForRule = "NullableDouble";
            }
            else if (propType == typeof (short?))
            {
              typeNameForRule = "NullableShort";
            }

            string minValueRule =
              UIRulesUtility.GetRuleParameter(rulesForThisColumn,
                                              "CommonBusinessRules." +typeNameForRule+ "MinValue");

            // A parsable minimum of 0 or more sets the flag: "0" or "5" turn it on, while "-10"
            // leaves it off. An absent or unparsable value leaves it false, and the NotNegative
            // rule is then checked.
            decimal minValue;
            if (!string.IsNullOrEmpty(minValueRule))
            {
              if (decimal.TryParse(minValueRule, out minValue))
              {
                _preventNegativeValues = minValue >= 0 ;
              }
            }

            if (_preventNegativeValues == false)
            {
              _preventNegativeValues =
                UIRulesUtility.RuleExists(rulesForThisColumn,
                                          "CommonBusinessRules." +typeNameForRule + "NotNegative");
            }
          }
        }
      }

      // An empty mask means there is nothing to apply, so the editor keeps its repository
      // settings.
      if (string.IsNullOrEmpty(mask))
      {
        return;
      }

      if (isNumeric)
      {
        // The format is upper-cased before merging, so specifiers such as n2 and N2 reach
        // ApplyFormatToMask in the same form.
        string initialFormatString =
          FocusedColumn.DisplayFormat.FormatString.ToUpper();

        mask = ControlUtilities.ApplyFormatToMask(initialFormatString, mask);

        // Only CalcEdit editors receive the mask. Precision is only ever raised, so a format with
        // fewer decimals than the editor already has does not reduce it.
        CalcEdit edit = editCell as CalcEdit;

        if (edit != null)
        {
          edit.Properties.Mask.UseMaskAsDisplayFormat = true;

          edit.Properties.Mask.EditMask = mask;

          int newPrecision =
            ControlUtilities.GetDecimalPrecisionForDisplay(initialFormatString, mask);

          if (edit.Properties.Precision < newPrecision)
          {
            edit.Properties.Precision = newPrecision;
          }

          // Text is selected only while the calculator popup is closed.
          if (!edit.IsPopupOpen)
          {
            edit.SelectAll();
          }
        }
      }
    }

    public override void HideEditor()
    {
      // The editor is captured before the base call removes it, so the Click handler added in
      // ShowEditor can still be detached.
      BaseEdit editCell = ActiveEditor;

      if (editCell != null)
      {
        editCell.Click -= ActiveEditor_Click;
      }

      // The flag is cleared after the base call, so the minus key stays refused
      // (ExtGridView_KeyDown) until the editor is gone.
      base.HideEditor();

      _preventNegativeValues = false;
    }

    void ActiveEditor_Click(object sender, EventArgs e)
    {
      BaseEdit edit =
        sender as BaseEdit;

      // Once the time window set in ShowEditor has passed, a click does nothing special.
      if ((_editorEnteredOn <= DateUtility.NowForClient().Ticks) ||
          edit == null)
      {
        return;
      }

      if (SelectAllTextInEditorWhenActivated)
      {
        edit.SelectAll();
      }
    }

    protected override void OnDataController_ListChanged(object sender, ListChangedEventArgs e)
    {
      // Unless reselection is suspended, the last focused row is restored when the row count is
      // unchanged. _isDataReloaded records a reload with a single focused row, and while it is set
      // the data-source and focus handlers skip their own restore logic.
      if (!SuspendAutoRowReselection)
      {
        SetLastFocusedRow();
        _isDataReloaded = !HasMultipleFocusSelection;
      }

      base.OnDataController_ListChanged(sender, e);
    }

    [DefaultValue(false)]
    public bool SuspendAutoRowReselection
    {
      get;
      set;
    }

    /// <summary>
    /// Returns -1 when that handle is valid, otherwise 0; it is the row targeted when the row count
    /// has changed.
    /// </summary>
    private int FirstRowHandle
    {
      get
      {
        if (IsValidRowHandle(-1))
        {
          return -1;
        }

        return 0;
      }
    }

    protected override void OnDataController_DataSourceChanged(object sender, EventArgs e)
    {
      // After a new data source, unless a list change already handled it, _focusedLastSelected
      // marks the next focus change for redirection. If the row count changed, the saved handle no
      // longer fits, so the first row is targeted instead.
      if (!_isDataReloaded && 
        !SuspendAutoRowReselection)
      {
       
        _focusedLastSelected = true;        

        if (_lastCurrentRowCount != RowCount)
        {          
          _lastCurrentRowHandle = FirstRowHandle;  
          _skipRowFocus = false;
        }

        SetLastFocusedRow();
      }

      base.OnDataController_DataSourceChanged(sender, e);
      // Cached state is loaded only after the base call has bound the new data, and
      // AfterDataSourceChange fires last.
      LoadCachedState();
      if (AfterDataSourceChange != null) AfterDataSourceChange();
    }

    public GridRowInfo GetGroupRowInfo(int groupRowHandle)
    {
      // Only group rows that currently have layout info return a value; data rows, or a view not
      // yet laid out, give null.
      if (IsGroupRow(groupRowHandle))
      {
        if (ViewInfo.RowsInfo == null)
        {
          return null;
        }

        return ViewInfo.RowsInfo.GetInfoByHandle(groupRowHandle);
      }

      return null;
    }

    void SetLastFocusedRow()
    {
      // Restores focus only when the row count matches the one recorded at the last focus change.
      // With 0 rows or a different count the saved handle could point at another row, so nothing
      // happens.
      if (RowCount > 0 && _lastCurrentRowCount == RowCount)
      {
        FocusedRowHandle = _lastCurrentRowHandle;
      }
    }
#endregion

    void ApplyColumnFormatting()
    {
      // Rules come from the data source when it is an IUIObjectList. Otherwise formatting runs
      // without rules only when ForceApplyColumnFormatting is set, which still applies the
      // type-based masks.
      IUIObjectList objectList = DataSource as IUIObjectList;
      if (objectList != null)
      {
        IEnumerable<IUIBusinessRuleDescriptor> rules = objectList.GetObjectRules();
        ApplyColumnFormatting(rules);
      }
      else
      {
        if (ForceApplyColumnFormatting)
        {
          ApplyColumnFormatting(null);
        }
      }
    }

    /// <summary>
    /// Unlike ShowEditor, rules are matched to columns by FieldName only, not by object type.
    /// Results are written into each column's repository item, so they hold for every cell in the
    /// column.
    /// </summary>
    void ApplyColumnFormatting(IEnumerable<IUIBusinessRuleDescriptor> allRules)
    {
      foreach (ExtGridColumn column in Columns)
      {
        //Determine maximum mask from the various methods.
        Type propType = column.ColumnType;

        bool isNumeric = propType.IsTypeHuxleyNumeric();

        string mask = string.Empty;
        if (isNumeric)
        {
          mask = ControlUtilities.GetMaximumMask(propType);
        }

        if (allRules != null)
        {
          string columnFieldName = column.FieldName;

          IEnumerable<IUIBusinessRuleDescriptor> rulesForThisColumn =
            allRules.Where(x => x.PropertyName == columnFieldName);

          if (rulesForThisColumn.Count() > 0)
          {
            if (isNumeric)
            {
              mask = 
                  ControlUtilities.ApplyRulesToMask(propType, rulesForThisColumn, mask);             
            }

            RepositoryItemTextEdit colEdit =
              column.ColumnEdit as RepositoryItemTextEdit;

            if (colEdit != null)
            {
              // StringRequiredLength is read first and StringMaxLength second, each falling back
              // to the current MaxLength. When both exist the max length wins: required 10 and max
              // 50 gives 50.
              colEdit.MaxLength = UIRulesUtility.GetRuleParameter<int>(
                rulesForThisColumn,
                "CommonBusinessRules.StringRequiredLength",
                colEdit.MaxLength);

              colEdit.MaxLength = UIRulesUtility.GetRuleParameter<int>(
                rulesForThisColumn,
                "CommonBusinessRules.StringMaxLength",
                colEdit.MaxLength);
            }

          }
        }

        // Non-numeric columns never get a mask here, so only numeric columns with a
        // RepositoryItemCalcEdit receive one.
        if (!string.IsNullOrEmpty(mask))
        {
          if (isNumeric)
          {
            mask =
              ControlUtilities.ApplyFormatToMask(
              column.DisplayFormat.FormatString.ToUpper(),
              mask);

            RepositoryItemCalcEdit colEdit =
              column.ColumnEdit as RepositoryItemCalcEdit;

            if (colEdit != null)
            {
              colEdit.Mask.UseMaskAsDisplayFormat = true;

              colEdit.Mask.EditMask = mask;

              //When the OS is using one of the high contrast themes, we want to use the current Windows XP Look and Feel
              if (SystemInformation.HighContrast && !DesignMode)
              {
                LookAndFeel.UseDefaultLookAndFeel = true;
                LookAndFeel.UseWindowsXPTheme = true;
              }
              else
              {
                colEdit.LookAndFeel.UseDefaultLookAndFeel = true;
                colEdit.LookAndFeel.UseWindowsXPTheme = false;
              }
            }
          }
        }
      }
    }

    #region Validation

    private void ExtGridView_FocusedRowChanged(object sender,
      FocusedRowChangedEventArgs e)
    {
      // Int32.MinValue on either side means there is no real row, so tracking is skipped.
      // Otherwise the new handle and the row count are saved for SetLastFocusedRow.
      if (e.FocusedRowHandle != Int32.MinValue && e.PrevFocusedRowHandle != Int32.MinValue)
      {
        int oldCurrentRowHandle = _lastCurrentRowHandle;
        _lastCurrentRowHandle = e.FocusedRowHandle;
        _lastCurrentRowCount = RowCount;

        // The first focus change after a data source change is undone: focus returns to the
        // previously saved row. The exception is when both that row and the previous focus were
        // the first row; then the new row is kept. Setting FocusedRowHandle re-enters this
        // handler, but _focusedLastSelected is already false, so the redirect happens only once.
        if (!_isDataReloaded && _focusedLastSelected)
        {          
          if (!_skipRowFocus)
          {
            _focusedLastSelected = false;

            _lastCurrentRowHandle = oldCurrentRowHandle;

            if (oldCurrentRowHandle == FirstRowHandle &&
                e.PrevFocusedRowHandle == FirstRowHandle)
            {
              _lastCurrentRowHandle = e.FocusedRowHandle;
            }

            FocusedRowHandle = _lastCurrentRowHandle;
          }
          else
          {
            // With _skipRowFocus set, this one change is let through and the flag is cleared.
            // _focusedLastSelected stays true, so the next change is redirected.
            _skipRowFocus = false;
          }
        }
      }

      if (SuppressValidationRules == false)
      {
        // Runs only while the grid control has focus and is editable. Any exception is swallowed
        // so that failed validation does not break the focus change.
        if (GridControl.Focused)
        {
          try
          {
            if (IsGridEditable())
            {
              // We only want to pass through if it is not a new row so the background worker knows which object to save.
              if (!IsNewItemRow(e.PrevFocusedRowHandle))
              {
                // The row just left is validated in the background; the new row shows whatever
                // results are already stored for it.
                StartBackGroundWorkerValidation(e.PrevFocusedRowHandle);
              }

              // We do not want to refresh cell errors if we are inside a new row, that way we do not get scrollbar issues throughout the grid.
              if (!IsNewItemRow(e.FocusedRowHandle))
              {
                RefreshCellErrors(e.FocusedRowHandle);
              }
            }
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    /// For each column, the row's stored results are filtered to that column and reduced to one by
    /// severity. When the row has no stored entry, the column's error is left unchanged.
    /// </summary>
    public void RefreshCellErrors(int rowHandle)
    {
      foreach (GridColumn column in Columns)
      {
        bool columnSuppressWarnings = column is ExtGridColumn ? ((ExtGridColumn) column).SuppressWarningMessages : false;
        var validateable = GetRow(rowHandle) as IUIValidatable;
        IEnumerable<IUIValidationResult> results;
        if (validateable != null &&
            rowValidationResults.TryGetValue(validateable, out results))
        {
          GridColumn col = column;
          results = results.Where(s => s.PropertyName == col.FieldName);
          IUIValidationResult prioritisedResult = GetFirstValidationResult(results, columnSuppressWarnings);

          if (prioritisedResult != null)
          {
            prioritisedResult.ScreenInError = GetCurrentScreenViewType();
          }

          SetColumnError(column, prioritisedResult);
        }
      }
    }

    private void StartBackGroundWorkerValidation(int rowHandle)
    {
      // Remove validation from dictionary so the screen can update with the latest validation.
      IUIValidatableOnThread row = GetRow(rowHandle) as IUIValidatableOnThread;
      if (row != null)
      {
        lock (rowValidationResultsLock)
        {
          IEnumerable<IUIValidationResult> _;
          rowValidationResults.TryRemove(row, out _);
        }

        RefreshRowCell(rowHandle, _validationBlinkyColumn);

        // Kick off BG process.
        var worker = new BackgroundWorker();
        worker.DoWork += worker_DoWork;
        worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        worker.WorkerReportsProgress = true;
        // Only visible columns are validated. Their list is built here on the UI thread so the
        // worker does not read the grid.
        worker.RunWorkerAsync(new BackGroundWorkerArgs
        {
          Row = row,
          RowHandle = rowHandle,
          VisibleColumns = Columns.Cast<ExtGridColumn>().Where(col => col.Visible).ToList()
        });
      }
    }

    void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      object result;
      try
      {
        // Reading Result rethrows any exception from DoWork wrapped in a
        // TargetInvocationException. A FileLockedException inside it is dropped silently; anything
        // else is rethrown on the UI thread.
        result = e.Result;
      }
      catch (Exception ex)
      {
        if (ex.InnerException is FileLockedException)
        {
          return;
        }
        //Else Rethrow
        throw;
      }
      var resultData = (BackGroundWorkerResult)result;


      // Warnings with secondary code 4260 are removed before the results are stored.
      resultData.Results = resultData.Results
        .Where(s => !((int)s.SecondaryCode == 4260
          && s.Severity == Severity.Warning));

      // Materialised into a list so later readers do not rerun the filter. The key is the row
      // object, so it still matches if handles change while the worker runs. Errors are then
      // refreshed for the focused row, which may not be the one that was validated.
      lock (rowValidationResultsLock)
      {
        // Add background validation results into dictionary
        rowValidationResults[resultData.Row] = resultData.Results.ToList();
      }
      RefreshRowCell(resultData.RowHandle, _validationBlinkyColumn);
      RefreshCellErrors(FocusedRowHandle);
    }

    /// <summary>
    /// Runs on a pool thread and uses only its arguments. A null row throws, and the exception
    /// surfaces when the completed handler reads e.Result.
    /// </summary>
    static void worker_DoWork(object sender, DoWorkEventArgs e)
    {
      var args = (BackGroundWorkerArgs)e.Argument;

      IUIValidatableOnThread row = args.Row;

      if (row == null)
      {
        throw new InvalidOperationException("Row shouldn't be null");
      }

      IEnumerable<IUIValidationResult> results =
        row.ValidationResultsNoThread(args.VisibleColumns.Select(col => col.FieldName).ToList());

      e.Result = new BackGroundWorkerResult
             {
               Results = results.ToList(),
               Row = row, 
               RowHandle = args.RowHandle
             };
    }

    void ExtGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
        // CheckColumnCheckedChanged is raised with the row object only for edits in the check
        // column.
        if (e.Column == _checkColumn)
        {
            if (CheckColumnCheckedChanged != null)
            {
                object row = GetRow(e.RowHandle);
                CheckColumnCheckedChanged(this, new CheckedChangedArgs(row));
            }
        }
    }

    /// <summary>
    /// Responsible for removing errors from a cell when a lookup is selected from the search pane.
    /// </summary>
    private void ExtGridView_CellValueChanging(object sender, CellValueChangedEventArgs e)
    {
        // Read before the new value is committed. When one lookup replaces another with a
        // different Id, the old error is cleared and this column's stored results are dropped, so
        // RefreshCellErrors cannot bring the stale message back.
        object oldValue = GetRowCellValue(e.RowHandle, e.Column);
        if (e.Value is IDomainObjectLookup)
        {
            IDomainObjectLookup lookup = e.Value as IDomainObjectLookup;
            IUIEntity oldLookup = oldValue as IUIEntity;

            if (oldLookup != null && lookup.Id != oldLookup.Id) // The validation error was on the old lookup result.
            {
                // Get the old value (which should have an error) and clear any validation error. A new validation error will occur if there is still an issue.
                SetColumnError(e.Column, null);

                object row = GetRow(e.RowHandle);
                lock (rowValidationResultsLock)
                {
                    IEnumerable<IUIValidationResult> results; // Remove this column from validation result list since the error has now changed.

                    if (rowValidationResults.TryGetValue(row, out results))
                    {
                        rowValidationResults[row] = results.Where(s => s.PropertyName != e.Column.FieldName);
                    }
                }
            }
        }
    }
    #endregion
    public event CheckedChangedEventHandler CheckColumnCheckedChanged;

 

    /// <summary>
    /// Returns the first Error, else the first Warning unless warnings are suppressed on the view
    /// or the column, else the first Information; any other severity gives null. Example: [Warning
    /// A, Error B] gives B, and with warnings suppressed [Warning A, Information C] gives C.
    /// </summary>
    IUIValidationResult GetFirstValidationResult(IEnumerable<IUIValidationResult> results, bool columnSuppressWarnings)
    {
      IUIValidationResult prioritisedResult = null;
      if (results.Count() > 0)
      {
        // First fine highest priority message (error)
        prioritisedResult = FindFirstMessage(results, Severity.Error);

        // if we didnt find an error, look for a message with a lower severity (if user allows it..)
        if (prioritisedResult == null && !SuppressWarningMessages && !columnSuppressWarnings)
        {
          prioritisedResult = FindFirstMessage(results, Severity.Warning);
        }

        // if no messages yet, try to append with Information
        if (prioritisedResult == null)
        {
          prioritisedResult = FindFirstMessage(results, Severity.Information);
        }
      }

      return prioritisedResult;
    }

    private static IUIValidationResult FindFirstMessage(IEnumerable<IUIValidationResult> results, Severity severity)
    {
      return results.FirstOrDefault(x => x.Severity == severity);
    }

    IUIProductProfile GetProductProfile()
    {
      // Null when either the view container or its controller is missing, and that null is what
      // GetLocalisedText then receives.
      IViewContainer viewContainer =
        GetViewContainerForForm();

      if (viewContainer != null  &&
          viewContainer.Controller != null)
      {
        return viewContainer.Controller.ProductProfile;
      }

      return null;
    }

    UIViewType GetCurrentScreenViewType()
    {
      IViewForm parentForm = RecurseParentsToGetIViewForm();

      if (parentForm == null)
      {
        // Returned when no ancestor of the grid control implements IViewForm.
        return UIViewType.Invalid;
      }

      return parentForm.UIViewType;
    }

    IViewForm RecurseParentsToGetIViewForm()
    {
      if (GridControl != null)
      {
        // Starts at the grid control itself and climbs Parent links, returning the nearest
        // IViewForm.
        Control parent = GridControl;
        do
        {
          var parentSearch = parent as IViewForm;
          if (parentSearch != null)
          {
            return parentSearch;
          }
          parent = parent.Parent;
        } while (parent != null);
      }

      return null;
    }

    IUIContext GetCurrentContext()
    {
      IViewContainer viewContainer = GetViewContainerForForm();

      if (viewContainer == null) return null;

      IController controller = viewContainer.Controller;

      if (controller == null) return null;

      return controller.Context;
    }

    void SetColumnError(GridColumn column, IUIValidationResult result)
    {
      // A null result or a Success code clears the error. An object in its default state also
      // clears it, so an untouched placeholder row shows no message.
      if (result != null)
      {
        if (result.PrimaryCode != UIValidationCode.Success)
        {
          //Add errors for display
          ErrorType errorType;

          if (result.UIObject != null)
          {
            var defaultmaintenanceobject = result.UIObject as IUIObjectInDefaultState;
            if (defaultmaintenanceobject != null)
            {
              if (defaultmaintenanceobject.IsObjectInDefaultState)
              {
                // if this is being shown, we are showing a message for a row which has no real data being edited
                SetColumnError(column, "", ErrorType.None);
                return;
              }
            }
          }
          // Maps Error to Critical, Warning to Warning and Information to Information. Any other
          // severity keeps ErrorType.None but still sets the localised text.
          errorType = ErrorType.None;
          switch (result.Severity)
          {
            case Severity.Error:
              errorType = ErrorType.Critical;
              break;

            case Severity.Warning:
              errorType = ErrorType.Warning;
              break;

            case Severity.Information:
              errorType = ErrorType.Information;
              break;
          }

          IUIProductProfile productProfile =
            GetProductProfile();

          string localisedText =
            result.GetLocalisedText(productProfile);

          SetColumnError(column, localisedText, errorType);
        }
        else
        {
          SetColumnError(column, "", ErrorType.None);
        }
      }
      else
      {
        SetColumnError(column, "", ErrorType.None);
      }
    }

    internal void ShowToolTip()
    {
      if (ActiveEditor != null && ActiveEditor.ToolTipController != null)
      {
        // Shows the focused column's error as a hint at the cell's top-left corner, converted to
        // screen coordinates. The icon is Error only for Critical and Warning otherwise, including
        // for Information.
        var view = (GridViewInfo) GetViewInfo();

        if (view != null)
        {
          var defaultMaintenanceObject = GetFocusedRow() as IUIObjectInDefaultState;
          // Nothing is shown over a row that is still in its default state.
          if (defaultMaintenanceObject != null && defaultMaintenanceObject.IsObjectInDefaultState)
          {
            // do not show message over default maintenance row
            return;
          }
          GridCellInfo cellInfo = view.GetGridCellInfo(FocusedRowHandle, FocusedColumn);

          if (cellInfo != null)
          {
            var point = new Point(view.Bounds.Left + cellInfo.Bounds.Left, view.Bounds.Top + cellInfo.Bounds.Top);
            point = GridControl.PointToScreen(point);

            var toolArgs = new ToolTipControllerShowEventArgs
                             {
                               ToolTip = GetColumnError(FocusedColumn),
                               IconType = (GetColumnErrorType(FocusedColumn) == ErrorType.Critical)
                                 ? ToolTipIconType.Error
                                 : ToolTipIconType.Warning
                             };

            ActiveEditor.ToolTipController.ShowHint(toolArgs, point);
          }
        }
      }
    }

    public bool SetFocusToFirstBlinky(bool checkedRowOnly = false)
    {
      // Rules are suppressed while focusing, so ShowEditor does not reapply masks and the focus
      // change does not start background validation. Returns true after focusing the first cell
      // with an Error result.
      if (SuppressValidationRules)
        return false;

      for (int i = 0; i < RowCount; i++)
      {
        // i is a visible index converted to a handle. With checkedRowOnly set, rows that are not
        // IUICheckable or are unchecked are skipped.
        int handle = GetRowHandle(i);
        var defaultMaintenanceObject = GetRow(handle) as IUIObjectInDefaultState;
        if (defaultMaintenanceObject != null && defaultMaintenanceObject.IsObjectInDefaultState)
        {
          // do not show message over default maintenance row
          continue;
        }

        object row = GetRow(handle);
        if (row is IUIValidatable)
        {
          if (checkedRowOnly)
          {
            var checkable = row as IUICheckable;
            if (checkable == null || !checkable.Checked)
              continue;
          }
          var validateable = row as IUIValidatable;
          var validateableOnThread = row as IUIValidatableOnThread;

          List<string> columnFieldNames = new List<string>();
          foreach (GridColumn column in Columns)
          {
            columnFieldNames.Add(column.FieldName);
          }
          try
          {
            // Validates all columns, not only visible ones, and prefers the IUIValidatableOnThread
            // path when the row supports it. Any exception here skips to the next row.
            IEnumerable<IUIValidationResult> results =
                    validateableOnThread == null
                      ? validateable.ValidationResults(columnFieldNames, true)
                      : validateableOnThread.ValidationResultsNoThread(columnFieldNames);

            if (results == null) continue;

            foreach (GridColumn column in Columns)
            {
              UIViewType viewType = GetCurrentScreenViewType();
              results.ForEach(
                  x => x.ScreenInError = viewType);

              string columnFieldName = column.FieldName;

              // Only Error severity stops the scan; warnings and information are passed over.
              IUIValidationResult firstError =
                results
                  .FirstOrDefault(a => a.PropertyName == columnFieldName &&
                                       a.Severity == Severity.Error);
              if (firstError != null)
              {
                SuppressValidationRules = true;

                Focus();

                FocusedRowHandle = GetRowHandle(i);
                FocusedColumn = column;

                if (IsRowVisible(FocusedRowHandle) != RowVisibleState.Visible)
                {
                  MakeRowVisible(FocusedRowHandle, false);
                }

                ShowEditor();

                SetColumnError(column, firstError);

                ShowToolTip();

                SuppressValidationRules = false;
                return true;
              }
            }
          }
          catch (Exception)
          {
            // Catch any exception in showing the messages to the user such as the validate not implemented exception..
          }
        }
      }
      return false;
    }

    [DefaultValue("")]
    public string EmptyOrNullResultsMessage
    {
      get { return _emptyOrNullResultsMessage; }
      set { _emptyOrNullResultsMessage = value; }
    }

    [DefaultValue(false)]
    public bool ShowNoDataMessageWhenEditable
    {
      get { return _showNoDataMessageWhenEditable; }
      set { _showNoDataMessageWhenEditable = value; }
    }
    
    
    public bool IsLoadingData
    {
      get { return _isLoadingData; }
    }
  }
}
