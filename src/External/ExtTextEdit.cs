/*
 * Extends the DevExpress TextEdit with house defaults, binds its EditValue to a property of a
 * business object, and sets format, mask, max length, casing and null input from the property's
 * type and from rule descriptors the object supplies. A FieldDisplayState, built at the end of the
 * constructor, holds the read-only, mandatory and pre-filled flags and applies styling. Each
 * change to those flags ends with an ApplyStyle call and a DisplayStateChanged raise. OnEnter
 * stamps _enteredOn and OnClick reads it to re-select text, while UpdateMaskBox falls back to no
 * mask when the mask box throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtTextEdit : TextEdit,
                               IStandardControl,
                               IBindableAndFormattable,
                               IQAControl,
                               ICanCutCopyPasteUndo,
                               IStandardSpellCheckerOptions,
                               ICanForceDisabled,
                               ICanForceHidden,
                               IInputControlState,
                               System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Shared display and style state; ApplyBindingAndFormatting, IsPreFilled and
        /// OnEnabledChanged write to it and then call its ApplyStyle.
        /// </summary>
        private readonly FieldDisplayState _displayState;
        private bool _isPreFilled;
        private bool _checkAsYouType;

        public ExtTextEdit()
        {
            // Runs first so that components and both force-state objects exist before
            // ForceDisabled or ForceHidden can dereference them.
            InitializeComponent();

            if (!DesignMode)
            {
                // Use Default Style for all Huxley TextEdit controls, can be overridden individually if necessary
                Properties.LookAndFeel.UseDefaultLookAndFeel = true;
                // Has to disable this for colours to work properly 
                Properties.LookAndFeel.UseWindowsXPTheme = false;

                Properties.Mask.UseMaskAsDisplayFormat = true;

                MenuManager = HuxleyMenuManager.Default;

                //ensure trimming mode set correctly
                if (Properties.Appearance.TextOptions.Trimming == DevExpress.Utils.Trimming.Default)
                {
                    // Built only when Trimming is still Default; it keeps the current alignments,
                    // wrap and hotkey prefix and changes only Trimming to None.
                    var newTextOptions = new TextOptions(Properties.Appearance.TextOptions.HAlignment,
                                                         Properties.Appearance.TextOptions.VAlignment,
                                                         Properties.Appearance.TextOptions.WordWrap,
                                                         DevExpress.Utils.Trimming.None,
                                                         Properties.Appearance.TextOptions.HotkeyPrefix);

                    Properties.Appearance.TextOptions.Assign(newTextOptions);
                    // Without this flag the appearance's TextOptions, including the trimming just
                    // assigned, are not used.
                    Properties.Appearance.Options.UseTextOptions = true;
                }

                // Unsubscribed again in Dispose.
                CustomDisplayText += HandleCustomDisplayText;
            }

            _displayState = new FieldDisplayState(this);
        }
 



        #region IInputControlState

        [Browsable(false)]
        public FieldDisplayState DisplayState
        {
            get { return _displayState; }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool CustomStylesEnabled
        {
            // No backing field here; the value lives in the display state.
            get { return _displayState.CustomStylesEnabled; }
            set { _displayState.CustomStylesEnabled = value; }
        }

        /// <summary>
        /// Assigned to Appearance.ForeColor each time IsPreFilled is set to false.
        /// </summary>
        public Color NonPreFillForeColor { get; set; }

        public bool IsPreFilled
        {
            get { return _isPreFilled; }
            // There is no equality check, so setting the same value again still re-applies the
            // style and raises DisplayStateChanged.
            set
            {
                _isPreFilled = value;
                _displayState.IsPreFilled = _isPreFilled;
                _displayState.ApplyStyle();

                if (value)
                {
                    DisplayStateChanged?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    // Set after ApplyStyle, so this is the last fore colour assigned by this
                    // setter.
                    Properties.Appearance.ForeColor = NonPreFillForeColor;
                    DisplayStateChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        /// <summary>
        /// Acts only when UseTextOptions is on and Trimming is EllipsisPath; the constructor
        /// replaces Default with None, so EllipsisPath must be set explicitly. A null value leaves
        /// the display text and tooltip as they were.
        /// </summary>
        private void HandleCustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (e.Value == null)
            {
                return;
            }

            var originalText = e.Value.ToString();
            if (Properties.Appearance.Options.UseTextOptions && Properties.Appearance.TextOptions.Trimming == DevExpress.Utils.Trimming.EllipsisPath)
            {
                e.DisplayText = FormatDisplayString(originalText, TextFormatFlags.PathEllipsis);

                // The tooltip carries the full text only when it was shortened; otherwise it is
                // cleared.
                ToolTip = e.DisplayText != originalText ? originalText : string.Empty;
            }
        }

        private string FormatDisplayString(string text, TextFormatFlags formatFlags)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // TextFormatFlags.ModifyString makes MeasureText write the shortened text into the
            // string it is given, so a separate copy is made and the caller's string is left
            // unchanged.
            var textToFormat = new System.Text.StringBuilder(text).ToString();
            using (var g = Graphics.FromHwnd(Handle))
            {
                // Fits the text into the control's whole Size using its Font; reading Handle
                // creates the window handle if it does not exist yet.
                TextRenderer.MeasureText(g, textToFormat, Font, Size, TextFormatFlags.ModifyString | formatFlags);
            }

            return textToFormat;
        }

        #region IStandardSpellCheckerOptions

        [DefaultValue(false)]
        public bool CheckSpellingAsYouType
        {
            get { return _checkAsYouType; }
            // Stored only; nothing in this class reads it.
            set { _checkAsYouType = value; }
        }

        #endregion

        /// <summary>
        /// Any exception from the base mask setup is caught, for instance one from a pattern built
        /// from a business rule at binding time, and the control falls back to no mask.
        /// </summary>
        protected override void UpdateMaskBox(bool always)
        {
            try
            {
                base.UpdateMaskBox(always);
            }
            catch (Exception)
            {
                //Stop ex from maskbox killing the whole app

                Properties.Mask.MaskType = MaskType.None;
                Properties.Mask.EditMask = "";

                // Only a TextBoxMaskBox inner control has its own mask copy cleared too, including
                // AutoComplete.
                if (InnerControl is TextBoxMaskBox)
                {
                    var mb = InnerControl as TextBoxMaskBox;
                    mb.Mask.MaskType = MaskType.None;
                    mb.Mask.EditMask = "";
                    mb.Mask.AutoComplete = AutoCompleteType.None;
                }
            }
        }

        #region IUIObjects

        public StandardControlType ControlType
        {
            get { return StandardControlType.ExtTextEdit; }
        }

        [Browsable(true), DefaultValue("")]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        /// <summary>
        /// When true, ApplyBindingAndFormatting skips the type-based formats and the regex mask;
        /// rules for max length, mandatory, casing and null input still apply. ExtPercentTextEdit
        /// sets it in its constructor.
        /// </summary>
        [DefaultValue(false)]
        public bool SuppressAutoFormatting { get; set; }

        [DefaultValue(ControlState.Default)]
        public ControlState CurrentState { get; set; }

        private string _hoverHelpControlTag = String.Empty;

        #endregion

        #region IBindableAndFormattable

        /// <summary>
        /// The control property that ApplyBindingAndFormatting binds, also reported through
        /// BoundPropertyName.
        /// </summary>
        private const string _propertyName = "EditValue";

        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        /// <summary>
        /// Hidden from designer serialization because the constructor assigns it at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.Utils.Menu.IDXMenuManager MenuManager
        {
            get { return base.MenuManager; }
            set { base.MenuManager = value; }
        }

        string IBindableAndFormattable.BoundPropertyName
        {
            get { return _propertyName; }
        }

        /// <summary>
        /// When InvalidateBinding returns false, nothing below runs, not even the style refresh. A
        /// null object only clears IsMandatory; otherwise binding, type formatting, rule lookup and
        /// rule-driven settings run in that order.
        /// </summary>
        public virtual void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
            {
                return;
            }

            if (objectToBindTo == null)
            {
                // possibly redundant but kept by default, shouldn't cause a problem.
                _displayState.IsMandatory = false;
            }
            else
            {
                // Three-argument Add: no formatting enabled and the default update mode.
                DataBindings.Add(_propertyName, objectToBindTo, propertyToBind);

                if (!SuppressAutoFormatting)
                {
                    // GetProperty returns null when the name does not match a public property, and
                    // then no format is chosen.
                    var propertyType = objectToBindTo.GetType().GetProperty(propertyToBind)?.PropertyType;

                    // Exact type checks only: int? or long match no branch and keep whatever
                    // formats were set before.
                    if (propertyType == typeof(int) || propertyType == typeof(decimal) ||
                        propertyType == typeof(double) || propertyType == typeof(short))
                    {
                        Properties.DisplayFormat.FormatType = FormatType.Numeric;
                        Properties.EditFormat.FormatType = FormatType.Numeric;
                        Properties.Mask.MaskType = MaskType.Numeric;
                        Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        Properties.Appearance.Options.UseTextOptions = true;
                    }
                    else if (propertyType == typeof(DateTime))
                    {
                        Properties.DisplayFormat.FormatType = FormatType.DateTime;
                        Properties.EditFormat.FormatType = FormatType.DateTime;
                        Properties.Mask.MaskType = MaskType.DateTime;
                    }
                    else if (propertyType == typeof(string))
                    {
                        Properties.DisplayFormat.FormatType = FormatType.None;
                        Properties.EditFormat.FormatType = FormatType.None;
                        Properties.Mask.MaskType = MaskType.None;
                    }
                }

                System.Collections.Generic.IEnumerable<IUIBusinessRuleDescriptor> propertyRules = null;
                if (objectToBindTo is IUIObject)
                {
                    // Rules are taken first for this exact ObjectType; only if none match are
                    // rules for subclasses of the bound type used instead.
                    var rules = ((IUIObject)objectToBindTo).GetObjectRules();

                    if (rules != null)
                    {
                        propertyRules =
                            rules.Where(
                                x => x.PropertyName == propertyToBind && x.ObjectType == objectToBindTo.GetType());
                        // propertyRules is a deferred query, so Count() and every later rule
                        // lookup run it against the rule list again.
                        if (propertyRules.Count() == 0)
                        {
                            propertyRules =
                                rules.Where(
                                    x =>
                                    x.PropertyName == propertyToBind &&
                                    x.ObjectType.IsSubclassOf(objectToBindTo.GetType()));
                        }
                    }
                }

                // Copied once at bind time; later ReadOnly changes are not pushed here by this
                // method.
                _displayState.IsReadOnly = Properties.ReadOnly;

                // With no matching rule, MaxLength, mandatory, mask, casing and AllowNullInput
                // keep their current values.
                if (propertyRules != null && propertyRules.Count() > 0)
                {
                    Properties.MaxLength = propertyRules.GetRuleParameter("CommonBusinessRules.StringRequiredLength", 0);
                    // StringMaxLength wins when both exist: required length 10 and max 50 gives
                    // 50, only required 10 gives 10, neither gives 0.
                    Properties.MaxLength = propertyRules.GetRuleParameter("CommonBusinessRules.StringMaxLength",
                                                                           Properties.MaxLength);

                    var isMandatory = false;
                    // Keyed on EditFormat, which reflects the type branch above unless auto
                    // formatting was suppressed or no branch matched; then the existing format
                    // decides, and anything not Numeric or DateTime checks StringRequired.
                    switch (Properties.EditFormat.FormatType)
                    {
                        case FormatType.Numeric:
                            isMandatory = propertyRules.RuleExists("CommonBusinessRules.IntegerNotZero") ||
                                          propertyRules.RuleExists("CommonBusinessRules.DecimalNotZero") ||
                                          propertyRules.RuleExists("CommonBusinessRules.DoubleNotZero");
                            break;
                        case FormatType.DateTime:
                            isMandatory = propertyRules.RuleExists("CommonBusinessRules.DateTimeRequired");
                            break;
                        default: // CommonBusinessRules.StringRequired
                            isMandatory = propertyRules.RuleExists("CommonBusinessRules.StringRequired");
                            break;
                    }

                    _displayState.IsMandatory = isMandatory;

                    if (propertyRules.RuleExists("CommonBusinessRules.RegularExpressionMatch"))
                    {
                        Properties.Mask.IgnoreMaskBlank = false;

                        var matchValue = propertyRules.GetRuleParameter("CommonBusinessRules.RegularExpressionMatch",
                                                                         string.Empty);
                        // The mask gets the bare pattern: "^[A-Z]{3}$" becomes "[A-Z]{3}".
                        if (matchValue.StartsWith(@"^"))
                        {
                            matchValue = matchValue.Substring(1);
                        }
                        if (matchValue.EndsWith(@"$"))
                        {
                            matchValue = matchValue.Substring(0, matchValue.Length - 1);
                        }

                        // Exactly this one-character class is kept out of the mask; it also needs
                        // a string property and auto formatting left on.
                        if (!SuppressAutoFormatting && matchValue != @"[\u0020-\uFFFF]")
                        {
                            // prop is definitely not null as we test that on the top if of the if else
                            var prop = objectToBindTo.GetType().GetProperty(propertyToBind);
                            if (prop != null && prop.PropertyType == typeof(string))
                            {
                                Properties.Mask.ShowPlaceHolders = false;
                                Properties.Mask.MaskType = MaskType.RegEx;

                                // Replace changes every "\s" once one is found past position 0, so
                                // "[A-Z\s]" becomes "[A-Z ]".
                                if (matchValue.IndexOf(@"\s") > 0)
                                {
                                    matchValue = matchValue.Replace(@"\s", @" ");
                                }

                                // Matches "]*" followed by one more character, such as "([A-Z]*)";
                                // with MaxLength 20 it becomes "([A-Z]{0,20})". Replace changes
                                // every "]*" in the pattern.
                                if (matchValue.IndexOf("]*") > 0 && matchValue.IndexOf("]*") == matchValue.Length - 3)
                                {
                                    if (Properties.MaxLength > 0)
                                    {
                                        matchValue = matchValue.Replace("]*", "]{0," + Properties.MaxLength + "}");
                                    }
                                }
                                else if (matchValue.IndexOf("*") > 0)
                                {
                                    // Handles a star in the last or second-to-last place; with
                                    // MaxLength 20, "[A-Z]*" becomes "[A-Z]{0,20}". A MaxLength of
                                    // 0 leaves the pattern unbounded.
                                    if (matchValue.IndexOf("*") == matchValue.Length - 1 ||
                                        matchValue.IndexOf("*") == matchValue.Length - 2)
                                    {
                                        if (Properties.MaxLength > 0)
                                        {
                                            matchValue = matchValue.Replace("*", "{0," + Properties.MaxLength + "}");
                                        }
                                    }
                                }

                                Properties.Mask.EditMask = matchValue;
                                Properties.Mask.AutoComplete = AutoCompleteType.Strong;
                            }
                        }
                    }

                    if (propertyRules.RuleExists("CommonBusinessRules.UpperCaseRequired"))
                    {
                        Properties.CharacterCasing = CharacterCasing.Upper;
                    }

                    // Mandatory fields never accept null input. Otherwise Nullable<T> properties
                    // such as int? get True, other generic types get False, and non-generic types
                    // such as string get False unless the type is System.Nullable itself.
                    var allowNullInput = DefaultBoolean.True;
                    if (isMandatory)
                    {
                        allowNullInput = DefaultBoolean.False;
                    }
                    else
                    {
                        // we check to make sure the data type is Nullable, if it is we want AllowNullInput = True
                        Type propType = objectToBindTo.GetType().GetProperty(propertyToBind).PropertyType;
                        if (propType.IsGenericType)
                        {
                            if (propType.GetGenericTypeDefinition() != typeof(Nullable<>))
                                allowNullInput = DefaultBoolean.False;
                        }
                        else if (propType != typeof(Nullable))
                        {
                            allowNullInput = DefaultBoolean.False;
                        }
                    }
                    Properties.AllowNullInput = allowNullInput;
                }
            }

            // Reached for both the null-object and bound paths, so linked controls see the new
            // mandatory and read-only state.
            _displayState.ApplyStyle();
            DisplayStateChanged?.Invoke(this, EventArgs.Empty); // used by linked controls like ExtDateTimePicker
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

        public QAControlName QAControlType
        {
            get { return QAControlName.ExtTextEdit; }
        }

        #endregion

        public int TextLength
        {
            // A null Text counts as length 0.
            get { return this.Text == null ? 0 : this.Text.Length; }
        }

        /// <summary>
        /// Selects all on entry and records when entry happened, so OnClick can tell a click that
        /// arrives with focus.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (CanFocus)
            {
                //mose clients require this event to select all text when the control is entered
                SelectAll();
            }

            // +1000000 = 0.1 of a second
            _enteredOn = VALNEVIK.Huxley.Utilities.DateUtility.NowForClient().Ticks + 1000000;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            _displayState.ApplyStyle();

            DisplayStateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A click within 0.1 s of entering re-selects all after the base handler, so the click
            // that gave focus leaves the text selected rather than just a caret; later clicks
            // behave normally.
            if (_enteredOn > VALNEVIK.Huxley.Utilities.DateUtility.NowForClient().Ticks && CanFocus)
            {
                SelectAll();
            }
        }

        /// <summary>
        /// Selects all only on the first visibility change, shown or hidden, in the control's
        /// lifetime; _hasSelectedAll is never reset.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!_hasSelectedAll)
            {
                SelectAll();
                _hasSelectedAll = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Applies only with a selection and no Alt, Shift or Control; these two keys then
            // bypass the base handler entirely.
            if (SelectionLength != 0 && !e.Alt && !e.Shift && !e.Control)
            {
                if (e.KeyCode == Keys.Right)
                {
                    //shift the start selection postion to the end of current selection and decrement selection length by 1.
                    // quite odd but replicates how windows text cut & paste works.
                    SelectionStart = (SelectionStart + SelectionLength) - 1;
                    SelectionLength = 0;

                    return;
                }
                else if (e.KeyCode == Keys.Left)
                {
                    // Selection start 2, length 5: Left leaves the caret at 3, while Right leaves
                    // it at 6.
                    SelectionStart += 1;
                    SelectionLength = 0;
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        protected override bool OnInvalidValue(Exception sourceException)
        {
            bool result = base.OnInvalidValue(sourceException);
            // Only RegEx masks turn a false base result into true and clear ErrorText; every other
            // mask type keeps the base result.
            if (Properties.Mask.MaskType == MaskType.RegEx && !result)
            {
                // means ignore an invalid value for regular expression types.
                // silly I know, but just not  not displaying a message is not good enough as it still supresses
                // and incorrect mask entry, which is not what we want
                ErrorText = "";
                result = true;
            }
            return result;
        }
        #region ICanCutCopyPasteUndo

        /// <summary>
        /// Explicit interface members forward straight to the TextEdit base members.
        /// </summary>
        int ICanCutCopyPasteUndo.SelectionLength
        {
            get { return base.SelectionLength; }
            set { base.SelectionLength = value; }
        }

        bool ICanCutCopyPasteUndo.CanUndo
        {
            get { return base.CanUndo; }
        }

        #endregion

        #region IForceDisabledControl

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            // Stored by the force-enabled component made in InitializeComponent; hidden from
            // serialization.
            get { return _forceEnabledState.ForceDisabled; }
            set { _forceEnabledState.ForceDisabled = value; }
        }

        #endregion

        #region IForceHideControl
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            // Stored by the force-visible component made in InitializeComponent; hidden from
            // serialization.
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }

        #endregion

        [Browsable(true)]
        [DefaultValue(false)]
        public bool ForceImmediateBindingUpdate { get; set; }

        /// <summary>
        /// A settable delegate property rather than an event, so assigning it replaces any handler
        /// already set.
        /// </summary>
        public EventHandler DisplayStateChanged { get; set; }
       
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // When enabled, every text change writes the value to the data source at once instead
            // of waiting for the binding's update mode.
            if (!ForceImmediateBindingUpdate)
                return;

            this.WriteValueToDataSource();
        }

        #region ISupportInitialize
        /// <summary>
        /// Does nothing here; virtual so subclasses can hook designer initialization.
        /// </summary>
        public virtual void BeginInit()
        {
            //noop
        }
        public virtual void EndInit()
        {
            //noop
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the force-state components registered with it;
            // the display-text handler is removed on every call.
            if (disposing && (components != null)) components.Dispose();
            CustomDisplayText -= HandleCustomDisplayText;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Set once by OnVisibleChanged after its first select-all.
        /// </summary>
        private bool _hasSelectedAll;
        private System.ComponentModel.IContainer components = null;
        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;
        /// <summary>
        /// Client-clock ticks at which the entry window closes, set in OnEnter and compared in
        /// OnClick.
        /// </summary>
        private long _enteredOn;

        /// <summary>
        /// Both force-state objects are registered in components, for disposal, and point AppliesTo
        /// at this control; the margin is also set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceEnabledState = new VALNEVIK.Huxley.UI.Controls.ForceEnabledState(this.components);
            this._forceVisibleState = new VALNEVIK.Huxley.UI.Controls.ForceVisibleState(this.components);
            // 
            // _forceEnabledState
            // 
            this._forceEnabledState.AppliesTo = this;
            // 
            // _forceVisibleState
            // 
            this._forceVisibleState.AppliesTo = this;
            // 
            // ExtTextEdit
            // 
            this.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.ResumeLayout(false);

        }
    }
}
