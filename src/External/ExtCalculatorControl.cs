/*
 * Wraps the DevExpress calculator editor as a numeric field whose format, mask, sign rule and
 * range come from the type and business rules of the property it is bound to.
 * ApplyBindingAndFormatting builds the data binding, reads the property's type and rules, and
 * stores a minimum, a maximum and a no-negative flag. OnEditValueChanged, OnKeyDown and
 * AcceptPopupValue then enforce those by reverting, swallowing keys or clamping. Out-of-range
 * binding errors are caught in the BindingComplete handler, which shows a container message and
 * sets a flag that makes OnValidating cancel until EditValue is assigned again. Operator keys,
 * Enter and Space open the calculator popup, and entering the field, double-clicking it, or
 * clicking it right after entry selects all its text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtCalculatorControl : CalcEdit, IStandardControl, IBindableAndFormattable, IQAControl, ICanForceDisabled, ICanForceHidden, ISupportInitialize, IInputControlState
    {
        /// <summary>
        /// Used by ApplyBindingAndFormatting both to invalidate an earlier binding and to create
        /// the new one, and returned as IBindableAndFormattable.BoundPropertyName.
        /// </summary>
        public const string ControlBindingPropertyName = "EditValue";

        private string _hoverHelpControlTag = string.Empty;
        /// <summary>
        /// Created at the end of the constructor, after InitializeComponent and SetupControl, so
        /// members that forward to it cannot be used before then.
        /// </summary>
        private FieldDisplayState _displayState;
        /// <summary>
        /// Upper-cased display format or edit mask, captured on the first binding that produces a
        /// mask; later bindings reuse it instead of reading back the formats this control has
        /// already overwritten.
        /// </summary>
        private string DesignerFormat { get; set; }
        /// <summary>
        /// Last mask written by ApplyBindingAndFormatting; AcceptPopupValue reads its decimal
        /// places to round popup results.
        /// </summary>
        private string _controlMask { get; set; }
        /// <summary>
        /// Range bounds taken from MaxValue/MinValue rules or from the mask size; null means no
        /// bound, and both are reset on each auto-formatted binding.
        /// </summary>
        private decimal? _maxValueParam;
        private decimal? _minValueParam;
        /// <summary>
        /// Set once an out-of-range binding error has shown a message; while true OnValidating
        /// cancels, and any EditValue assignment or later binding completion clears it.
        /// </summary>
        private bool _hasShownInvalidMessage;
        /// <summary>
        /// Remembers a failed binding so the next successful one can clear the message it left.
        /// </summary>
        private bool _lastBindingFailed;
        /// <summary>
        /// True when the rules forbid negatives; minus keys are then swallowed and negative values
        /// reverted.
        /// </summary>
        private bool _suppressNegativeSign { get; set; }
        private System.ComponentModel.IContainer components;
        private ExtRepositoryItemCalcEdit fProperties;
        /// <summary>
        /// Created in InitializeComponent with the components container and pointed at this
        /// control; ForceDisabled and ForceHidden forward to them.
        /// </summary>
        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;

        /// <summary>
        /// Forwards to the display state, which exists only once the constructor has finished.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        public bool CustomStylesEnabled { get { return _displayState.CustomStylesEnabled; } set { _displayState.CustomStylesEnabled = value; } }

        /// <summary>
        /// Type name reported to the DevExpress editor framework for this editor.
        /// </summary>
        public override string EditorTypeName
        {
            get
            {
                return "ExtCalculatorControl";
            }
        }

        /// <summary>
        /// After the base refresh, hides a trailing decimal point when the mask has optional
        /// decimals and the box is not focused. Example: edit text "12." shows as "12"; if the box
        /// text holds a point followed by a space, that pair becomes one space first, then any
        /// point left at the end is cut off. Only the shown text changes, not the value.
        /// </summary>
        protected override void UpdateMaskBoxDisplayText()
        {
            base.UpdateMaskBoxDisplayText();
            if (IsMaskBoxAvailable && Properties.Mask.EditMask.Contains(".#"))
            {
                if (!MaskBox.Focused && MaskBox.EditText.EndsWith("."))
                {
                    if(MaskBox.MaskBoxText.Contains(". "))
                    {
                        MaskBox.OverrideDisplayText(MaskBox.MaskBoxText.Replace(". ", " "));
                    }
                    if (MaskBox.MaskBoxText.EndsWith("."))
                    {
                        MaskBox.OverrideDisplayText(MaskBox.MaskBoxText.Substring(0, MaskBox.MaskBoxText.Length-1));
                    }
                   
                }
            }
        }

        /// <summary>
        /// Refreshing on both focus changes makes the trimming above apply when leaving and drop
        /// away on entering, because it is skipped while focused.
        /// </summary>
        protected override void OnMaskBox_GotFocus(object sender, EventArgs e)
        {
            base.OnMaskBox_GotFocus(sender, e);
            this.UpdateMaskBoxDisplayText();
        }

        protected override void OnMaskBox_LostFocus(object sender, EventArgs e)
        {
            base.OnMaskBox_LostFocus(sender, e);
            this.UpdateMaskBoxDisplayText();
        }

        /// <summary>
        /// Accepts the popup result, then rounds it to the mask's decimal places and clamps it to
        /// the stored range, touching only decimal values. Example: if the mask yields two digits
        /// and the maximum is 100, a popup value 100.456m first becomes 100.46, then, since the raw
        /// 100.456 exceeds 100, EditValue becomes 100. Both checks test the raw val, not the
        /// rounded one.
        /// </summary>
        protected override void AcceptPopupValue(object val)
        {
            base.AcceptPopupValue(val);
            //update the calculator value to the correct precision
            if (!string.IsNullOrEmpty(this._controlMask) && this._controlMask.IndexOf('.') != -1)
            {
                int digits = ControlUtilities.GetDecimalPrecision(this._controlMask);
                if (val is decimal)
                {
                    EditValue =(Math.Round(Convert.ToDecimal(val), digits, MidpointRounding.AwayFromZero));
                }
            }
            
            // This clamp does not consult DisableMinMaxValue, unlike OnEditValueChanged.
            if (_maxValueParam.HasValue && val is decimal &&  Convert.ToDecimal(val) > _maxValueParam.Value)
            {
                EditValue = _maxValueParam.Value;
            }
            else if (_minValueParam.HasValue && val is decimal && Convert.ToDecimal(val) < _minValueParam.Value)
            {
                EditValue = _minValueParam.Value;
            }
        }

        /// <summary>
        /// Runs once before the first instance is built and registers the editor through an
        /// extension method on the default DevExpress registration info.
        /// </summary>
        static ExtCalculatorControl()
        {
            EditorRegistrationInfoExtensions.RegisterExtCalculator(EditorRegistrationInfo.Default);
        }

        /// <summary>
        /// Order matters: InitializeComponent builds the container and force-state helpers,
        /// SetupControl sets the currency defaults, and the display state comes last.
        /// </summary>
        public ExtCalculatorControl() : base()
        {
            InitializeComponent();
            SetupControl();
            _displayState = new FieldDisplayState(this);
        }

        /// <summary>
        /// Adds the control to a designer container so it is disposed along with it.
        /// </summary>
        public ExtCalculatorControl(IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// Skipped in design mode; otherwise sets right alignment, the default look and feel,
        /// currency ("c") display and edit formats and mask, and the shared menu manager.
        /// ApplyBindingAndFormatting may later replace the mask and formats.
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
            Properties.DisplayFormat.FormatType = FormatType.Numeric;
            Properties.DisplayFormat.FormatString = "c";
            Properties.EditFormat.FormatType = FormatType.Numeric;
            Properties.EditFormat.FormatString = "c";
            Properties.EditMask = "c";
            MenuManager = HuxleyMenuManager.Default;
        }

        /// <summary>
        /// Supplies the custom popup form, handing it this editor.
        /// </summary>
        protected override PopupBaseForm CreatePopupForm()
        {
            return new ExtCalculatorPopupForm(this);
        }

        /// <summary>
        /// Hooks the wheel on each new mask box so scrolling never changes the value.
        /// </summary>
        protected override TextBoxMaskBox CreateMaskBoxInstance()
        {
            TextBoxMaskBox maskBox = base.CreateMaskBoxInstance();
            maskBox.MouseWheel += maskBox_MouseWheel;
            return maskBox;
        }

        /// <summary>
        /// The args are cast to DXMouseEventArgs to reach Handled, which stops the wheel from
        /// reaching the editor.
        /// </summary>
        private static void maskBox_MouseWheel(object sender, MouseEventArgs e)
        {
            ((DevExpress.Utils.DXMouseEventArgs)(e)).Handled = true;
        }

        public StandardControlType ControlType
        {
            get 
            {
                return StandardControlType.ExtCalcEdit;
            }
        }

        [Browsable(true)]
        [System.ComponentModel.Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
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

        /// <summary>
        /// True if any of the first length characters is a digit; length must not exceed the
        /// string's length or Substring throws.
        /// </summary>
        private static bool HasAnyDigit(string str, int length)
        {
            return str.Substring(0, length).Any(Char.IsDigit);
        }

        /// <summary>
        /// When true, OnEditValueChanged stops reverting values outside the min/max; the
        /// no-negative rule still applies.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [System.ComponentModel.Description("Set this to true if you want your blinky to show instead of restricting the input.")]
        public bool DisableMinMaxValue
        {
            get;set;
        }

        /// <summary>
        /// Reverts to OldEditValue when the new value breaks the no-negative rule or, unless
        /// DisableMinMaxValue is set, a stored bound; events are locked around the revert so it
        /// does not re-enter this handler. Example: with min 0 and max 50, entering 60 restores the
        /// prior value. Null bounds are skipped through HasValue.
        /// </summary>
        protected override void OnEditValueChanged()
        {
            Properties.LockEvents();

            if (_suppressNegativeSign && Value < 0)
            {
                EditValue = this.OldEditValue;
            }
            else if (_minValueParam.HasValue && !DisableMinMaxValue && Value < _minValueParam)
            {
                EditValue = this.OldEditValue;
            }
            else if (_maxValueParam.HasValue && !DisableMinMaxValue && Value > _maxValueParam)
            {
                EditValue = this.OldEditValue;
            }
        
            Properties.UnLockEvents();
            // The base notification still fires, after any revert.
            base.OnEditValueChanged();
        }

        /// <summary>
        /// Minus keys are swallowed outright when negatives are forbidden; otherwise operator keys
        /// open the calculator popup, and the key still reaches the base handler unless Enter or
        /// Space opened it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (_suppressNegativeSign)
            {
                if (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    return;
                }
            }

            bool suppressOnKeyDown = false;
            switch (e.KeyCode)
            {
                case Keys.D8:
                case Keys.OemQuestion:
                    // With Shift held these keys open the popup; Shift+8 gives '*' on a US layout.
                    if (e.Shift)
                    {
                        ShowPopup();
                    }
                    break;

                case Keys.Multiply:
                case Keys.Add:
                case Keys.Divide:
                    ShowPopup();
                    break;

                case Keys.OemMinus:
                    // Shift+minus is ignored; a plain minus opens the popup only when a digit lies
                    // before the caret, so a leading minus still types a sign.
                    if (e.Shift)
                    {
                        break;
                    }
                    if (IsSubtractOperation())
                    {
                        ShowPopup();
                    }
                    break;

                case Keys.Subtract:
                    if (IsSubtractOperation())
                    {
                        ShowPopup();
                    }
                    break;

                case Keys.Oemplus:
                    if (!IsPopupOpen)
                    {
                        ShowPopup();
                    }
                    break;

                // Enter and Space open a closed popup and are then kept from the base handler.
                case Keys.Return:
                    if (!IsPopupOpen)
                    {
                        this.ShowPopup();
                        suppressOnKeyDown = true;
                    }
                    break;

                case Keys.Space:
                    if (!IsPopupOpen)
                    {
                        this.ShowPopup();
                        suppressOnKeyDown = true;
                    }
                    break;

                case Keys.Escape:
                    if (IsPopupOpen)
                    {
                        this.ClosePopup();
                    }
                    break;

                // With the popup open, Tab closes it and resends Tab or Shift+Tab so focus still
                // moves on; the original key is marked handled.
                case Keys.Tab:
                    if (IsPopupOpen)
                    {
                        this.ClosePopup();

                        SendKeys.Send(e.Shift ? "+{TAB}" : "{TAB}");
                        e.SuppressKeyPress = true;
                        e.Handled = true;
                    }
                    break;
            }

            if (!suppressOnKeyDown)
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnSpin(DevExpress.XtraEditors.Controls.SpinEventArgs e)
        {
            //Disable the scroll wheel.
        }

        /// <summary>
        /// Minus means subtraction when the caret is past the start and a digit precedes it: text
        /// "12" with caret at 2 gives true, caret at 0 gives false.
        /// </summary>
        private bool IsSubtractOperation()
        {
            return (SelectionStart > 0 && HasAnyDigit(Text, SelectionStart));
        }

        /// <summary>
        /// Restyles and raises DisplayStateChanged on every enabled change.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            _displayState.ApplyStyle();
            if (this.DisplayStateChanged != null)
            {
                this.DisplayStateChanged(this, EventArgs.Empty);
            }
        }

        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType
        {
            get { return QAControlName.CalculatorControl; }
        }

        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        [DefaultValue(false)]
        public bool SuppressAutoFormatting { get; set; }

        string IBindableAndFormattable.BoundPropertyName
        {
            get { return ExtCalculatorControl.ControlBindingPropertyName; }
        }

        /// <summary>
        /// Binds EditValue to the property and, unless SuppressAutoFormatting is set, derives
        /// numeric formats, mask culture, mask, range, sign rule, mandatory flag and null input
        /// from the property's type and its object's business rules; it ends by restyling and
        /// raising DisplayStateChanged.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {

            // When the extension reports false, nothing is bound, formatted or restyled.
            if (!DataBindings.InvalidateBinding(ControlBindingPropertyName, objectToBindTo, propertyToBind))
            {
                return;
            }

            // A null object skips binding and formatting, but styling still runs.
            if (objectToBindTo != null)
            {
                Binding binding = new Binding(ControlBindingPropertyName, objectToBindTo, propertyToBind, true);
                binding.BindingComplete += bind_BindingComplete;
                DataBindings.Add(binding);
                PropertyInfo pi = objectToBindTo.GetType().GetProperty(propertyToBind);

                // Type.GetProperty finds only public properties; if none matches, the binding
                // stays but formatting and the restyle at the end are both skipped.
                if (pi == null)
                {
                    return;
                }

                if (!SuppressAutoFormatting)
                {
                    // Reset first so the flag and limits of an earlier binding do not carry over;
                    // the rules below may set them again.
                    _suppressNegativeSign = false;
                    _minValueParam = null;
                    _maxValueParam = null;

                    //Set Formatting.
                    if (pi.PropertyType == typeof(int) || pi.PropertyType == typeof(decimal) || pi.PropertyType == typeof(double) || pi.PropertyType == typeof(short) || pi.PropertyType == typeof(IUIAmount) || pi.PropertyType == typeof(IUIMutableAmount))
                    {
                        // Nullable numeric types do not match this test, so they keep the mask
                        // type set earlier.
                        Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        Properties.Appearance.Options.UseTextOptions = true;
                    }

                    // A decimal may have a companion amount property, while amount-typed
                    // properties are used directly; a non-null amount sets the mask culture.
                    PropertyInfo iuiAmountProperty = null;
                    if (pi.PropertyType == typeof(decimal))
                    {
                        iuiAmountProperty = ControlUtilities.GetIUIAmountPropertyInfo(objectToBindTo, propertyToBind);
                    }

                    if (pi.PropertyType == typeof(IUIAmount) || pi.PropertyType == typeof(IUIMutableAmount))
                    {
                        iuiAmountProperty = pi;
                    }

                    if (iuiAmountProperty != null)
                    {
                        IUIAmount amount = ControlUtilities.GetIUIAmount(iuiAmountProperty, objectToBindTo);
                        if (amount != null)
                        {
                            Properties.Mask.Culture = CultureHelper.GetCultureInfo(amount);
                        }
                    }

                    
                    // Largest mask the type allows; rules may narrow it further down.
                    string maxMask = ControlUtilities.GetMaximumMask(pi.PropertyType);
                    IEnumerable<IUIBusinessRuleDescriptor> rules = null;
                    // Rules declared for the exact object type win; only if none match are rules
                    // declared on its subclasses used.
                    if (objectToBindTo is IUIObject)
                    {
                        IEnumerable<IUIBusinessRuleDescriptor> objectRules = ((IUIObject) objectToBindTo).GetObjectRules();
                        if (objectRules != null)
                        {
                            rules = objectRules.Where(x => x.PropertyName == propertyToBind && x.ObjectType == objectToBindTo.GetType());
                            if (rules.Count() == 0)
                            {
                                rules = objectRules.Where(x => x.PropertyName == propertyToBind && x.ObjectType.IsSubclassOf(objectToBindTo.GetType()));
                            }
                        }
                    }

                    // Read-only state is copied before the rule checks, even when no rules exist.
                    this.DisplayState.IsReadOnly = this.Properties.ReadOnly;
                    if (rules != null && rules.Count() != 0)
                    {
                        // Rule names are built from a type word, e.g. a decimal? property looks
                        // for "CommonBusinessRules.NullableDecimalMinValue"; an unlisted type
                        // leaves the word empty.
                        string typeString = String.Empty;
                        if (pi.PropertyType == typeof(int))
                        {
                            typeString = "Integer";
                        }
                        else if (pi.PropertyType == typeof(decimal))
                        {
                            typeString = "Decimal";
                        }
                        else if (pi.PropertyType == typeof(double))
                        {
                            typeString = "Double";
                        }
                        else if (pi.PropertyType == typeof(short))
                        {
                            typeString = "Short";
                        }
                        else if (pi.PropertyType == typeof(int?))
                        {
                            typeString = "NullableInteger";
                        }
                        else if (pi.PropertyType == typeof(decimal?))
                        {
                            typeString = "NullableDecimal";
                        }
                        else if (pi.PropertyType == typeof(double?))
                        {
                            typeString = "NullableDouble";
                        }
                        else if (pi.PropertyType == typeof(short?))
                        {
                            typeString = "NullableShort";
                        }

                        DisplayState.IsMandatory = rules.RuleExists("CommonBusinessRules." + typeString + "NotZero");
                        string minValueParameter = rules.GetRuleParameter("CommonBusinessRules." + typeString + "MinValue");
                        decimal minValue;
                        // A parsed minimum of zero or more also forbids the minus sign: "0" sets
                        // min 0 and suppresses negatives, while "-5" sets min -5 and leaves the
                        // NotNegative rule to decide.
                        if (!string.IsNullOrEmpty(minValueParameter) && decimal.TryParse(minValueParameter, out minValue))
                        {
                            _suppressNegativeSign = minValue >= 0;
                            _minValueParam = minValue;
                        }

                        if (!_suppressNegativeSign)
                        {
                            _suppressNegativeSign = rules.RuleExists("CommonBusinessRules." + typeString + "NotNegative");
                        }

                        string maxValueParameter = rules.GetRuleParameter("CommonBusinessRules." + typeString + "MaxValue");
                        decimal maxValue;
                        if (!string.IsNullOrEmpty(maxValueParameter) && decimal.TryParse(maxValueParameter, out maxValue))
                        {
                            _maxValueParam = maxValue;
                        }

                        //if there is no rule for min/max and it's variable like the UI amounts then use the size of the mask
                        if (Properties.Mask.MaskType == MaskType.Numeric && !_maxValueParam.HasValue && !string.IsNullOrEmpty(maxMask))
                        {
                            _maxValueParam = ControlUtilities.GetMaxValueByMask(maxMask);
                        }

                        // Rules narrow the mask only after the mask-derived maximum has been
                        // taken.
                        maxMask = ControlUtilities.ApplyRulesToMask(pi.PropertyType, rules, maxMask);

                        //Determine whether the property being bound to allows Nulls.
                        DevExpress.Utils.DefaultBoolean allowNull = DefaultBoolean.True;

                        // Nullable<T> keeps AllowNullInput true; other generic types and the plain
                        // numeric types set it false.
                        Type type = pi.PropertyType;
                        if (type.IsGenericType)
                        {
                            if (type.GetGenericTypeDefinition() != typeof(Nullable<>))
                            {
                                allowNull = DefaultBoolean.False;
                            }
                        }
                        else if (type != typeof(Nullable))
                        {
                            allowNull = DefaultBoolean.False;
                        }
                        Properties.AllowNullInput = allowNull;
                    }
                    // Runs even without rules whenever the type has a maximum mask.
                    if (!String.IsNullOrEmpty(maxMask))
                    {
                        // Captured once, so later bindings do not read back the mask this method
                        // wrote.
                        if (String.IsNullOrEmpty(DesignerFormat))
                        {
                            var designerFormat = Properties.DisplayFormat.FormatString.ToUpper();
                            if (this.Properties.Mask.UseMaskAsDisplayFormat)
                            {
                                designerFormat = this.Properties.Mask.EditMask.ToUpper();
                            }
                            this.DesignerFormat = designerFormat;
                        }
                        
                        maxMask = ControlUtilities.ApplyFormatToMask(this.DesignerFormat, maxMask);
                        // The mask becomes edit mask, display format and edit format; precision is
                        // only ever raised, never lowered.
                        Properties.Mask.UseMaskAsDisplayFormat = true;
                        Properties.Mask.EditMask = maxMask;
                     
                        Properties.EditFormat.FormatString = maxMask;
                        int decimalPrecisionForDisplay = ControlUtilities.GetDecimalPrecisionForDisplay(this.DesignerFormat, maxMask);
                        if (this.Properties.Precision < decimalPrecisionForDisplay)
                        {
                            this.Properties.Precision = decimalPrecisionForDisplay;
                        }
                        // Kept for the rounding in AcceptPopupValue.
                        _controlMask = maxMask;
                    }
                }
            }
            _displayState.ApplyStyle();
            if (this.DisplayStateChanged != null)
            {
                this.DisplayStateChanged(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// Every assignment, including a binding push or a revert, clears the invalid-message flag
        /// first.
        /// </summary>
        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            set
            {
                _hasShownInvalidMessage = false;
                base.EditValue = value;
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            //If we have shown an invalid message, stop validation. We do this to stop processing of a binding change as we validate on lost focus.
            if (_hasShownInvalidMessage)
            {
                e.Cancel = true;
                return;
            }
            base.OnValidating(e);
        }

        /// <summary>
        /// On an out-of-range numeric exception, shows a localised message through the nearest view
        /// container, refocuses and cancels, setting the flags that make validation cancel. Any
        /// other completion clears the message when the last binding failed and a message is
        /// present, then resets both flags.
        /// </summary>
        private void bind_BindingComplete(object sender, BindingCompleteEventArgs e)
        {
            if (e.BindingCompleteState == BindingCompleteState.Exception && e.Exception is HuxleyDataException)
            {
                HuxleyDataException theException = e.Exception as HuxleyDataException;
                if (theException.ExceptionCode == HuxleyDataException.DomainErrorCodes.NumericOutsideValidRange)
                {
                    IViewContainer container = FindContainer(this);
                    if (container != null)
                    {
                        string message = theException.ExceptionCode.GetLocalisedText(container.Controller.ProductProfile, "Numeric");
                        container.SetBlinkyMessage(this, message);
                        _hasShownInvalidMessage = true;
                        _lastBindingFailed = true;
                        Focus();
                    }
                    // Cancelled even without a container, in which case no message is shown and no
                    // flag is set.
                    e.Cancel = true;
                    return;
                }

            }
            if (_lastBindingFailed && e.BindingCompleteState == BindingCompleteState.Success && !string.IsNullOrEmpty(BlinkyMessage))
            {
                IViewContainer container = FindContainer(this);
                if (container != null)
                {
                    container.ClearBlinky(this);
                }
            }
            _lastBindingFailed = false;
            _hasShownInvalidMessage = false;
        }

        /// <summary>
        /// Walks up the Parent chain and returns the first IViewContainer, or null past the top.
        /// </summary>
        private static IViewContainer FindContainer(Control control)
        {
            if (control == null)
            {
                return null;
            }
            if (control is IViewContainer)
            {
                return control as IViewContainer;
            }
            return FindContainer(control.Parent);
        }

        /// <summary>
        /// Returns true for every exception without inspecting it.
        /// </summary>
        protected override bool OnInvalidValue(Exception sourceException)
        {
            return true;
        }

        /// <summary>
        /// Set after the first visibility change so SelectAll there runs once.
        /// </summary>
        private bool _hasSelectedAll;

        /// <summary>
        /// Selects all text and records a deadline so that a click soon after entering selects all
        /// again.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (CanFocus)
            {
                this.SelectAll();
            }
            _enteredOn = (DateUtility.NowForClient().Ticks + 1000000); //Add 100 milliseconds
        }

        /// <summary>
        /// Client-clock ticks until which OnClick re-selects all text.
        /// </summary>
        private long _enteredOn;
       
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (CanFocus)
            {
                this.SelectAll();
            }
        }

        /// <summary>
        /// Only clicks inside the window after entry select all; later clicks leave selection to
        /// the base.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (_enteredOn > DateUtility.NowForClient().Ticks && CanFocus)
            {
                this.SelectAll();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!_hasSelectedAll)
            {
                this.SelectAll();
                _hasSelectedAll = true;
            }
        }

        public FieldDisplayState DisplayState
        {
            get { return _displayState; }
        }


        /// <summary>
        /// A settable delegate rather than an event; invoked after restyling in OnEnabledChanged
        /// and ApplyBindingAndFormatting.
        /// </summary>
        public EventHandler DisplayStateChanged { get; set; }

        /// <summary>
        /// Empty; nothing is deferred during initialization.
        /// </summary>
        public virtual void BeginInit()
        {

        }

        public virtual void EndInit()
        {

        }

        /// <summary>
        /// Re-declared with a Hidden serialization attribute; get and set go straight to the base.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.Utils.Menu.IDXMenuManager MenuManager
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
        /// Forwards to the force-enabled helper, tied to this control through AppliesTo.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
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

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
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

        [DefaultValue(ControlState.Default)]
        public ControlState CurrentState { get; set; }

        /// <summary>
        /// Disposes the components container created in InitializeComponent before the base
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container, the force-state helpers bound to this control, and a repository
        /// item with a combo button and no mask, inside BeginInit/EndInit and suspended layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.fProperties = new ExtRepositoryItemCalcEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // fProperties
            // 
            this._forceEnabledState = new ForceEnabledState(this.components);
            this._forceVisibleState = new ForceVisibleState(this.components);

            this._forceEnabledState.AppliesTo = this;
            this._forceVisibleState.AppliesTo = this;

            this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.fProperties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.fProperties.Name = "fProperties";
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
