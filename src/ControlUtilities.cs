/*
 * Helpers for DevExpress editor controls. They set an editor's state from its Enabled and ReadOnly
 * flags, reset text, and build the Undo/Cut/Copy/Paste/Clear context menu plus one type-specific
 * extra item. The numeric mask path starts in ApplyRulesToMask, which reads min, max and precision
 * rules and calls BuildMaxMask; ApplyFormatToMask can then adjust that mask for a display format.
 * The Get... mask helpers measure masks and plain number strings the same way, by counting
 * characters around the first '.'. The static ShowSubMenu flag is shared by every caller and only
 * decides whether AddSpecialMenuItems may offer a spelling item. Reflection helpers locate
 * multi-currency amount properties on a data row, and a parent walk finds the enclosing
 * IViewContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraSpellChecker.Native;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls
{
    public static class ControlUtilities
    {
        #region Fields

        /// <summary>
        /// Process-wide switch read by AddSpecialMenuItems; while it is true, no spelling item is
        /// offered for any control.
        /// </summary>
        private static bool _showSubMenu;

        #region Constants

        /// <summary>
        /// In these masks '#' is an optional digit and '0' a required one. The decimal and double
        /// masks allow 13 integer digits and 2 to 6 decimals, the int mask allows 10 digits and the
        /// short mask 5, both without decimals.
        /// </summary>
        private const string _DecimalMaxInputMask = "############0.00####";
        private const string _DoubleMaxInputMask = "############0.00####";
        private const string _IntMaxInputMask = "#########0";
        private const string _ShortMaxInputMask = "####0";

        #endregion

        #endregion

        #region Properties

        public static bool ShowSubMenu
        {
            get { 
                return _showSubMenu;
            }
            set { 
                _showSubMenu = value;
            }
        }

        #endregion

        /// <summary>
        /// Extension for editors that also carry an IControlState. Disabled takes priority over
        /// ReadOnly, so a disabled read-only editor is reported as Disabled.
        /// </summary>
        public static void InitializeTextEditState<TComponent>(this TComponent textEdit) where TComponent : TextEdit, IControlState
        {
            if(!textEdit.Enabled)
                textEdit.CurrentState = ControlState.Disabled;
            else if (textEdit.ReadOnly)
                textEdit.CurrentState = ControlState.ReadOnly;
            else  //Don't set to enabled as it will be in Default mode.
                textEdit.CurrentState = ControlState.Default;
        }

        /// <summary>
        /// Returns true when the control was a masked or plain text box that it resets, and false
        /// otherwise, leaving other controls untouched.
        /// </summary>
        public static bool ResetControlText(Control control)
        {
            // The masked case is tested first; a control that matches it never reaches the TextBox
            // branch below.
            if (control is TextBoxMaskBox)
            {
                TextBoxMaskBox textbox = (TextBoxMaskBox)control;
				textbox.Clear();

				// The owning editor, when present, is cleared again inside BeginUpdate/EndUpdate
				// so its property changes are applied as one batch.
				if (textbox.OwnerEdit != null)
				{
					textbox.OwnerEdit.Properties.BeginUpdate();
					textbox.Clear();
					textbox.OwnerEdit.Properties.EndUpdate();
				}

				// Numeric masks get decimal zero rather than empty text, set on both the mask box
				// and its owner.
				if (textbox.Mask.MaskType == MaskType.Numeric)
				{
					textbox.EditValue = Convert.ToDecimal(0);
					if (textbox.OwnerEdit != null)
					{
						textbox.OwnerEdit.Properties.BeginUpdate();
						textbox.OwnerEdit.EditValue = Convert.ToDecimal(0);
						textbox.OwnerEdit.Properties.EndUpdate();
					}
				}

                return true;
            }

            if (control is TextBox)
            {
                ((TextBox)control).ResetText();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the application skin manager to its Normal skin and points the DevExpress default
        /// look and feel at the skin style named Controls.
        /// </summary>
        public static void SetDefaultSkin()
        {
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Normal;
            UserLookAndFeel.Default.SetSkinStyle("Controls");
        }

        /// <summary>
        /// Rebuilds the menu from scratch on each call, so no items from a previous popup remain.
        /// Each item stores the target control in Tag for its HuxleyMenuManager handler.
        /// </summary>
        public static void ResetMenuItems(DXPopupMenu menu, Control control)
        {
            menu.Items.Clear();
            DXMenuItem undoDXMenuItem = new DXMenuItem(
                "Undo", HuxleyMenuManager.UndoControlInTag);
            undoDXMenuItem.Tag = control;

            DXMenuItem cutDXMenuItem = new DXMenuItem(
                "Cut", HuxleyMenuManager.CutControlInTag);
            // Starts a new group, separating Undo from the editing commands.
            cutDXMenuItem.BeginGroup = true;
            cutDXMenuItem.Tag = control;

            DXMenuItem copyDXMenuItem = new DXMenuItem(
                "Copy", HuxleyMenuManager.CopyControlInTag);
            copyDXMenuItem.Tag = control;

            DXMenuItem pasteDXMenuItem = new DXMenuItem(
                "Paste", HuxleyMenuManager.PasteControlInTag);
            pasteDXMenuItem.Tag = control;

            DXMenuItem clearDXMenuItem = new DXMenuItem(
                "Clear", HuxleyMenuManager.ClearControlInTag);
            clearDXMenuItem.Tag = control;

            // Paste is never disabled here. Cut, Copy and Clear need a non-empty selection; with
            // no text selected all three are off.
            if (control is TextEdit)
            {
                TextEdit te = control as TextEdit;
                undoDXMenuItem.Enabled = te.CanUndo;
                cutDXMenuItem.Enabled = (te.SelectedText.Length > 0);
                copyDXMenuItem.Enabled = (te.SelectedText.Length > 0);
                clearDXMenuItem.Enabled = cutDXMenuItem.Enabled;
            }

            // The mask box exposes its own undo and selection members, so the same rules are
            // applied through those.
            if (control is MaskBox)
            {
                MaskBox te = control as MaskBox;
                undoDXMenuItem.Enabled = te.MaskBoxCanUndo;
                cutDXMenuItem.Enabled = (te.MaskBoxSelectedText.Length > 0);
                copyDXMenuItem.Enabled = (te.MaskBoxSelectedText.Length > 0);
                clearDXMenuItem.Enabled = (te.MaskBoxSelectedText.Length > 0);
			}

			// DateEdit is itself a TextEdit, so this runs after the TextEdit branch above and
			// replaces its selection-based Clear state with the editor's ShowClear setting.
			if (control is DateEdit)
			{
				DateEdit de = control as DateEdit;
				clearDXMenuItem.Enabled = de.Properties.ShowClear;
			}

            // Items are always added in this fixed order, whatever their enabled state.
            menu.Items.Add(undoDXMenuItem);
            menu.Items.Add(cutDXMenuItem);
            menu.Items.Add(copyDXMenuItem);
            menu.Items.Add(pasteDXMenuItem);
            menu.Items.Add(clearDXMenuItem);
        }

        /// <summary>
        /// Adds at most one extra item, chosen by the sender's type, with the first matching branch
        /// winning. The calculator, calendar and search items all invoke the caller's showPopup
        /// handler.
        /// </summary>
        public static void AddSpecialMenuItems(DXPopupMenu menu, Control sender, EventHandler showPopup)
        {
            DXMenuItem menuItem = null;

            if (sender is CalcEdit)
            {
                menuItem = new DXMenuItem("Calculator", showPopup);
                menuItem.BeginGroup = true;
                menuItem.Tag = sender;
            }
            else if (sender is DateEdit)
            {
                menuItem = new DXMenuItem("Calendar", showPopup);
                menuItem.BeginGroup = true;
                menuItem.Tag = sender;
            }
            else if (sender is ExtPopupContainerEdit)
            {
                // A search item appears only when the editor supplies non-empty menu text, and it
                // also gets the Ctrl+L shortcut.
                if (!string.IsNullOrEmpty(((ExtPopupContainerEdit) sender).SearchMenuText))
                {
                    menuItem = new DXMenuItem(((ExtPopupContainerEdit) sender).SearchMenuText, showPopup);
                    menuItem.Shortcut = Shortcut.CtrlL;
                    menuItem.BeginGroup = true;
                    menuItem.Tag = sender;
                }
            }
            else
            {
                // Spelling is offered only when ShowSubMenu is off and the spell checker has a
                // controller registered for the sender's exact runtime type.
                if (sender != null && !ShowSubMenu)
                {
                    Type controlType = sender.GetType();
                    if (SpellCheckTextControllersManager.Default.IsClassRegistered(controlType))
                    {
                        menuItem = new DXMenuItem("Spelling", HuxleyMenuManager.CheckSpellingControlInTag);
                        menuItem.BeginGroup = true;
                        menuItem.Tag = sender;
                    }
                }
            }

            // This runs apart from the branches above. Any TextEdit, including calculator and date
            // editors, hides the whole menu when read-only and shows it otherwise.
            if (sender is TextEdit)
            {
                if (((TextEdit) sender).Properties.ReadOnly)
                    menu.Visible = false;
                else
                    menu.Visible = true;
            }

            if ((menuItem != null))
                menu.Items.Add(menuItem);
        }

        #region Decimal Mask

        /// <summary>
        /// Nullable and plain forms share a mask; any other type yields an empty string.
        /// </summary>
        public static string GetMaximumMask(Type type)
        {
            if (type == typeof(decimal) || type == typeof(decimal?))
                return _DecimalMaxInputMask;
            if (type == typeof(double) || type == typeof(double?))
                return _DoubleMaxInputMask;
            if (type == typeof(int) || type == typeof(int?))
                return _IntMaxInputMask;
            if (type == typeof(short) || type == typeof(short?))
                return _ShortMaxInputMask;
            return string.Empty;
        }

        /// <summary>
        /// Turns every '#' and '0' into 9 to get the largest value the mask admits: "####0" becomes
        /// 99999 and the decimal mask 9999999999999.999999. Any text that then fails to parse
        /// raises an application exception.
        /// </summary>
        public static Decimal GetMaxValueByMask(String mask)
        {
            Decimal returnValue;
            if(!Decimal.TryParse(mask.Replace('#', '9').Replace('0', '9'), out returnValue))
                throw new HuxleyApplicationException(ExceptionCodes.DevParametersInvalidMin);
            return returnValue;
        }

        /// <summary>
        /// Counts characters before the first '.', or the whole length when there is none, so it
        /// works on masks and number strings alike. For example, "####0.00" gives 5 and "-123"
        /// gives 4, since the sign is counted; null gives -1.
        /// </summary>
        public static int GetWholeNumberSize(String mask)
        {
            if (mask == null) return -1;
            if (mask.Contains('.'))
                return mask.IndexOf('.');
            return mask.Length;
        }

        /// <summary>
        /// Counts only '#' and digit characters after the first '.', ignoring suffixes such as "
        /// %%"; "0.00####" gives 6. A mask with no '.' gives 0 and null gives -1.
        /// </summary>
        public static int GetDecimalPrecision(String mask)
        {
            if (mask == null) return -1;
            if (mask.Contains('.'))
                return mask.Substring(mask.IndexOf('.') + 1).ToCharArray().Count(x => x == '#' || (x >= '0' && x <= '9'));
            return 0;
        }

        /// <summary>
        /// Returns 0 when either argument is null.
        /// </summary>
        public static int GetDecimalPrecisionForDisplay(String format, String mask)
        {
            if (mask == null) return 0;
            if (format == null) return 0;
            String myFormat = format.ToUpper();
            // An explicit count after a leading C, N or P wins, case-insensitively, so "n3" gives
            // 3. "N" alone, or "N" followed by non-digits, falls through to the mask.
            if (myFormat.Length >= 1)
            {
                char[] first = myFormat.ToCharArray(0, 1);
                if (first[0] == 'C' || first[0] == 'N' || first[0] == 'P')
                {
                    //test if someone has specified decimal places
                    Int32 outVal = 0;
                    if(myFormat.Length > 1 
                        && int.TryParse(myFormat.Substring(1), out outVal))
                        return outVal;
                }
            }
            // Otherwise the mask decides, and a C or N anywhere in the format caps the count at 2.
            // Format "N" with mask "0.0000" gives 2, while "F" with the same mask gives 4.
            int decimalPlaces = GetDecimalPrecision(mask);
            if (decimalPlaces > 0)
                if (myFormat.Contains('C') || myFormat.Contains('N'))
                    return decimalPlaces >= 2 ? 2 : decimalPlaces;
                else
                    return decimalPlaces;
            return 0;
        }

        /// <summary>
        /// Only int, decimal, short, double and their nullable forms count; long, float and all
        /// other types return false.
        /// </summary>
        public static bool IsTypeHuxleyNumeric(this Type propertyType)
        {
            return propertyType == typeof(int) || propertyType == typeof(decimal) || propertyType == typeof(short) ||
                   propertyType == typeof(double) || propertyType == typeof(Nullable<int>) ||
                   propertyType == typeof(Nullable<decimal>) || propertyType == typeof(Nullable<short>) ||
                   propertyType == typeof(Nullable<double>);
        }

        /// <summary>
        /// Non-numeric types get the mask back unchanged, as does any numeric case where
        /// BuildMaxMask returns an empty string.
        /// </summary>
        public static string ApplyRulesToMask(Type propertyType, IEnumerable<IUIBusinessRuleDescriptor> rules, string controlMask)
        {
            if (IsTypeHuxleyNumeric(propertyType))
            {
                String typeForMinMax = String.Empty;
                String secondaryTypeForMinMax = String.Empty;
                if (propertyType == typeof(int))
                {
                    typeForMinMax = "Integer";
                }
                else if (propertyType == typeof(decimal))
                {
                    typeForMinMax = "Decimal";
                }
                else if (propertyType == typeof(double))
                {
                    typeForMinMax = "Double";
                }
                else if (propertyType == typeof(short))
                {
                    typeForMinMax = "Short";
                }
                else if (propertyType == typeof(Nullable<int>))
                {
                    typeForMinMax = "NullableInteger";
                    secondaryTypeForMinMax = "Integer";

                }
                else if (propertyType == typeof(Nullable<decimal>))
                {
                    typeForMinMax = "NullableDecimal";
                    secondaryTypeForMinMax = "Decimal";
                }
                else if (propertyType == typeof(Nullable<double>))
                {
                    typeForMinMax = "NullableDouble";
                    secondaryTypeForMinMax = "Double";
                }
                else if (propertyType == typeof(Nullable<short>))
                {
                    typeForMinMax = "NullableShort";
                    secondaryTypeForMinMax = "Short";
                }

                // Rule names are built from the type, e.g.
                // "CommonBusinessRules.NullableIntegerMaxValue" for int?.
                String maxValueRule = UIRulesUtility.GetRuleParameter(rules, "CommonBusinessRules." + typeForMinMax + "MaxValue");
                String minValueRule = UIRulesUtility.GetRuleParameter(rules, "CommonBusinessRules." + typeForMinMax + "MinValue");

                // Nullable types also honour the plain type's rules. The larger maximum and the
                // smaller minimum are kept so the mask covers both ranges; maxima of 500 and 1000
                // give 1000.
                if (secondaryTypeForMinMax.Length > 0)
                {
                    String secondaryMax = UIRulesUtility.GetRuleParameter(rules, "CommonBusinessRules." + secondaryTypeForMinMax + "MaxValue");
                    String secondaryMin = UIRulesUtility.GetRuleParameter(rules, "CommonBusinessRules." + secondaryTypeForMinMax + "MinValue");

                    maxValueRule = SelectBroaderNumericParamValue(maxValueRule, secondaryMax);
                    minValueRule = SelectNarrowerNumericParamValue(minValueRule, secondaryMin);
                }

                // With no rule, the mask itself is used as the limit. BuildMaxMask measures it by
                // character counts, so "#########0" yields a 10-digit mask again.
                String maxString = (String.IsNullOrEmpty(maxValueRule) ? controlMask : maxValueRule);
                String minString = (String.IsNullOrEmpty(minValueRule) ? controlMask : minValueRule);

                // The current mask's decimal count becomes the ceiling that BuildMaxMask applies
                // to any precision.
                var currentMaskDecimalPrecision = GetDecimalPrecision(controlMask);

                // -1 means no precision rule; when both rules exist, the larger count is used.
                int decimalPrecisionRule = -1;
                if (UIRulesUtility.RuleExists(rules, "CommonBusinessRules.DecimalPrecision"))
                    decimalPrecisionRule = UIRulesUtility.GetRuleParameter<int>(rules, "CommonBusinessRules.DecimalPrecision", -1);

                int nullableDecimalPrecisionRule = -1;
                if (UIRulesUtility.RuleExists(rules, "CommonBusinessRules.NullableDecimalPrecision"))
                    nullableDecimalPrecisionRule = UIRulesUtility.GetRuleParameter<int>(rules, "CommonBusinessRules.NullableDecimalPrecision", -1);

                decimalPrecisionRule = (decimalPrecisionRule >= nullableDecimalPrecisionRule) ? decimalPrecisionRule : nullableDecimalPrecisionRule;

                String newControlMask = BuildMaxMask(currentMaskDecimalPrecision, decimalPrecisionRule, minString, maxString);

                if (!string.IsNullOrEmpty(newControlMask))
                    controlMask = newControlMask;
            }
            return controlMask;
        }

        /// <summary>
        /// An empty value defers to the other. When both are present, each is parsed, an
        /// unparseable one counting as 0, and the lower is returned: "-100" and "-50" give "-100".
        /// </summary>
        private static string SelectNarrowerNumericParamValue(string min, string secondaryMin)
        {
            if (string.IsNullOrEmpty(min) && string.IsNullOrEmpty(secondaryMin))
                return string.Empty;

            if (!string.IsNullOrEmpty(min) && string.IsNullOrEmpty(secondaryMin))
                return min;

            if (string.IsNullOrEmpty(min) && !string.IsNullOrEmpty(secondaryMin))
                return secondaryMin;

            Decimal minDec ;
            Decimal.TryParse(min, out minDec);
            Decimal secondaryDec;
            Decimal.TryParse(secondaryMin, out secondaryDec);

            Decimal comparison = Math.Min(minDec, secondaryDec);
            return comparison.ToString();                           
        }

        /// <summary>
        /// Same as the minimum selection but keeps the higher value, so "500" and "1000" give
        /// "1000".
        /// </summary>
        private static string SelectBroaderNumericParamValue(string max, string secondaryMax)
        {
            if (string.IsNullOrEmpty(max) && string.IsNullOrEmpty(secondaryMax))
                return string.Empty;

            if (!string.IsNullOrEmpty(max) && string.IsNullOrEmpty(secondaryMax))
                return max;

            if (string.IsNullOrEmpty(max) && !string.IsNullOrEmpty(secondaryMax))
                return secondaryMax;

            Decimal maxDec;
            Decimal.TryParse(max, out maxDec);
            Decimal secondaryDec;
            Decimal.TryParse(secondaryMax, out secondaryDec);

            Decimal comparison = Math.Max(maxDec, secondaryDec);
            return comparison.ToString();                           
        }

        /// <summary>
        /// Builds a numeric mask wide enough for both limits. The whole part has one '#' per digit
        /// of the longer limit, with the last digit a required '0'. The decimal part follows
        /// precisionRule, clamped to maxDecimalPrecision.
        /// </summary>
        public static String BuildMaxMask(int maxDecimalPrecision, int precisionRule, String minString, string maxString)
        {
            // Null limits become empty; no mask is produced only when both are empty.
            if (String.IsNullOrEmpty(maxString) || String.IsNullOrEmpty(minString))
            {
                if (String.IsNullOrEmpty(minString))
                    minString = string.Empty;
                if (String.IsNullOrEmpty(maxString))
                    maxString = string.Empty;
                if (String.IsNullOrEmpty(maxString) && String.IsNullOrEmpty(minString))
                    return string.Empty;
            }

            // A '+' in either limit yields no mask, which leaves the caller's mask in place. A
            // minus on the minimum is dropped so only its digits count.
            if (maxString.Contains('+') || minString.Contains('+'))
                return string.Empty;
            if (minString.Contains('-'))
                minString = minString.Replace("-",string.Empty);

            var maxStringToUse = maxString.Trim();
            // The longer of the two whole parts wins. Min "-500" (3 digits after stripping) and
            // max "99999.99" (5 digits) give "####0".
            if (GetWholeNumberSize(minString) > GetWholeNumberSize(maxString))
                maxStringToUse = minString;

            var maskWholeNumberPart = string.Empty;

            var maxStringWholeNumberSize = GetWholeNumberSize(maxStringToUse);

            if (maxStringWholeNumberSize != -1 && maxStringWholeNumberSize > 0)
                maskWholeNumberPart = "".PadLeft(maxStringWholeNumberSize - 1, '#');

            // Always ends with one '0', so a limit with no whole digits, such as ".5", still gives
            // "0".
            maskWholeNumberPart = maskWholeNumberPart.Trim().PadRight(maskWholeNumberPart.Length + 1, '0');

            var maskDecimalPart = String.Empty;

            var maxStringDecPrecisionSize = GetDecimalPrecision(maxString);
            var minStringDecPrecisionSize = GetDecimalPrecision(minString);

            // A positive rule sets the count; otherwise the larger decimal count of the two limits
            // is used. Any count over maxDecimalPrecision, or a zero when there is no rule,
            // becomes maxDecimalPrecision.
            int decPrecisionToUse = (precisionRule > 0) ? precisionRule : ((maxStringDecPrecisionSize > minStringDecPrecisionSize) ? maxStringDecPrecisionSize : minStringDecPrecisionSize);

            if (decPrecisionToUse > maxDecimalPrecision || (decPrecisionToUse == 0 && precisionRule == -1))
                decPrecisionToUse = maxDecimalPrecision;

            // A positive rule makes every decimal required, and a zero rule removes decimals. With
            // no rule, more than 2 places become two required places plus optional ones: 6 gives
            // "00####", while 2 gives "00".
            if (precisionRule > 0)
                maskDecimalPart = maskDecimalPart.PadRight(decPrecisionToUse, '0');
            else if (precisionRule == 0)
                maskDecimalPart = "";
            else if (decPrecisionToUse > 2)
            {
                maskDecimalPart = maskDecimalPart.PadRight(2, '0');
                maskDecimalPart = maskDecimalPart.PadRight(decPrecisionToUse, '#');
            }
            else
                maskDecimalPart = maskDecimalPart.PadRight(decPrecisionToUse, '0');

            // Continuing the example above with no rule and a 6-place ceiling, "99999.99" has 2
            // places, so the result is "####0.00".
            if (string.IsNullOrEmpty(maskDecimalPart)) return maskWholeNumberPart;
            return maskWholeNumberPart + '.' + maskDecimalPart;
        }

        public static String ApplyFormatToMask(String currentFormat, string controlMask)
        {
            var maskToUse = controlMask;

            if (maskToUse.Contains('.'))
            {
                int decimalPrecisionForDisplay = GetDecimalPrecisionForDisplay(currentFormat, controlMask);
                int decimalPrecision = GetDecimalPrecision(controlMask);

                int wholeNumLength = maskToUse.IndexOf('.');

                var maskArray = maskToUse.ToCharArray();
                // The first decimalPrecisionForDisplay places after '.' become required and the
                // rest optional; "####0.00####" with format "N4" becomes "####0.0000##".
                for (int i = wholeNumLength + 1; i < wholeNumLength + 1 + decimalPrecision; i++)
                {
                    if (i <= (wholeNumLength + decimalPrecisionForDisplay))
                        maskArray[i] = '0';
                    else
                        maskArray[i] = '#';
                }

                maskToUse = new string(maskArray);
            }

            // These tests are case-sensitive, unlike GetDecimalPrecisionForDisplay. The comma is
            // added before the dollar sign, so the result starts with "$,".
            if (currentFormat.Contains('C') || currentFormat.Contains("$") || currentFormat.Contains(","))
            {
                if (!maskToUse.Contains(","))
                    maskToUse = "," + maskToUse;
                if (!maskToUse.Contains("$"))
                    maskToUse = "$" + maskToUse;
            }
            // The Contains checks keep each marker from being added twice when a format such as
            // "C," matches both branches.
            if (currentFormat.Contains('N') || currentFormat.Contains('F') || currentFormat.Contains(","))
            {
                if (!maskToUse.Contains(","))
                    maskToUse = "," + maskToUse;
            }
            if (currentFormat.Contains('P') || currentFormat.Contains('%'))
            {
                if (!maskToUse.Contains("%%"))
                    //only proceed if we don't already have a %
                    maskToUse = maskToUse + " %%";
            }
            return maskToUse;
        }

        #endregion

        #region Multi currency Amounts

        /// <summary>
        /// Returns the property that holds an IUIAmount for a bound column. That is the column's
        /// own property when it is IUIAmount-typed, or, for a decimal column, the property named by
        /// its single MultiCurrencyAmountMappingAttribute. Every other case returns null.
        /// </summary>
        public static PropertyInfo GetIUIAmountPropertyInfo(object row, String boundColumnName)
        {
            if (row == null) return null;

            Type dataType = row.GetType();
            PropertyInfo propertyInfo = dataType.GetProperty(boundColumnName);
            if (propertyInfo == null) return null;
            //check the outright assignment
            if (typeof(IUIAmount).IsAssignableFrom(propertyInfo.PropertyType))
                return propertyInfo;
            if (typeof(decimal) != propertyInfo.PropertyType) return null;
            //propertyType is decimal - check for a mapping attribute
            object[] attributes = propertyInfo.GetCustomAttributes(typeof(MultiCurrencyAmountMappingAttribute), true);
            // Zero mapping attributes and several mapping attributes both return null.
            if (attributes.Length != 1) return null;
            MultiCurrencyAmountMappingAttribute attribute =
                attributes.OfType<MultiCurrencyAmountMappingAttribute>().Single();

            PropertyInfo propertyAmount = dataType.GetProperty(attribute.PropertyName);
            if (propertyAmount == null) return null;
            if (!typeof(IUIAmount).IsAssignableFrom(propertyAmount.PropertyType))
                return null;
            return propertyAmount;
        }

        /// <summary>
        /// Reads the amount from the row by reflection. Every property name takes the same path,
        /// and a value that is not an IUIAmount gives null.
        /// </summary>
        public static IUIAmount GetIUIAmount(PropertyInfo propInfoAmount, object row)
        {
            if (propInfoAmount == null) return null;
            if (row == null) return null;
            switch (propInfoAmount.Name)
            {
                default:
                    IUIAmount amount = propInfoAmount.GetValue(row, null) as IUIAmount;
                    if (amount == null) return null;
                    return amount;
            }
        }

        #endregion

        #region Parent traversal

        /// <summary>
        /// Search up the parent control hierachy for an IViewContainer-derived control.
        /// </summary>
        /// <param name="control">Child control to start search from.</param>
        /// <returns>Parent IViewContainer control if found, null otherwise.</returns>
        public static IViewContainer RecurseParentsToGetIViewContainer(Control control)
        {
            // The starting control is tested before its parents, so a control that is itself an
            // IViewContainer is returned.
            if (control == null) return null;
            do
            {
                IViewContainer iControl = control as IViewContainer;
                if (iControl != null) return iControl;
                control = control.Parent;
            } while (control != null);
            return null;
        }

        #endregion
    }
}
