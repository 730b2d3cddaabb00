using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Numeric spin box that binds to a business object property, takes limits, mask, mandatory and
    /// read-only state from its UI rules, and reports conversion failures through the view
    /// container.
    /// </summary>
    public class ExtSpinEdit : SpinEdit, IStandardControl, IBindableAndFormattable, IQAControl, ICanForceDisabled, ICanForceHidden
    {
        #region Instance Fields

        // Properties for handling proper display format & edit format of field
        private FieldDisplayState _displayState;
        /// <summary>
        /// Bindings target ValueSafe rather than Value so that incoming values are clamped to the
        /// current limits.
        /// </summary>
        private const string _propertyName = "ValueSafe";
        private long _enteredOn;
        private bool _hasSelectedAll;
        private bool _hasShownInvalidMessage;

        private bool _lastBindingFailed;
        #endregion

        #region Designer generated code

        private IContainer components = null;

        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;

        /// <summary>
        /// A reference to the repository item for this ExtSpinEdit.
        /// </summary>
        private RepositoryItemSpinEdit fProperties;

        private void InitializeComponent()
        {
            components = new Container();
            this.fProperties = new RepositoryItemSpinEdit();
            ((ISupportInitialize)(this.fProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // Control components - these must be inside the components container in order that the 
            // control disposes of them.
            // 
            _forceEnabledState = new ForceEnabledState(components);
            _forceVisibleState = new ForceVisibleState(components);

            _forceEnabledState.AppliesTo = this;
            _forceVisibleState.AppliesTo = this;

            this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.fProperties.Name = "fProperties";
            ((ISupportInitialize)(this.fProperties)).EndInit();
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Designer generated code

        [Browsable(true)]
        [DefaultValue(true)]
        public bool CustomStylesEnabled
        {
            get { return _displayState.CustomStylesEnabled; }
            set { _displayState.CustomStylesEnabled = value; }
        }

        #region Constructors / Setup / Tear Down

        public ExtSpinEdit()
        {
            InitializeComponent();

            // Correct control offsets in accordance with style guide spec.
            this.Margin = new Padding(3, 8, 0, 0);

            if (!DesignMode)
            {
                // By default set to use default LookAndFeel skin instead of using colours defined locally on the control itself.
                this.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
                this.Properties.LookAndFeel.UseWindowsXPTheme = false;

                // By default we want to replace text using the mask as the value displayed outside of editing/inputting.
                this.Properties.Mask.UseMaskAsDisplayFormat = true;

                // For all numeric edit boxes default max an min values to allowable values in underlying 
                // .NET numeric primitives.  These values will be overridden when the control is bound 
                // to an object property and UIRules are found.
                this.Properties.MaxValue = decimal.MaxValue;    // max decimal allowed in .NET - kind of arbitrary because max db decimal is 10^38 etc
                this.Properties.MinValue = decimal.MinValue;
            }

            _displayState = new FieldDisplayState(this);
        }

        #endregion Constructors / Setup / Tear Down

        #region IStandardControl Members

        public StandardControlType ControlType => StandardControlType.ExtSpinEdit;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag { get; set; } = string.Empty;

        #endregion

        /// <summary>
        /// Out-of-range values are clamped rather than rejected: with MaxValue 100, setting 150
        /// stores 100, and with MinValue 0, setting -5 stores 0.
        /// </summary>
        public decimal ValueSafe
        {
            get { return Value; }
            set
            {
                // If our new value is within the control's allowable range then just let "Value" 
                // (the underlying spinedit value property) take it.  If our value is outside 
                // the allowable range then we want to decide what behaviour to implement to make the
                // UI more usable.  There are two options, clamp our value to the limits presented by 
                // the user interface controls or allow the new value to be set regardless, allowing the 
                // user interface control to scroll it's value and suspend or inhibit further user 
                // increment / decrement of its value until it scrolls back into the allowable range.  
                //
                // The first option most closely emulates the behaviour of common UI controls such as sliders.  
                // The second option offers multiple opportunities for infinite loops and is too counterintuitive 
                // to be suitable for any accessibility focused controls.

                if (Properties.MaxValue >= value && Properties.MinValue <= value)
                {
                    Value = value;
                }
                else
                {
                    if (Properties.MaxValue < value)
                        Value = Properties.MaxValue;

                    if (Properties.MinValue > value)
                        Value = Properties.MinValue;
                }
            }
        }

        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }
        #region IBindableAndFormattable Members

        /// <summary>
        /// See documentation in IBindableAndFormattable
        /// </summary>
        string IBindableAndFormattable.BoundPropertyName => _propertyName;

        /// <summary>
        /// This method see IBindableAndFormattable.ApplyBindingAndFormatting
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // Returns early when InvalidateBinding reports that no rebinding is needed.
            if (!DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
                return;

            // A null object leaves the control unbound, so read-only and mandatory styling are
            // cleared.
            if (objectToBindTo == null)
            {
                _displayState.IsReadOnly = false;
                _displayState.IsMandatory = false;
            }
            else
            {
                // Create new binding
                var binding = new Binding(_propertyName, objectToBindTo, propertyToBind, true);
                binding.BindingComplete += bind_BindingComplete;
                DataBindings.Add(binding);

                // Find the property we're binding to, we'll use it to help format the display
                PropertyInfo p = objectToBindTo.GetType().GetProperty(propertyToBind);

                if (p != null)
                {
                    // Only non-nullable int, decimal, double and short get numeric formatting and
                    // right alignment here; nullable types still get rule lookups below.
                    if (p.PropertyType == typeof(int)
                        || p.PropertyType == typeof(decimal)
                        || p.PropertyType == typeof(double)
                        || p.PropertyType == typeof(short))
                    {
                        Properties.DisplayFormat.FormatType = FormatType.Numeric;
                        Properties.EditFormat.FormatType = FormatType.Numeric;
                        Properties.Mask.MaskType = MaskType.Numeric;
                        Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        Properties.Appearance.Options.UseTextOptions = true;
                    }

                    // Start off with the longest format.
                    string strMask = ControlUtilities.GetMaximumMask(p.PropertyType);

                    IEnumerable<IUIBusinessRuleDescriptor> rules = null;

                    if (objectToBindTo is IUIObject)
                    {
                        var uiRules = (objectToBindTo as IUIObject).GetObjectRules();

                        if (uiRules != null)
                        {
                            // Rules are filtered by both property name and exact runtime type, so
                            // rules for a base type do not match a derived object.
                            rules = uiRules.Where(x => x.PropertyName == propertyToBind && x.ObjectType == objectToBindTo.GetType());
                        }
                    }

                    _displayState.IsReadOnly = Properties.ReadOnly;

                    if (rules != null && rules.Count() > 0)
                    {
                        // Stays empty for unlisted types, which makes the rule names below resolve
                        // to names such as "CommonBusinessRules.NotZero".
                        string propertyRuleName = string.Empty;

                        if (p.PropertyType == typeof(int))
                            propertyRuleName = "Integer";
                        if (p.PropertyType == typeof(decimal))
                            propertyRuleName = "Decimal";
                        if (p.PropertyType == typeof(double))
                            propertyRuleName = "Double";
                        if (p.PropertyType == typeof(short))
                            propertyRuleName = "Short";
                        if (p.PropertyType == typeof(int?))
                            propertyRuleName = "NullableInteger";
                        if (p.PropertyType == typeof(decimal?))
                            propertyRuleName = "NullableDecimal";
                        if (p.PropertyType == typeof(double?))
                            propertyRuleName = "NullableDouble";
                        if (p.PropertyType == typeof(short?))
                            propertyRuleName = "NullableShort";

                        _displayState.IsMandatory = rules.RuleExists(
                                   $"CommonBusinessRules.{propertyRuleName}NotZero");

                        var minVal = rules.GetRuleParameter(
                                   $"CommonBusinessRules.{propertyRuleName}MinValue");
                        decimal minValNum;
                        // A parseable minimum of zero or more blocks the minus key; for example a
                        // MinValue rule of "0" suppresses it, "-10" allows it.
                        if (!string.IsNullOrEmpty(minVal) && decimal.TryParse(minVal, out minValNum))
                        {
                            // Not reset when the rules give no minimum, so an earlier binding's
                            // setting carries over until the next parsed minimum.
                            _suppressNegativeSign =(minValNum >= 0);
                        }

                        // Won't be overwritten by the non-zero rule above when applying rules below.
                        if (!_suppressNegativeSign)
                        {
                            _suppressNegativeSign = rules.RuleExists(
                                   $"CommonBusinessRules.{propertyRuleName}NotNegative");
                        }

                        strMask = ControlUtilities.ApplyRulesToMask(p.PropertyType, rules, strMask);

                        // Null input is allowed only for Nullable<T> properties, and only when
                        // rules exist for the property.
                        Properties.AllowNullInput = p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) ? DefaultBoolean.True : DefaultBoolean.False;

                        // Short is tested on its own, not in the else-if chain below, so int,
                        // double and decimal are checked as well; none match a short.
                        if (p.PropertyType == typeof(short))
                        {
                            Properties.MaxValue = rules.GetRuleParameter<int>("CommonBusinessRules.ShortMaxValue", Int16.MaxValue);
                            Properties.MinValue = rules.GetRuleParameter<int>("CommonBusinessRules.ShortMinValue", Int16.MinValue);
                        }

                        if (p.PropertyType == typeof(int))
                        {
                            Properties.MaxValue = rules.GetRuleParameter("CommonBusinessRules.IntegerMaxValue", int.MaxValue);
                            Properties.MinValue = rules.GetRuleParameter("CommonBusinessRules.IntegerMinValue", int.MinValue);
                        }
                        else if (p.PropertyType == typeof(double))
                        {
                            Properties.MaxValue = rules.GetRuleParameter("CommonBusinessRules.DoubleMaxValue", decimal.MaxValue);
                            Properties.MinValue = rules.GetRuleParameter("CommonBusinessRules.DoubleMinValue", decimal.MinValue);
                        }
                        else if (p.PropertyType == typeof(decimal))
                        {
                            Properties.MaxValue = rules.GetRuleParameter("CommonBusinessRules.DecimalMaxValue", decimal.MaxValue);
                            Properties.MinValue = rules.GetRuleParameter("CommonBusinessRules.DecimalMinValue", decimal.MinValue);
                        }
                    }

                    if (!string.IsNullOrEmpty(strMask))
                    {
                        // The first format seen is kept in DesignerFormat and reused on every
                        // later binding, so the designer's format wins over the rule-derived one.
                        if (string.IsNullOrEmpty(DesignerFormat))
                        {
                            string textFormat = Properties.DisplayFormat.FormatString.ToUpper();

                            if (Properties.Mask.UseMaskAsDisplayFormat)
                            {
                                textFormat = Properties.Mask.EditMask.ToUpper();
                            }
                            DesignerFormat = textFormat;
                        }

                        // user in the designer could have set a format from what the business rules define via the attributes
                        // so apply their chosen format - game mask will prevent characters like $ not being allowed in the mask.
                        strMask = ControlUtilities.ApplyFormatToMask(DesignerFormat, strMask);

                        // Display and edit formats both follow the mask, so the value looks the
                        // same when editing and when not.
                        Properties.Mask.UseMaskAsDisplayFormat = true;
                        Properties.Mask.EditMask = strMask;
                        Properties.EditFormat.FormatString = strMask;
                    }
                }
            }

            // Runs on every path that rebinds, including unbinding with a null object.
            _displayState.ApplyStyle();
        }

        private string DesignerFormat { get; set; }

        private bool _suppressNegativeSign { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Minus keystrokes are swallowed before the base editor sees them when negatives are
            // ruled out; pasted text does not pass through here.
            if (_suppressNegativeSign && (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract))
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Styling depends on enabled state, so it is reapplied after the change.
            _displayState.ApplyStyle();
        }
        #endregion

        #region IQAControl Members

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

        public QAControlName QAControlType => QAControlName.NumericTextBox;

        #endregion
		
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (CanFocus) SelectAll();

            // This value is used to mitigate a side effect of from the DevExpress OnEnter() event.
            // Basically what happens is when OnEnter() is called it doesn't know whether the cursor being
            // located on the control is because the control was (a) just activated (by a change their keyboard navigation), 
            // (b) scrolled on by mouse scroll wheel or (c) just single clicked by someone wanting to edit the value.
            // In those instances SelectAll() is only called in situations (click events) where the user has just tried to 
            // edit the text - in all instances.
            //
            // To mitigate this side-effect, additional event handlers are used to record when the user intends to edit the text
            // and SelectAll is (additionally) called there.  The longer period of 1000000 (10,000,000 ticks = 1 sec) is specified to
            // prevent the second SelectAll call from overriding a case when the user has navigated around to the control very quickly
            // and then ends up calling click immediately afterwards because they intended to edit the text.
            _enteredOn = DateUtility.NowForClient().Ticks + 1000000;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (CanFocus) SelectAll();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // A click after the window has passed leaves the caret where the user clicked.
            if (_enteredOn > DateUtility.NowForClient().Ticks && CanFocus) SelectAll();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Selects all only on the first visibility change over the control's lifetime.
            if (!_hasSelectedAll)
            {
                SelectAll();
                _hasSelectedAll = true;
            }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                // A new value, including one pushed by the binding, lifts the validation block set
                // after a failed conversion.
                _hasShownInvalidMessage = false;
                base.EditValue = value;
            }
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // While a conversion error message is showing, focus is kept here by cancelling
            // validation.
            if (_hasShownInvalidMessage)
            {
                e.Cancel = true;
                return;
            }

            base.OnValidating(e);
        }

        private void bind_BindingComplete(object sender, BindingCompleteEventArgs e)
        {
            // Only binding exceptions of HuxleyDataException type with code 10012 are handled;
            // other errors fall through to the success path below.
            if (e.BindingCompleteState == BindingCompleteState.Exception && e.Exception is HuxleyDataException)
            {
                var exception = e.Exception as HuxleyDataException;

                // Only handle conversion errors.
                if ((int)exception.ExceptionCode == 10012)
                {
                    // Without a view container no message is shown and no flags are set, but the
                    // binding is still cancelled.
                    var container = FindContainer(this);

                    if (container != null)
                    {
                        var message = exception.ExceptionCode.GetLocalisedText(container.Controller.ProductProfile, "Numeric");

                        container.SetBlinkyMessage(this, message, Severity.Error);
                        _hasShownInvalidMessage = true;
                        _lastBindingFailed = true;
                        // Focus is returned so the user corrects the value before leaving.
                        Focus();
                    }
                    e.Cancel = true;
                    return;
                }
            }

            // If we've previously shown an error, and the control is being formatted properly,
            // clear the blinky message
            if (_lastBindingFailed && e.BindingCompleteState == BindingCompleteState.Success && !string.IsNullOrEmpty(BlinkyMessage))
            {
                var container = FindContainer(this);
                container?.ClearBlinky(this);
            }

            _lastBindingFailed = false;
            _hasShownInvalidMessage = false;
        }

        /// <summary>
        /// Walks up the parent chain, starting with the control itself, and returns the first
        /// IViewContainer or null at the top.
        /// </summary>
        private IViewContainer FindContainer(Control control)
        {
            if (control == null)
                return null;

            if (control is IViewContainer)
                return (IViewContainer)control;

            return FindContainer(control.Parent);
        }

        /// <summary>
        /// Returning true suppresses the base editor's own invalid-value handling, leaving error
        /// display to the binding handler.
        /// </summary>
        protected override bool OnInvalidValue(Exception sourceException)
        {
            return true;
        }

        #region ICanForceDisabled Members

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return _forceEnabledState.ForceDisabled; }
            set { _forceEnabledState.ForceDisabled = value; }
        }
        #endregion

        #region ICanForceHidden Members

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }
        #endregion
    }
}
