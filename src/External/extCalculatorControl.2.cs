/*
 * Wraps the DevExpress calculator editor as a currency and number field whose input limits come
 * from business rules on the bound property. ApplyBindingAndFormatting binds EditValue and reads
 * those rules. It stores a minimum, a maximum, negative-sign suppression and a mask in fields.
 * OnKeyDown, OnEditValueChanged and AcceptPopupValue then use those fields to block, revert, round
 * or clamp values, so the limits take effect only after binding has run. Binding conversion errors
 * are shown as a blinky on the nearest IViewContainer, and validation is cancelled so focus stays
 * until a value binds or EditValue is set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Popup;

using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Events;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class extCalculatorControl : CalcEdit, IStandardControl, IBindableAndFormattable, IQAControl, ICanForceDisabled, ICanForceHidden
    {
        /// <summary>
        /// Name of the property that ApplyBindingAndFormatting binds.
        /// IBindableAndFormattable.BoundPropertyName also reports this name.
        /// </summary>
        public const string ControlBindingPropertyName = "EditValue";

        /// <summary>
        /// Created after SetupControl in both constructors. ApplyStyle is called on it after
        /// binding and whenever Enabled changes, so the read-only and mandatory flags set during
        /// binding are shown.
        /// </summary>
        private readonly FieldDisplayState _displayState;

        private string _hoverHelpControlTag = string.Empty;

        /// <summary>
        /// Upper limit read from a MaxValue rule, or worked out from the mask. Null means no upper
        /// limit.
        /// </summary>
        private decimal? _maxValueParam;

        /// <summary>
        /// Lower limit read from a MinValue rule. Null means no lower limit.
        /// </summary>
        private decimal? _minValueParam;

        /// <summary>
        /// Set when a binding error has been shown. While it is true, OnValidating cancels. It is
        /// cleared by every EditValue assignment and by the next completed binding.
        /// </summary>
        private bool _hasShownInvalidMessage;

        /// <summary>
        /// Records that the last binding failed, so that the next successful binding clears the
        /// blinky that the failure showed.
        /// </summary>
        private bool _lastBindingFailed;

        /// <summary>
        /// Tick deadline set in OnEnter. A click before this deadline still selects all the text.
        /// </summary>
        private long _enteredOn;

        /// <summary>
        /// Makes OnVisibleChanged select all only the first time it runs for this instance.
        /// </summary>
        private bool _hasSelectedAll;

        public extCalculatorControl()
        {
            this.InitializeComponent();
            SetupControl();
            _displayState = new FieldDisplayState(this);
        }

        public extCalculatorControl(IContainer container)
        {
            // Adds the control to the container before the designer setup, so the container
            // disposes it along with its other components.
            container.Add(this);

            this.InitializeComponent();
            SetupControl();
            _displayState = new FieldDisplayState(this);
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool CustomStylesEnabled
        {
            get
            {
                return _displayState.CustomStylesEnabled;
            }
            set
            {
                _displayState.CustomStylesEnabled = value;
            }
        }

        /// <summary>
        /// Sets right-aligned currency format "c" for display, edit and mask. Binding with auto
        /// formatting switches the mask to Numeric and may replace these formats.
        /// </summary>
        private void SetupControl()
        {
            if (DesignMode)
            {
                return;
            }

            Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            Properties.Appearance.Options.UseTextOptions = true;
            Properties.LookAndFeel.UseDefaultLookAndFeel = true;
            Properties.LookAndFeel.UseWindowsXPTheme = true;

            // Improving the GD's seriously bad understanding of display formats and edit formats etc
            Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            Properties.DisplayFormat.FormatString = "c";
            Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            Properties.EditFormat.FormatString = "c";
            Properties.EditMask = "c";

            // Goes through the hidden MenuManager property declared below, so the runtime value is
            // not serialized by the designer.
            MenuManager = HuxleyMenuManager.Default;
        }

        protected override void CreateRepositoryItem()
        {
            base.CreateRepositoryItem();
            // Attached each time a repository item is created, so the Tab handler is always on the
            // Properties object this instance uses.
            Properties.KeyDown += Properties_KeyDown;
        }

        private static void Properties_KeyDown(object sender, KeyEventArgs e)
        {
            // Close the popup and send a Tab event for tab events on the popup,
            // so keyboard entry can resume after the whole tab rigmarole 
            // we make use of the fact the the Properties keyevent gets raised 
            // before the control's keyevent, maybe we should make it for the 
            // control event instead?

            if (e.KeyData == Keys.Tab)
            {
                CalcEdit ctrl = sender as CalcEdit;
                if (ctrl != null && ctrl.IsPopupOpen)
                {
                    ctrl.ClosePopup();

                    // Shift+Tab is sent as "+{TAB}" in SendKeys syntax, so focus still moves
                    // backwards; plain Tab moves forwards.
                    string keyChar = (e.Modifiers & Keys.Shift) == Keys.Shift ? "+{TAB}" : "{TAB}";

                    // The popup has already been closed, so the queued Tab reaches the form and
                    // moves focus instead of staying inside the calculator.
                    SendKeys.Send(keyChar);
                }
            }
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            // Uses the nested popup form, which closes itself when Equals is pressed.
            return new PopupCalculatorEditForm(this);
        }

        protected override TextBoxMaskBox CreateMaskBoxInstance()
        {
            TextBoxMaskBox mb = base.CreateMaskBoxInstance();
            // The wheel handler marks every wheel event as handled, so the editor's own wheel
            // handling does not run on the text box.
            mb.MouseWheel += maskBox_MouseWheel;
            return mb;
        }

        private static void maskBox_MouseWheel(object sender, MouseEventArgs e)
        {
            ((DXMouseEventArgs)e).Handled = true;
        }

        protected override void OnMaskBox_GotFocus(object sender, EventArgs e)
        {
            base.OnMaskBox_GotFocus(sender, e);
            // Refreshes the text on focus gain and loss. The trailing-point trim in
            // UpdateMaskBoxDisplayText applies only while unfocused, so it is undone on focus.
            UpdateMaskBoxDisplayText();
        }

        protected override void OnMaskBox_LostFocus(object sender, EventArgs e)
        {
            base.OnMaskBox_LostFocus(sender, e);
            UpdateMaskBoxDisplayText();
        }

        /// <summary>
        /// Runs after the base class stores the calculator result. It rounds the result to the mask
        /// precision and then clamps it to the limits. Only decimal results are rounded or clamped.
        /// The checks compare the raw val, not the rounded EditValue.
        /// </summary>
        protected override void AcceptPopupValue(object val)
        {
            base.AcceptPopupValue(val);

            // Round the calculated result to the precision allowed by the mask.
            if (!string.IsNullOrEmpty(_controlMask))
            {
                int decimalPointIndex = _controlMask.IndexOf('.');
                // A mask without a decimal point gives no precision, so the result is kept as
                // calculated.
                if (decimalPointIndex != -1)
                {
                    int precision = ControlUtilities.GetDecimalPrecision(_controlMask);
                    if (val is decimal)
                    {
                        // AwayFromZero rounds the midpoint up in size. For example, 12.345 at
                        // precision 2 becomes 12.35, where the default banker's rounding would
                        // give 12.34.
                        EditValue = Math.Round(Convert.ToDecimal(val), precision, MidpointRounding.AwayFromZero);
                    }
                }
            }

            // Clamp the calculated result to the allowed range.
            if (_maxValueParam != null && val is decimal && Convert.ToDecimal(val) > _maxValueParam.Value)
            {
                // For example, with a maximum of 100 a popup result of 150 becomes 100.
                EditValue = _maxValueParam.Value;
                // A value above the maximum is not also checked against the minimum.
                return;
            }

            if (_minValueParam != null && val is decimal && Convert.ToDecimal(val) < _minValueParam.Value)
            {
                EditValue = _minValueParam.Value;
            }
        }

        #region IQAControl Implementation (5)

        public StandardControlType ControlType
        {
            get { return StandardControlType.BlinkyCalculatorControl; }
        }

        /// <summary>
        ///     Gets or sets the hover help control tag.
        /// </summary>
        [DefaultValue("")]
        [System.ComponentModel.Browsable(true), Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        public string HoverHelpControlTag
        {
            get
            {
                return _hoverHelpControlTag;
            }
            set
            {
                _hoverHelpControlTag = value;
            }
        }

        #endregion IQAControl Implementation

        /// <summary>
        /// When true, OnEditValueChanged no longer reverts typed values that are out of range.
        /// AcceptPopupValue does not read this flag, so popup results are still clamped.
        /// </summary>
        [System.ComponentModel.Browsable(true), Description("Set this to true if you want your blinky to show instead of restricting the input."), DefaultValue(false)]
        public bool DisableMinMaxValue
        {
            get;
            set;
        }

        /// <summary>
        /// Tells whether any digit comes before the caret. OnKeyDown uses this to decide whether a
        /// minus means subtraction or a sign.
        /// </summary>
        private static bool HasAnyDigit(string str, int length)
        {
            return str.Substring(0, length).Any(char.IsDigit);
        }

        /// <summary>
        /// Reverts a new value to OldEditValue when it breaks the sign, minimum or maximum rule.
        /// Properties events are locked during the revert so it does not start a nested change. For
        /// example, with a minimum of 0, typing -5 restores the previous value.
        /// </summary>
        protected override void OnEditValueChanged()
        {
            Properties.LockEvents();

            // don't allow negative numbers to be typed (because of a hyphen) if _suppressNegativeSign is on (but allow clearing the input!).
            if (_suppressNegativeSign && Value < 0)
            {
                base.EditValue = OldEditValue;
            }
            // don't allow value to be lower than minValue.
            else if (_minValueParam != null && !DisableMinMaxValue && Value < _minValueParam)
            {
                base.EditValue = OldEditValue;
            }
            // don't allow value to be higher than maxValue.
            else if (_maxValueParam != null && !DisableMinMaxValue && Value > _maxValueParam)
            {
                base.EditValue = OldEditValue;
            }

            // Events are unlocked before the base call so the normal change notification is still
            // raised once.
            Properties.UnLockEvents();
            base.OnEditValueChanged();
        }

        /// <summary>
        /// Key handling runs in a fixed order. Minus is blocked first when negatives are
        /// suppressed. While the popup is open, keys pass straight through. Operator keys open the
        /// popup. Minus after a digit opens it as subtraction. Space, Return and '=' open it
        /// without passing the key on. Any other key goes to the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Don't allow negative sign to be typed if _suppressNegativeSign is on
            if (_suppressNegativeSign)
            {
                // OemMinus and Subtract are the main-keyboard and keypad minus keys. Blocking both
                // stops a sign from being typed.
                if (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    return;
                }
            }

            // If the popup window is open, we need to maintain the windows default behaviours, but handle
            // the escape key. Unfortunately, the default behaviour is to close the popup, but leave the
            // underlying modal window open. We must close the underlying modal window.
            if (IsPopupOpen)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // CancelPopup discards the calculator value before the base class handles the
                    // Escape.
                    CancelPopup();
                }

                base.OnKeyDown(e);
                return;
            }

            // We auto-open the popup when any of these characters are detected
            if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Multiply || e.KeyCode == Keys.D8 && e.Shift || e.KeyCode == Keys.Divide ||
                e.KeyCode == Keys.Oemplus && e.Shift || e.KeyCode == Keys.OemQuestion)
            {
                // Opens the calculator first, then lets the base class process the same key.
                ShowPopup();
                base.OnKeyDown(e);
                return;
            }

            // OemMinus with Shift is excluded, so only a plain minus is treated as a sign or
            // subtraction.
            if (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus && !e.Shift)
            {
                // If there character is anything other then at the first position, and there are already numbers, activate the calculator
                if (SelectionStart > 0)
                {
                    // For example, with Text "12" and the caret at 2, minus opens the calculator
                    // as subtraction. With the caret at 0 the key is not treated as subtraction.
                    if (HasAnyDigit(Text, SelectionStart))
                    {
                        ShowPopup();
                        base.OnKeyDown(e);
                        return;
                    }
                }
            }
            else if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return || e.KeyCode == Keys.Oemplus)
            {
                // Return here skips base.OnKeyDown, so Space, Return and '=' only open the popup.
                ShowPopup();
                return;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Applies the style again so the field's look follows the new Enabled state.
            _displayState.ApplyStyle();
        }

        #region IQAControl Members

        [DefaultValue(null)]
        public string QAControlTag
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool QAUseNameAsTag
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool IsBlinkyVisible
        {
            get;
            set;
        }

        [DefaultValue(0)]
        public int BlinkyType
        {
            get;
            set;
        }

        [DefaultValue(null)]
        public string BlinkyMessage
        {
            get;
            set;
        }

        public QAControlName QAControlType
        {
            get
            {
                return QAControlName.calcControl;
            }
        }

        #endregion IQAControl Members

        #region IBindable Members

        [DefaultValue(null), Browsable(true), Category("Huxley")]
        public string BindingControlSource
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool SuppressAutoFormatting
        {
            get;
            set;
        }

        /// <summary>
        /// Explicit implementation that reports the same property name used when creating the
        /// Binding.
        /// </summary>
        string IBindableAndFormattable.BoundPropertyName
        {
            get
            {
                return ControlBindingPropertyName;
            }
        }

        #endregion

        #region IBindableAndFormattable Members

        /// <summary>
        /// When InvalidateBinding returns false, the method returns without rebinding or restyling.
        /// Otherwise it adds the binding. If the property exists and auto formatting is allowed, it
        /// sets numeric formats, the culture, the mask, the limits and the mandatory and null-input
        /// flags from the rules. It finishes with ApplyStyle.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!DataBindings.InvalidateBinding(ControlBindingPropertyName, objectToBindTo, propertyToBind))
            {
                return;
            }

            if (objectToBindTo != null)
            {
                // With formatting enabled, conversion errors are reported through BindingComplete
                // rather than thrown. bind_BindingComplete depends on this.
                var bind = new Binding(ControlBindingPropertyName, objectToBindTo, propertyToBind, true);
                bind.BindingComplete += bind_BindingComplete;
                DataBindings.Add(bind);

                var prop = objectToBindTo.GetType().GetProperty(propertyToBind);
                if (prop == null)
                {
                    // The binding remains, but with no public property of that name the rules,
                    // formats and ApplyStyle are all skipped.
                    return;
                }

                if (!SuppressAutoFormatting)
                {
                    // Cleared here so that only the rules of this binding turn negative
                    // suppression back on.
                    _suppressNegativeSign = false;

                    // Apply default (hard coded) formatting first,
                    // Formatting can be overridden afterwards

                    if (prop.PropertyType == typeof(int) || prop.PropertyType == typeof(decimal) || prop.PropertyType == typeof(double) ||
                        prop.PropertyType == typeof(short) || prop.PropertyType == typeof(IUIAmount) || prop.PropertyType == typeof(IUIMutableAmount))
                    {
                        Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;

                        // This seems to be necessary to make it work
                        Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        Properties.Mask.MaskType = MaskType.Numeric;
                        Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        Properties.Appearance.Options.UseTextOptions = true;
                    }

                    // The currency property is found next. For a decimal, it is the related amount
                    // property; for amount types, it is the property itself. The amount's culture
                    // then sets the mask culture, so its symbols match the amount.
                    PropertyInfo currencyProp = null;
                    if (prop.PropertyType == typeof(decimal))
                    {
                        currencyProp = ControlUtilities.GetIUIAmountPropertyInfo(objectToBindTo, propertyToBind);
                    }
                    else if (prop.PropertyType == typeof(IUIAmount) || prop.PropertyType == typeof(IUIMutableAmount))
                    {
                        currencyProp = prop;
                    }

                    if (currencyProp != null)
                    {
                        var amount = ControlUtilities.GetIUIAmount(currencyProp, objectToBindTo);
                        if (amount != null)
                        {
                            Properties.Mask.Culture = CultureHelper.GetCultureInfo(amount);
                        }
                    }

                    // Starting mask chosen by property type. Rules and the designer format later
                    // narrow it.
                    string mask = ControlUtilities.GetMaximumMask(prop.PropertyType);

                    var rules = (objectToBindTo as IUIObject)?.GetObjectRules();

                    // Rules for the exact runtime type are used first. If none match, rules
                    // declared on its subclasses are used. When rules is null, propertyRules stays
                    // null and no rule is applied.
                    var propertyRules = rules?.Where(x => x.PropertyName == propertyToBind && x.ObjectType == objectToBindTo.GetType());
                    if (propertyRules?.Count() == 0)
                    {
                        propertyRules = rules?.Where(x => x.PropertyName == propertyToBind && x.ObjectType.IsSubclassOf(objectToBindTo.GetType()));
                    }

                    // Copies the read-only setting so ApplyStyle reflects it.
                    _displayState.IsReadOnly = Properties.ReadOnly;

                    if (propertyRules != null && propertyRules.Count() != 0)
                    {
                        // The type name builds the rule names. For example, decimal gives
                        // "CommonBusinessRules.DecimalMinValue". Types not listed, such as the
                        // amount interfaces, leave it empty.
                        string typeString = string.Empty;

                        if (prop.PropertyType == typeof(int))
                        {
                            typeString = "Integer";
                        }
                        else if (prop.PropertyType == typeof(decimal))
                        {
                            typeString = "Decimal";
                        }
                        else if (prop.PropertyType == typeof(double))
                        {
                            typeString = "Double";
                        }
                        else if (prop.PropertyType == typeof(short))
                        {
                            typeString = "Short";
                        }
                        else if (prop.PropertyType == typeof(int?))
                        {
                            typeString = "NullableInteger";
                        }
                        else if (prop.PropertyType == typeof(decimal?))
                        {
                            typeString = "NullableDecimal";
                        }
                        else if (prop.PropertyType == typeof(double?))
                        {
                            typeString = "NullableDouble";
                        }
                        else if (prop.PropertyType == typeof(short?))
                        {
                            typeString = "NullableShort";
                        }

                        _displayState.IsMandatory = UIRulesUtility.RuleExists(propertyRules, "CommonBusinessRules." + typeString + "NotZero");

                        string minValue = UIRulesUtility.GetRuleParameter(propertyRules, "CommonBusinessRules." + typeString + "MinValue");

                        decimal minValueOut;

                        if (!string.IsNullOrEmpty(minValue) && decimal.TryParse(minValue, out minValueOut))
                        {
                            // A minimum of "0" suppresses the minus key and sets the minimum to 0.
                            // A minimum of "-10" allows negatives and sets it to -10. Parsing uses
                            // the current culture.
                            _suppressNegativeSign = minValueOut >= 0;
                            _minValueParam = minValueOut;
                        }

                        // A NotNegative rule can still turn on suppression when there is no
                        // minimum or it is negative.
                        if (!_suppressNegativeSign)
                        {
                            _suppressNegativeSign = UIRulesUtility.RuleExists(propertyRules, "CommonBusinessRules." + typeString + "NotNegative");
                        }

                        string maxValue = UIRulesUtility.GetRuleParameter(propertyRules, "CommonBusinessRules." + typeString + "MaxValue");

                        decimal maxValueOut;

                        if (!string.IsNullOrEmpty(maxValue) && decimal.TryParse(maxValue, out maxValueOut))
                        {
                            _maxValueParam = maxValueOut;
                        }

                        // When no MaxValue rule is found and the mask is numeric, the largest
                        // value the mask can hold becomes the maximum.
                        if (Properties.Mask.MaskType == MaskType.Numeric && _maxValueParam == null && !string.IsNullOrEmpty(mask))
                        {
                            _maxValueParam = ControlUtilities.GetMaxValueByMask(mask);
                        }

                        mask = ControlUtilities.ApplyRulesToMask(prop.PropertyType, propertyRules, mask);

                        Properties.AllowNullInput = DefaultBoolean.True; // Only allow null input on a nullable type.
                        if (prop.PropertyType.IsGenericType)
                        {
                            if (prop.PropertyType.GetGenericTypeDefinition() != typeof(Nullable<>))
                            {
                                // Generic types other than Nullable<> do not allow null input.
                                Properties.AllowNullInput = DefaultBoolean.False;
                            }
                        }
                        else if (prop.PropertyType != typeof(Nullable))
                        {
                            Properties.AllowNullInput = DefaultBoolean.False;
                        }
                    }

                    if (!string.IsNullOrEmpty(mask))
                    {
                        if (string.IsNullOrEmpty(DesignerFormat))
                        {
                            string format = Properties.DisplayFormat.FormatString.ToUpper();
                            if (Properties.Mask.UseMaskAsDisplayFormat)
                            {
                                format = Properties.Mask.EditMask.ToUpper();
                            }
                            // DesignerFormat is taken the first time only, uppercased. It comes
                            // from the edit mask if that mask is already used as the display
                            // format.
                            DesignerFormat = format;  // This allows us to just update the mask values on controls and recalculate the format string the next time around.
                        }

                        mask = ControlUtilities.ApplyFormatToMask(DesignerFormat, mask);

                        // The mask now drives both display and editing, so the display format
                        // strings set earlier no longer decide what is shown.
                        Properties.Mask.UseMaskAsDisplayFormat = true;
                        Properties.Mask.EditMask = mask;
                        Properties.EditFormat.FormatString = mask;

                        // Precision is only ever raised here, so an earlier, larger precision is
                        // kept.
                        int precision = ControlUtilities.GetDecimalPrecisionForDisplay(DesignerFormat, mask);
                        if (Properties.Precision < precision)
                        {
                            Properties.Precision = precision;
                        }
                        // Stored for AcceptPopupValue, which rounds popup results to this mask's
                        // decimal places.
                        _controlMask = mask;
                    }
                }
            }

            _displayState.ApplyStyle();
        }
        #endregion

        /// <summary>
        /// Format captured once in ApplyBindingAndFormatting. It is reused on every later binding
        /// instead of the mask that the method itself writes.
        /// </summary>
        private string DesignerFormat { get; set; }

        /// <summary>
        /// Last mask applied by binding. It stays null until then, so no rounding happens before
        /// binding.
        /// </summary>
        string _controlMask { get; set; }

        /// <summary>
        /// When true, typing a minus and any negative value are refused. It is set from MinValue or
        /// NotNegative rules.
        /// </summary>
        private bool _suppressNegativeSign { get; set; }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            set
            {
                // Any assigned value, whether from code or from the binding, lifts the block that
                // OnValidating applies after an error.
                _hasShownInvalidMessage = false;
                base.EditValue = value;
            }
        }

        /// <summary>
        /// While unfocused, with a mask ending in optional decimals ".#", a trailing point is
        /// hidden. For example, "12." is shown as "12". The code first turns ". " into a space,
        /// then drops a final point.
        /// </summary>
        protected override void UpdateMaskBoxDisplayText()
        {
            base.UpdateMaskBoxDisplayText();

            // Remove trailing decimal point because it seems pointless, and we already add that to the edit mask.

            if (IsMaskBoxAvailable
                && Properties.Mask.EditMask.Contains(".#")
                && !MaskBox.Focused
                && MaskBox.EditText.EndsWith("."))
            {
                // this is to help with trimming for the Masked internals.
                if (MaskBox.MaskBoxText.Contains(". "))
                {
                    MaskBox.OverrideDisplayText(MaskBox.MaskBoxText.Replace(". ", " "));
                }

                if (MaskBox.MaskBoxText.EndsWith("."))
                {
                    MaskBox.OverrideDisplayText(MaskBox.MaskBoxText.Substring(0, MaskBox.MaskBoxText.Length - 1));
                }
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // Cancelling keeps focus in the field while the error blinky from bind_BindingComplete
            // is showing.
            if (_hasShownInvalidMessage)
            {
                e.Cancel = true;
                return;
            }

            base.OnValidating(e);
        }

        /// <summary>
        /// For an InvalidAmountFormat error, shows the localized "Numeric" message on the nearest
        /// view, sets both flags, refocuses the field and cancels. A later success after a failure
        /// clears a non-empty blinky. Both flags are reset on every other completion.
        /// </summary>
        private void bind_BindingComplete(object sender, BindingCompleteEventArgs e)
        {
            if (e.BindingCompleteState == BindingCompleteState.Exception && e.Exception is HuxleyDataException)
            {
                var ex = e.Exception as HuxleyDataException;

                if (ex.ExceptionCode == ExceptionCodes.InvalidAmountFormat)
                {
                    IViewContainer view = FindContainer(this);
                    if (view != null)
                    {
                        string numericErrorMessage = ex.ExceptionCode.GetLocalisedText(view.Controller.ProductProfile, "Numeric");
                        view.SetBlinkyMessage(this, numericErrorMessage, Severity.Error);
                        _hasShownInvalidMessage = true;
                        _lastBindingFailed = true;
                        Focus();
                    }

                    // Cancel is set even when no view is found. In that case the flags stay false
                    // and validation is not blocked.
                    e.Cancel = true;
                    return;
                }
            }

            if (_lastBindingFailed
                && e.BindingCompleteState == BindingCompleteState.Success
                && !string.IsNullOrEmpty(BlinkyMessage))
            {
                IViewContainer view = FindContainer(this);
                if (view != null)
                {
                    view.ClearBlinky(this);
                }
            }

            _lastBindingFailed = false;
            _hasShownInvalidMessage = false;
        }

        /// <summary>
        /// Walks up the parent chain recursively. It returns the first control that implements
        /// IViewContainer, or null at the top.
        /// </summary>
        private static IViewContainer FindContainer(Control control)
        {
            if (control == null)
            {
                return null;
            }

            var container = control as IViewContainer;
            return container != null ? container : FindContainer(control.Parent);
        }

        /// <summary>
        /// Returns true for every invalid value without looking at the exception.
        /// </summary>
        protected override bool OnInvalidValue(Exception sourceException)
        {
            return true;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // big fix to whack select all in to resolve problems with it not working when it gets focus by tabbing.
            if (CanFocus)
            {
                // SelectAll runs only when the control can take focus.
                SelectAll();
            }

            // A tick is 100 ns, so 1,000,000 ticks is 0.1 s. A click within that window after
            // entering also selects all, so the click that gave focus does not undo the selection.
            _enteredOn = DateUtility.NowForClient().Ticks + 1000000;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (CanFocus)
            {
                SelectAll();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // For example, entering at tick T sets the deadline to T+1,000,000. A click at
            // T+500,000 selects all; a click at T+2,000,000 does not.
            if (_enteredOn > DateUtility.NowForClient().Ticks)
            {
                if (CanFocus)
                {
                    SelectAll();
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Selects all on the first visibility change only; later show and hide cycles keep the
            // user's selection.
            if (!_hasSelectedAll)
            {
                SelectAll();
                _hasSelectedAll = true;
            }
        }

        /// <summary>
        /// Hides the base property only to mark it Hidden for serialization, so designer code never
        /// writes it. SetupControl sets it at runtime.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new IDXMenuManager MenuManager
        {
            get
            {
                return base.MenuManager;
            }
            set
            {
                base.MenuManager = value;
            }
        }

        /// <summary>
        /// Passed to the ForceEnabledState component created in InitializeComponent, which has this
        /// control as its target.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get
            {
                return _forceEnabledState.ForceDisabled;
            }
            set
            {
                _forceEnabledState.ForceDisabled = value;
            }
        }

        /// <summary>
        /// Passed to the ForceVisibleState component, which also has this control as its target.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get
            {
                return _forceVisibleState.ForceHidden;
            }
            set
            {
                _forceVisibleState.ForceHidden = value;
            }
        }
    }

    /// <summary>
    /// Handler signature taking the sender and a NewRepositoryItemArgs, declared at namespace
    /// level.
    /// </summary>
    public delegate void OnCreatedNewRepositoryItemHandler(object sender, NewRepositoryItemArgs e);
}
