/*
 * Paints the custom visuals of an extended DevExpress grid view and adjusts its layout. Cell
 * custom-drawing looks up the criteria operators recorded for the cell's column. Each operator is
 * handed to a helper that returns the text to mark and its start index, with -1 meaning no match.
 * The result then goes to _highlightSubString. Other handlers relabel and restyle the filter
 * panel's edit button and rewrite or colour footer row-count cells. ExtGridViewInfo sizes group
 * footers and the filter panel from the view's settings, and it can switch
 * UseModifiedRowFooterDraw off on the view when measuring fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using JetBrains.Annotations;
using VALNEVIK.Huxley.VersionIndependent.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtGridView : GridView
    {
        /// <summary>
        /// Pairs a grid column with the sort order it had, so both can be read back together.
        /// </summary>
        private class GroupingRestoreInfo
        {
            public GridColumn Column;
            public ColumnSortOrder SortOrder;
        }

        /// <summary>
        /// Handlers set Handled to report that they consumed the space key press.
        /// </summary>
        public class SpaceKeyPressedArgs
        {
            public bool Handled;
        }

        public delegate void SpaceKeyPressedHandler(SpaceKeyPressedArgs e);

        /// <summary>
        /// Begin and End carry the explicit values 0 and 1, so code that stores or compares the
        /// numbers stays stable.
        /// </summary>
        public enum SynchronisationEventType
        {
            Begin = 0,
            End = 1
        }

        public class SynchronisationEventArgs
        {
            public SynchronisationEventType SychronisationType;
        }

        public delegate void SynchronisationEventHandler(SynchronisationEventArgs e);

        #region HighlightFilterResults

        /// <summary>
        /// Strips surrounding bracket delimiters from the operator's legacy text, so "[Name]"
        /// becomes "Name"; TrimStart and TrimEnd remove every leading '[' and trailing ']'.
        /// </summary>
        private static string GetFieldNameFromCriteriaOperator(CriteriaOperator op)
        {
            return op.LegacyToString().TrimStart('[').TrimEnd(']');
        }

        /// <summary>
        /// Draws filter matches inside a cell. It exits early unless highlighting is on and has
        /// entries, a filter is active, the row is a data row, the text is not blank, and this
        /// column has both highlighting info and its own filter string. Each operator then yields a
        /// text and start index, and the last operator that sets them is the one drawn.
        /// </summary>
        private void ExtGridView_CustomFilterHighlighting(object sender, RowCellCustomDrawEventArgs e)
        {
            if (!HighlightFilterResults || _currentColumnHighlightingInfo.Count == 0)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(ActiveFilterString))
            {
                return;
            }
            var view = (GridView)sender;

            if (!view.IsDataRow(e.RowHandle))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(e.DisplayText))
            {
                return;
            }

            if (!_currentColumnHighlightingInfo.ContainsKey(e.Column.FieldName))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(e.Column.FilterInfo.FilterString))
            {
                return;
            }

            // -1 follows the IndexOf convention for "no match" and is tested before anything is
            // drawn.
            var startStringIndex = -1;
            string textToHighlight = null;

            // Counts operators that produced a match; once it passes one, the whole cell text is
            // highlighted instead of a substring.
            var numCharHighlighted = 0;
            foreach (var criteriaOperatorInfo in _currentColumnHighlightingInfo[e.Column.FieldName].Operators)
            {
                // A negated unary operator has no substring to find in a cell it lets through, so
                // the full display text from index 0 is used; this branch does not add to the
                // match count.
                if (((criteriaOperatorInfo.Operator as UnaryOperator) != null) && (criteriaOperatorInfo.IsNotOperatorType))
                {
                    textToHighlight = e.DisplayText;
                    startStringIndex = 0; // We highlight everything when NotContains is the filter.
                }

                // For binary criteria the match text is located case-insensitively inside the
                // display text by GetStartIndexForHighlight.
                var binaryOperator = criteriaOperatorInfo.Operator as BinaryOperator;
                if ((binaryOperator != null))
                {
                    var result = ProcessBinaryOperator(binaryOperator, e);
                    textToHighlight = result.Item1;
                    startStringIndex = result.Item2;
                    numCharHighlighted += startStringIndex == -1 ? 0 : 1;
                }

                var functionOperator = criteriaOperatorInfo.Operator as FunctionOperator;
                if ((functionOperator != null))
                {
                    if (criteriaOperatorInfo.IsNotOperatorType)
                    {
                        textToHighlight = e.DisplayText;
                        startStringIndex = 0; //We highlight everything when NotContains is the filter.
                    }
                    else
                    {
                        var result = ProcessFunctionOperator(functionOperator, e);
                        textToHighlight = result.Item1;
                        startStringIndex = result.Item2;
                    }
                    numCharHighlighted += startStringIndex == -1 ? 0 : 1;
                }

                // A null group result means an AND operand missed or every OR operand missed, so
                // the loop stops; anything drawn by an earlier operator stays in e.Handled.
                var groupOperator = criteriaOperatorInfo.Operator as GroupOperator;
                if ((groupOperator != null))
                {
                    var result = ProcessGroupOperator(groupOperator, e);
                    if (result == null)
                    {
                        break;
                    }
                    textToHighlight = result.Item1;
                    startStringIndex = result.Item2;
                    numCharHighlighted += startStringIndex == -1 ? 0 : 1;
                }

                // Between criteria mark the whole value, skipping a leading "$": "$12.50" gives
                // start 1 and text "12.50".
                if ((criteriaOperatorInfo.Operator as BetweenOperator) != null)
                {
                    startStringIndex = e.DisplayText.StartsWith("$") ? 1 : 0;
                    textToHighlight = e.DisplayText.TrimStart('$'); //To avoid problem with currency columns.
                    numCharHighlighted ++;
                }

                //Break out of the foreach.
                if ((!String.IsNullOrWhiteSpace(textToHighlight) && (startStringIndex != -1)))
                {
                    //There is an issue with trying to highlight multiple columns within the same row.
                    //If we attempt to do this, we highlight everything in that row.
                    if (numCharHighlighted > 1)
                    {
                        textToHighlight = e.DisplayText;
                        startStringIndex = 0;
                    }
                    // Handled takes the helper's return value, so default painting is suppressed
                    // only when the helper reports that it drew; with at most one match the loop
                    // goes on and a later operator may draw again.
                    e.Handled = _highlightSubString(e, textToHighlight, startStringIndex);
                    if (numCharHighlighted > 1)
                    {
                        // With several matches the whole text has already been painted, so further
                        // operators would only repeat it.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Thin wrapper; the helper returns both the match text and its start index in one tuple.
        /// </summary>
        private Tuple<string, int> ProcessFunctionOperator(FunctionOperator functionOperator, RowCellCustomDrawEventArgs e)
        {
            return _getMatchTextFromFunctionOperator(functionOperator, e.Column, e.DisplayText);
        }

        /// <summary>
        /// Example: display text "Alpha Beta" and match text "beta" give the tuple ("beta", 6); a
        /// missing match gives index -1.
        /// </summary>
        private Tuple<string, int> ProcessBinaryOperator(BinaryOperator binaryOperator, RowCellCustomDrawEventArgs e)
        {            
            string textToHighlight = _getMatchTextFromBinaryOperator(binaryOperator, e.Column, e.DisplayText);
            int startStringIndex = GetStartIndexForHighlight(e.DisplayText, textToHighlight);
            return new Tuple<string, int>(textToHighlight, startStringIndex);
        }

        /// <summary>
        /// Evaluates the group's operands in order, and an operand that is neither binary nor
        /// function counts as a miss. AND stops at the first miss and returns null. OR looks past
        /// the first operand only when it missed, and it keeps the last hit. Example: OR over
        /// [miss, hit, hit] returns the third operand's result, while AND over [hit, miss] returns
        /// null.
        /// </summary>
        private Tuple<string,int> ProcessGroupOperator(GroupOperator groupOperator, RowCellCustomDrawEventArgs e)
        {
            int startStringIndex = -1;
            string textToHighlight = null;
            // One flag per operand; operands that are never visited keep false, which the final
            // AND check counts as a failure.
            var operatorResults = new bool[groupOperator.Operands.Count];

            var binaryOperatorOperand = groupOperator.Operands[0] as BinaryOperator;
            if (binaryOperatorOperand != null)
            {
                var result = ProcessBinaryOperator(binaryOperatorOperand, e);
                textToHighlight = result.Item1;
                startStringIndex = result.Item2;
            }

            var functionOperatorOperand = groupOperator.Operands[0] as FunctionOperator;
            if (functionOperatorOperand != null)
            {
                var result = ProcessFunctionOperator(functionOperatorOperand, e);
                textToHighlight = result.Item1;
                startStringIndex = result.Item2;
            }

            // Any group type other than And is treated as Or, including Not.
            var isAndOperator = groupOperator.OperatorType == GroupOperatorType.And;
            var isOrOperator = !isAndOperator;
            operatorResults[0] = startStringIndex != -1;
            if (isAndOperator && !operatorResults[0])
            {
                return null;
            }

            // An OR whose first operand matched skips the loop and keeps the first operand's
            // result.
            if ((isOrOperator && !operatorResults[0]) || isAndOperator)
            {
                for (var i = 1; i < groupOperator.Operands.Count; i ++)
                {
                    string tempTextToHighlight = null;
                    int tempStartStringIndex = -1;
                    var binaryOperator = groupOperator.Operands[i] as BinaryOperator;
                    if (binaryOperator != null)
                    {
                        var result = ProcessBinaryOperator(binaryOperator, e);
                        tempTextToHighlight = result.Item1;
                        tempStartStringIndex = result.Item2;
                    }

                    var functionOperator = groupOperator.Operands[i] as FunctionOperator;
                    if (functionOperator != null)
                    {
                        var result = ProcessFunctionOperator(functionOperator, e);
                        tempTextToHighlight = result.Item1;
                        tempStartStringIndex = result.Item2;
                    }

                    operatorResults[i] = tempStartStringIndex != -1;
                    if (!operatorResults[i])
                    {
                        if (!isAndOperator)
                        {
                            continue;
                        }
                        break; // Dealing with AndOperator. All filters need to match, so we have to quit.
                    }
                    textToHighlight = tempTextToHighlight;
                    startStringIndex = tempStartStringIndex;
                }
            }

            //Dealing with AND Operator (we quit if any filters fail).
            //Or dealing with OR operator and all filters fail. We quit.
            if ((isAndOperator && operatorResults.Any(a => (a == false))) || (isOrOperator && operatorResults.All(a => !a)))
            {
                return null;
            }
            return new Tuple<string, int>(textToHighlight, startStringIndex);
        }

        /// <summary>
        /// Removes double quotes before searching, since the display text is compared without them;
        /// "\"abc\"" is searched as "abc". The comparison ignores case using invariant culture
        /// rules.
        /// </summary>
        private static int GetStartIndexForHighlight(string displayText, string textToHighlight)
        {
            //Attempting to highlight a string which has quotation marks in it will throw an exception.
            var textToUseForMatchHighlight = textToHighlight.Replace("\"", null);
            return displayText.IndexOf(textToUseForMatchHighlight, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// IsNotOperatorType marks negated criteria; the draw handler then highlights the full text
        /// instead of searching for a substring.
        /// </summary>
        private class CriteriaOperatorInfo
        {
            public bool IsNotOperatorType;
            public CriteriaOperator Operator;
        }

        /// <summary>
        /// Holds every criteria operator that applies to one column; the draw handler finds it by
        /// the column's field name.
        /// </summary>
        private class ColumnHighlightingInfo
        {
            public readonly List<CriteriaOperatorInfo> Operators = new List<CriteriaOperatorInfo>();
        }

        #endregion
        #region EditFilter handling

        /// <summary>
        /// Caches a single underlined copy of the filter-panel font and reuses it while family
        /// name, size (within 0.01), style and unit match the base font; otherwise it disposes the
        /// cached copy and builds a new one. The new font's style is Underline alone, so a bold
        /// base font loses bold. Null input returns null.
        /// </summary>
        private Font GetFilterPanelUnderlineFont(Font baseFont)
        {
            if (baseFont == null)
            {
                return null;
            }

            if (_filterPanelUnderlineFont != null)
            {
                if (_filterPanelUnderlineFontFamilyName == baseFont.FontFamily?.Name &&
                    Math.Abs(_filterPanelUnderlineFontSize - baseFont.Size) < 0.01f &&
                    _filterPanelUnderlineFontStyle == baseFont.Style && _filterPanelUnderlineFontUnit == baseFont.Unit)
                {
                    return _filterPanelUnderlineFont;
                }
            }

            _filterPanelUnderlineFont?.Dispose();

            _filterPanelUnderlineFontFamilyName = baseFont.FontFamily?.Name;
            _filterPanelUnderlineFontSize = baseFont.Size;
            _filterPanelUnderlineFontStyle = baseFont.Style;
            _filterPanelUnderlineFontUnit = baseFont.Unit;

            _filterPanelUnderlineFont = new Font(baseFont, FontStyle.Underline);

            return _filterPanelUnderlineFont;
        }

        /// <summary>
        /// Runs only when CustomiseEditFilterButtonLabel is set. It uses the custom label when not
        /// blank and "Edit" otherwise. Normal and disabled states get the panel font, hovered and
        /// pressed share the cached underlined font, and each unset colour falls back to
        /// SystemColors.ControlText.
        /// </summary>
        public void ExtGridView_CustomDrawFilterPanel(object sender, CustomDrawObjectEventArgs e)
        {
            if (!CustomiseEditFilterButtonLabel)
            {
                return;
            }

            var filterPanelInfoArgs = e.Info as GridFilterPanelInfoArgs;
            if (filterPanelInfoArgs == null)
            {
                return;
            }

            filterPanelInfoArgs.CustomizeText = !string.IsNullOrWhiteSpace(CustomLabelForEditFilterButton) ? CustomLabelForEditFilterButton : "Edit";

            //reset filter button's font to default font
            var filterPanelFont = Appearance.FilterPanel.Font;
            filterPanelInfoArgs.CustomizeButtonInfo.Appearance.Font = filterPanelFont;
            filterPanelInfoArgs.CustomizeButtonInfo.AppearanceHovered.Font = GetFilterPanelUnderlineFont(filterPanelFont);
            filterPanelInfoArgs.CustomizeButtonInfo.AppearancePressed.Font = GetFilterPanelUnderlineFont(filterPanelFont);
            filterPanelInfoArgs.CustomizeButtonInfo.AppearanceDisabled.Font = filterPanelFont;

            filterPanelInfoArgs.CustomizeButtonInfo.Appearance.ForeColor = FilterPanelEditButtonDefaultForeColor ?? SystemColors.ControlText;
            filterPanelInfoArgs.CustomizeButtonInfo.AppearanceHovered.ForeColor = FilterPanelEditButtonHoveredForeColor ?? SystemColors.ControlText;
            filterPanelInfoArgs.CustomizeButtonInfo.AppearancePressed.ForeColor = FilterPanelEditButtonPressedForeColor ?? SystemColors.ControlText;
            filterPanelInfoArgs.CustomizeButtonInfo.AppearanceDisabled.ForeColor = FilterPanelEditButtonPressedForeColor ?? SystemColors.ControlText;
        }

        #endregion

        #region CustomiseRowCountText

        /// <summary>
        /// When true, the footer handler replaces the text of a row-count cell for zero or one row;
        /// larger counts keep the normal text.
        /// </summary>
        [DefaultValue("")]
        public bool CustomiseRowCountText { get; set; }

        /// <summary>
        /// Shown for zero rows; a blank value falls back to "0 Items".
        /// </summary>
        [DefaultValue("")]
        public string TextForZeroRows { get; set; }

        /// <summary>
        /// Shown for exactly one row; a blank value falls back to "1 Item".
        /// </summary>
        [DefaultValue("")]
        public string TextForSingleRow { get; set; }

        #endregion

        #region ColoriseRowCountCell

        /// <summary>
        /// When true, the footer handler fills the cell background with FooterCellBackgroundColor
        /// or a translucent default colour.
        /// </summary>
        [DefaultValue("")]
        public bool ColoriseRowCountCell { get; set; }

        #endregion

        /// <summary>
        /// Takes over painting whenever either footer option is on. The fill shrinks the bounds by
        /// 1 pixel on each side and the text by 2 more, so 100x20 bounds give a 98x18 fill and
        /// 94x14 text area. Without colouring the text area is 96x16.
        /// </summary>
        public void ExtGridView_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            if (!CustomiseRowCountText && !ColoriseRowCountCell)
            {
                return;
            }

            if (CustomiseRowCountText)
            {
                // RowCount comes from the sender, so the count matches the view that raised the
                // event.
                int gridCount = ((GridView)sender).RowCount;
                if (gridCount <= 1)
                {
                    e.Info.DisplayText = gridCount == 1
                        ? (!string.IsNullOrWhiteSpace(TextForSingleRow) ? TextForSingleRow : "1 Item")
                        : (!string.IsNullOrWhiteSpace(TextForZeroRows) ? TextForZeroRows : "0 Items");
                }
            }
            
            Rectangle rect = e.Bounds;

            //Set the background colour.
            if (ColoriseRowCountCell)
            {
                var colour = FooterCellBackgroundColor ?? Color.FromArgb(50, 130, 65, 170);
                Brush b = e.Cache.GetSolidBrush(colour);
                rect.Inflate(-1, -1);
                e.Graphics.FillRectangle(b, rect);
            }

            //Draw the text.
            rect.Inflate(-2, -2);

            // An explicitly set FooterCellStringFont wins over the appearance font; the
            // appearance's string format still controls alignment.
            var footerCellStringFont = FooterCellStringFont ?? e.Appearance.GetFont();
            var stringFormat = e.Appearance.GetStringFormat();
            e.Appearance.DrawString(e.Cache, e.Info.DisplayText, rect, footerCellStringFont, stringFormat);

            //Abort any further painting on the footer cell.
            e.Handled = true;

        }

        #region Modified Footer Draw

        //Draws a custom footer cell, including our own colours. Default draw size is a bit visually odd. Valid for group rows only.

        [Browsable(false)]
        public bool UseModifiedRowFooterDraw { get; set; }

        #endregion

        #region Accessors
        
        /// <summary>
        /// Null leaves the base filter-panel height in effect; ExtGridViewInfo.GetFilterPanelHeight
        /// reads this value.
        /// </summary>
        public int? FilterPanelHeight { get; set; }

        /// <summary>
        /// These nullable colours fall back to SystemColors.ControlText in the filter panel handler
        /// when unset.
        /// </summary>
        public Color? FilterPanelEditButtonDefaultForeColor { get; set; }

        public Color? FilterPanelEditButtonHoveredForeColor { get; set; }

        public Color? FilterPanelEditButtonPressedForeColor { get; set; }

        /// <summary>
        /// Null makes the footer handler use its built-in translucent colour.
        /// </summary>
        public Color? FooterCellBackgroundColor { get; set; }

        [CanBeNull]
        public Font FooterCellStringFont { get; set; }        

        #endregion Accessors
        #region Labour Award Grid Settings
        
        public delegate void RequireSaveExtrasEventHandler();

        /// <summary>
        /// Serializable grid settings: columns left out of searching, the grouping layout and panel
        /// visibility flags. Dispose only clears the two lists.
        /// </summary>
        [Serializable]
        public class GridExtras
        {
            public List<string> NonSearchableColumns = new List<string>();
            public List<GroupedColumnInfo> GroupedColumns = new List<GroupedColumnInfo>();
            public bool IsShowingGroupingPanel { get; set; }
            public bool IsShowingAutoFilterRow { get; set; }
            public bool? IsShowInactiveChecked { get; set; }

            public void Dispose()
            {
                NonSearchableColumns.Clear();
                GroupedColumns.Clear();
            }
        }

        /// <summary>
        /// Records enough to rebuild one grouping: the field, its position among grouped columns,
        /// and its sort direction.
        /// </summary>
        [Serializable]
        public class GroupedColumnInfo
        {
            /// <summary>
            /// Fieldname of the grouped column
            /// </summary>
            public string FieldName { get; set; }

            /// <summary>
            /// Group index of the grouped column
            /// </summary>
            public int GroupIndex { get; set; }

            /// <summary>
            /// SortOrder of the grouped column
            /// </summary>
            public DevExpress.Data.ColumnSortOrder ColumnSortOrder { get; set; }
        }

        #endregion

        #region Custom Search Functionality

        /// <summary>
        /// Setters are internal, so only code in this assembly fills in a parse result.
        /// </summary>
        private sealed class LocalAutoFilterParseResult : IAutoFilterParseResult<GridColumn>
        {
            public GridColumn Column { get; internal set; }
            public bool IsValid { get; internal set; }
            public object Value { get; internal set; }
            public ColumnAutoFilterCondition Condition { get; internal set; }
        }
        #endregion

        #region Bindable Message Box

        /// <summary>
        /// Carries the row handle together with the row and visible columns, so the worker's
        /// outcome can be tied back to a grid row.
        /// </summary>
        private class BackGroundWorkerArgs
        {
            public IUIValidatableOnThread Row;
            public int RowHandle;
            public IEnumerable<ExtGridColumn> VisibleColumns;
        }

        /// <summary>
        /// Returns the validation results with the row and its handle, so they can be matched to
        /// the row that was checked.
        /// </summary>
        private struct BackGroundWorkerResult
        {
            internal IEnumerable<IUIValidationResult> Results;
            internal object Row;
            public int RowHandle;
        }
        #endregion

        #region WinForm textbox to control filter as per mask

        public delegate void GetEditMaskEventHandler(object sender, GetEditMaskArgs e);

        /// <summary>
        /// Mask starts null; handlers may assign one for the given column, which cannot be changed
        /// after construction.
        /// </summary>
        public class GetEditMaskArgs
        {
            public GetEditMaskArgs(GridColumn column)
            {
                Column = column;
                Mask = null;
            }
            public GridColumn Column { get; private set; }
            public string Mask { get; set; }
        }

        #endregion

        /// <summary>
        /// Subscribers receive CancelEventArgs and can set Cancel to stop the layout reset.
        /// </summary>
        public delegate void OnResetLayoutEventHandler(System.ComponentModel.CancelEventArgs args);
    }

    /// <summary>
    /// Layout calculations for ExtGridView. _extGridView is null when the view is a plain GridView,
    /// and the footer methods then keep base behaviour.
    /// </summary>
    public class ExtGridViewInfo : GridViewInfo
    {
        /// <summary>
        /// Minimum group footer height in pixels when modified footer drawing is on;
        /// WidthPadForBoldFont is added to each footer cell's width.
        /// </summary>
        private const int DesiredCellHeight = 20;
        public const int WidthPadForBoldFont = 5;

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly ExtGridView _extGridView;

        /// <summary>
        /// ArgumentException, ObjectDisposedException and ExternalException, the last being the
        /// type GDI+ failures surface as, are logged and handled instead of propagating out of
        /// layout.
        /// </summary>
        private static bool IsRecoverableLayoutException(Exception ex)
        {
            return ex is ArgumentException || ex is ObjectDisposedException || ex is ExternalException;
        }

        public ExtGridViewInfo(GridView gridView) : base(gridView)
        {
            _extGridView = gridView as ExtGridView;
        }

        #region Modified Footer Draw
        /// <summary>
        /// Both footer height overrides share one helper, so footer and cell heights stay in step.
        /// </summary>
        public override int GroupFooterHeight
        {
            get
            {
                return GetSafeGroupFooterHeight(base.GroupFooterHeight);
            }
        }

        public override int GroupFooterCellHeight
        {
            get
            {
                return GetSafeGroupFooterHeight(base.GroupFooterCellHeight);
            }
        }

        /// <summary>
        /// With modified drawing on, the measured text height is used with a floor of 20, and the
        /// base height is ignored: text height 13 gives 20 and 24 gives 24. On a recoverable
        /// failure the error is logged and modified drawing is turned off on the view, so later
        /// layouts skip both the measuring and the footer cell adjustments.
        /// </summary>
        private int GetSafeGroupFooterHeight(int baseHeight)
        {
            if (_extGridView == null || !_extGridView.UseModifiedRowFooterDraw)
            {
                return baseHeight;
            }

            if (PaintAppearance?.GroupFooter == null)
            {
                return Math.Max(baseHeight, DesiredCellHeight);
            }

            try
            {
                var textSize = PaintAppearance.GroupFooter.CalcDefaultTextSize();
                return Math.Max(textSize.Height, DesiredCellHeight);
            }
            catch (Exception ex) when (IsRecoverableLayoutException(ex))
            {
                _logger.ErrorException("Recoverable layout exception in ExtGridViewInfo.GetSafeGroupFooterHeight.", ex);
                _extGridView.UseModifiedRowFooterDraw = false;
                return Math.Max(baseHeight, DesiredCellHeight);
            }
        }

        #endregion

        /// <summary>
        /// A set FilterPanelHeight on the view replaces the height the base class would compute.
        /// </summary>
        protected override int GetFilterPanelHeight()
        {
            return _extGridView.FilterPanelHeight ?? base.GetFilterPanelHeight();
        }

        /// <summary>
        /// After the base layout, each footer cell is moved to the footer row's top edge and
        /// widened by WidthPadForBoldFont, keeping its height. A cell at width 60 becomes 65,
        /// leaving room for bold text.
        /// </summary>
        protected override void CalcRowCellsFooterInfo(GridRowFooterInfo fi, GridRowInfo ri)
        {
            base.CalcRowCellsFooterInfo(fi, ri);

            //Change cell Y positions and widths to make the colour count column full height.
            if (_extGridView == null || !_extGridView.UseModifiedRowFooterDraw)
            {
                return;
            }

            foreach (GridFooterCellInfoArgs arg in fi.Cells)
            {
                arg.Bounds = new Rectangle(arg.Bounds.X, fi.Bounds.Y, arg.Bounds.Width + WidthPadForBoldFont, arg.Bounds.Height);
            }
        }
    }
}
