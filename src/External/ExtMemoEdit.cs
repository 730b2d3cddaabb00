namespace VALNEVIK.Huxley.UI.Controls.External
{
    using DevExpress.Utils;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Utilities;
    using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
    using VALNEVIK.Huxley.Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// The HTH-wrapper MemoEdit control.
    /// </summary>
    public class ExtMemoEdit : MemoEdit, IBindableAndFormattable, IQAControl, ICanCutCopyPasteUndo, IStandardControl, IStandardSpellCheckerOptions, ICanForceDisabled, ICanForceHidden, ISupportInitialize, IInputControlState
    {
        /// <summary>
        /// The default property name used in databinding.
        /// </summary>
        private const string _propertyName = "EditValue";

        /// <summary>
        /// The style information for this control.
        /// May be shared amongst controls, but may not be set.
        /// </summary>
        private readonly FieldDisplayState _displayState;

        /// <summary>
        /// Gets or sets a value indicating whether custom (HTH) styles
        /// will be applied to the control.
        /// </summary>
        /// <value>A boolean indicating whether custom styles are to be used.</value>
        [Browsable(true)]
        [DefaultValue(true)]
        public bool CustomStylesEnabled
        {
            // These delegate straight to the display state. The backing state is not created until
            // the end of the constructor, so they should not be touched before construction
            // completes.
            get { return _displayState.CustomStylesEnabled; }
            set { _displayState.CustomStylesEnabled = value; }
        }

        /// <summary>
        /// Represents the time the control entered at.
        /// Used to prevent the automatic SelectAll from firing when the
        /// user clicks on the control.
        /// </summary>
        private long _enteredOn;

        /// <summary>
        /// Whether or not the user has yet selected all in the control.
        /// Prevents s selective SelectAll.
        /// </summary>
        private bool _hasSelectedAll;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The object that handles this control's enabled state.
        /// </summary>
        private ForceEnabledState _forceEnabledState;

        /// <summary>
        /// The object that handles this control's visibility.
        /// </summary>
        private ForceVisibleState _forceVisibleState;

        /// <summary>
        /// The unique key of the HoverHelp entry to use for this control
        /// </summary>
        private string _hoverHelpControlTag = string.Empty;

        /// <summary>
        /// Defines whether spellchecker begin checking spelling as the user writes. False means spell checking is performed only when the SpellChecker CheckControl(this) method is called for the control.
        /// </summary>
        private bool _checkAsYouType = true;

        /// <summary>
        /// Constructs a new object of type <see cref="ExtMemoEdit"/>.
        /// </summary>
        public ExtMemoEdit()
        {
            // InitializeComponent creates the force-enabled and force-visible state objects, so it
            // must run before anything reads ForceDisabled or ForceHidden.
            this.InitializeComponent();

            // The look-and-feel, menu manager and trimming defaults apply only at run time. The
            // designer never persists them into form code.
            if (!this.DesignMode)
            {
                // Standard 'Blue' Look and Feel
                this.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
                this.Properties.LookAndFeel.UseWindowsXPTheme = false;

                // Set the default MenuManager
                this.MenuManager = HuxleyMenuManager.Default;

                // An explicit trimming choice made in the designer is left alone. Only the Default
                // value is replaced with None.
                if (this.Properties.Appearance.TextOptions.Trimming == Trimming.Default)
                {
                    // TextOptions is rebuilt from the current alignment, wrap and hotkey values so
                    // that only the trimming changes when it is assigned.
                    TextOptions textOptions = new TextOptions(
                        this.Properties.Appearance.TextOptions.HAlignment,
                        this.Properties.Appearance.TextOptions.VAlignment,
                        this.Properties.Appearance.TextOptions.WordWrap,
                        Trimming.None,
                        this.Properties.Appearance.TextOptions.HotkeyPrefix);
                    this.Properties.Appearance.TextOptions.Assign(textOptions);
                    // Without UseTextOptions the assigned text options would not take effect over
                    // the inherited appearance.
                    this.Properties.Appearance.Options.UseTextOptions = true;
                }
            }

            // The display state is created last, after the look-and-feel settings above. It is
            // readonly and is never replaced, so every style change goes through this one
            // instance.
            _displayState = new FieldDisplayState(this);
        }

        /// <summary>
        /// Gets or sets the value that identifies the source
        /// data column, or the source field within a data source,
        /// that the data-bound control is bound to.
        /// Used ONLY by the QuickAccess Tab bindings
        /// </summary>
        /// <value>The property name used in the UI Object with Databinding.</value>
        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        #region IBindableAndFormattable members

        /// <summary>
        /// Gets the property name that is to be bound.
        /// </summary>
        /// <value>The name of the bound property.</value>
        string IBindableAndFormattable.BoundPropertyName
        {
            get
            {
                // This is always "EditValue", the name used for every binding added and
                // invalidated by ApplyBindingAndFormatting.
                return _propertyName;
            }
        }

        /// <summary>
        /// The current visual state of the control.
        /// </summary>
        [DefaultValue(ControlState.Default)]
        public ControlState CurrentState { get; set; }

        /// <summary>
        /// This performs both binding and formatting to a UI object.
        /// This is to stay in line with the .NET Standard WinForms
        /// approach which does things in one step.
        /// </summary>
        /// <param name="objectToBindTo">The UI Object to bind to the control.</param>
        /// <param name="propertyToBind">The property to bind from the UI Object.</param>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // Validate that we need to bind
            // (we could be rebinding the same property).
            if (!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
            {
                // InvalidateBinding returns false when no rebinding is needed. In that case the
                // style is not reapplied and DisplayStateChanged does not fire.
                return;
            }

            // Clear bindings set in code if object
            // is null. Alows set-to-null operation. 
            if (objectToBindTo == null)
            {
                // A null object unbinds the control, so the mandatory marker is cleared. The style
                // is still reapplied and the event still fires below.
                _displayState.IsMandatory = false;
            }
            else
            {
                // Bind to the control
                this.DataBindings.Add(
                    _propertyName,
                    objectToBindTo,
                    propertyToBind,
                    true);

                // Just incase its not found - could be unbound.
                IEnumerable<IUIBusinessRuleDescriptor> uiRules = null;

                // Only IUIObject instances carry rules. Any other bound object keeps the editor's
                // existing length, casing and null settings.
                if (objectToBindTo is IUIObject)
                {
                    IEnumerable<IUIBusinessRuleDescriptor> listObjects = ((IUIObject) objectToBindTo).GetObjectRules();

                    // Apply UI Business Rules
                    if (listObjects != null)
                    {
                        // Rules are matched on both the property name and the exact runtime type.
                        // A rule declared for a base type therefore does not apply to a derived
                        // object.
                        uiRules = listObjects.Where(
                            x => x.PropertyName == propertyToBind && x.ObjectType == objectToBindTo.GetType());
                    }
                }

                // The read-only state is captured from the editor's current properties on each
                // bind, so set ReadOnly before binding.
                _displayState.IsReadOnly = this.Properties.ReadOnly;

                // Apply End Only if we need to
                if (uiRules != null && uiRules.Count() != 0)
                {
                    // Minimum
                    this.Properties.MaxLength =
                        uiRules.GetRuleParameter<int>("CommonBusinessRules.StringRequiredLength", 0);

                    // Set Maximum length
                    this.Properties.MaxLength =
                        uiRules.GetRuleParameter<int>(
                            "CommonBusinessRules.StringMaxLength", this.Properties.MaxLength);

                    // Click to indicate if required
                    _displayState.IsMandatory = uiRules.RuleExists(
                        "CommonBusinessRules.StringRequired");

                    // Check uppercase
                    if (uiRules.GetRuleParameter<bool>("CommonBusinessRules.UpperCaseRequired", false))
                    {
                        this.Properties.CharacterCasing = CharacterCasing.Upper;
                    }

                    // Null operatives
                    DefaultBoolean allowNullInput = DefaultBoolean.True;

                    // Determine if null is allowed
                    if (uiRules.RuleExists("CommonBusinessRules.StringRequired"))
                    {
                        // A required string never accepts null input, whatever the declared
                        // property type is.
                        allowNullInput = DefaultBoolean.False;
                    }
                    else
                    {
                        // Determine if the binding is nullable
                        // Generic first.
                        Type propType = objectToBindTo.GetType().GetProperty(propertyToBind).PropertyType;

                        // The property lookup throws if propertyToBind is not a public instance
                        // property of the bound object's type.
                        if (propType.IsGenericType)
                        {
                            // Is it a nullable generic?
                            if (propType.GetGenericTypeDefinition() != typeof(Nullable<>))
                            {
                                // A generic type other than Nullable<T>, such as a List<T>,
                                // disallows null input.
                                allowNullInput = DefaultBoolean.False;
                            }
                        }
                        else
                        {
                            // Is it just a ? e.g. int?
                            if (propType != typeof(Nullable))
                            {
                                // Non-generic property types are compared against the static
                                // Nullable helper class.
                                allowNullInput = DefaultBoolean.False;
                            }
                        }
                    }

                    this.Properties.AllowNullInput = allowNullInput;
                }
            }

            // Apply the Style
            _displayState.ApplyStyle();

            // Fire Display State Changed event
            this.DisplayStateChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Gets or sets the name identifier associated with the control for QuickAccess.
        /// </summary>
        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        /// <summary>
        /// Gets or sets whether or not the Control Name is used as the QT Tag
        /// </summary>
        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        /// <summary>
        /// Gets or sets whether or not the instance is used an input error provider
        /// </summary>
        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        /// <summary>
        /// Gets or sets the type of blinky to be rendered as a QuickAccess input error provider
        /// </summary>
        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        /// <summary>
        /// Gets or sets the message to be displayed as a QuickAccess input error provider
        /// </summary>
        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        /// <summary>
        /// Gets the <see cref="QAControlName"/> the control is associated with for QuickAccess.
        /// </summary>
        public QAControlName QAControlType
        {
            get
            {
                return QAControlName.TextBox;
            }
        }

        /// <summary>
        /// Get the text length.
        /// </summary>
        public int TextLength
        {
            get
            {
                if (this.Text != null)
                {
                    return this.Text.Length;
                }
                else
                {
                    return 0;
                }    
                
            }
        }

        /// <summary>
        /// Gets the Standard Control type associated with this control.
        /// </summary>
        public StandardControlType ControlType
        {
            get { return StandardControlType.ExtMemoEdit; }
        }

        /// <summary>
        /// Gets or sets the HoverHelp tag for this control.
        /// </summary>
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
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
        /// Defines whether spellchecker begin checking spelling as the user writes. False means spell checking is performed only when the SpellChecker CheckControl(this) method is called for the control.
        /// </summary>
        [DefaultValue(true)]
        public bool CheckSpellingAsYouType
        {
            get { return _checkAsYouType; }
            set { _checkAsYouType = value; }
        }

        #region Event Handlers
        #region Local Event Handlers
        /// <summary>
        /// Performs a select-all when the editor is entered.
        /// </summary>
        /// <param name="e">Unused.</param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (this.CanFocus)
            {
                this.SelectAll();
            }

            // The tick value is pushed 1,000,000 ticks (100 ms) into the future, because a tick is
            // 100 ns and there are 10,000 ticks per ms. A Click within 100 ms of Enter is treated
            // as part of the same focus action.
            _enteredOn = DateUtility.NowForClient.Invoke().Ticks + (100 * 10000);
        }

        /// <summary>
        /// Handles the keydown event of the editor so that text in the editor can be overwritten 
        /// by typing after using Ctrl + A to select all.
        /// </summary>
        /// <param name="e">The event arguments containing the event info.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Left and Right are intercepted only while text is selected and no modifier key is
            // held. Every other key, and any key with no selection, reaches the base editor.
            if (this.SelectionLength != 0)
            {
                if (!e.Alt && !e.Shift && !e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Left:
                            {
                                this.SelectionStart += 1;
                                this.SelectionLength = 0;
                                // Returning early skips base.OnKeyDown, so the base editor never
                                // processes this key press.
                                return;
                            }

                        case Keys.Right:
                            {
                                // For example, with a selection starting at 2 of length 5, the
                                // caret ends at 6.
                                this.SelectionStart = this.SelectionStart + this.SelectionLength - 1;
                                this.SelectionLength = 0;
                                return;
                            }
                    }
                }
            }

            // All keys not intercepted above get the normal editor handling.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Performs something on the mouse click event.
        /// </summary>
        /// <param name="e">The event arguments to process.</param>
        protected override void OnClick(EventArgs e)
        {
            // The click is forwarded first so that the base caret placement happens before the
            // select-all below overrides it.
            base.OnClick(e);

            // this is from pre OnEnter because clic seems to be surfaced after the OnEnter
            if (_enteredOn > DateUtility.NowForClient.Invoke().Ticks && this.CanFocus)
            {
                // A click usually arrives after Enter and would otherwise collapse the selection
                // made there, so the text is selected again inside that window.
                this.SelectAll();
            }
        }
        #endregion

        /// <summary>
        /// Responds to the Control being enabled/disabled by changing the
        /// style of the control.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The style is refreshed on every enable or disable so that disabled and mandatory
            // colouring stays in step.
            _displayState.ApplyStyle();

            // Fire Display State Changed event
            this.DisplayStateChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Fires when the visibility of the control has changed
        /// </summary>
        /// <param name="e">The event args</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Select-All (Made conditional as it would fire on textedit instances that wern't necessarily being used first - i.e. in popup menus etc.)
            if (!_hasSelectedAll)
            {
                // Select-all happens only on the first visibility change in the control's life.
                // The flag is never reset.
                this.SelectAll();
                _hasSelectedAll = true;
            }
        }

        /// <summary>
        /// Gets or sets the DevExpress MenuManager object that is used to show a pop-up menu
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDXMenuManager MenuManager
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
        /// Force a control's enabled state.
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
        /// Force a control's visible state (even if the parent is not visible).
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

        /// <summary>
        /// Gets or sets the DisplayState for this control
        /// </summary>
        /// <value>The current DisplayState object.</value>
        public FieldDisplayState DisplayState { get { return _displayState; } }

        /// <summary>
        /// Handles the updating of the control as the DisplayState is changed.
        /// </summary>
        /// <value>The handler to be fired when the DisplayState changes.</value>
        public EventHandler DisplayStateChanged { get; set; }

        #region StandardControl members

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public virtual void EndInit()
        {
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the force-enabled and force-visible state objects, so disposing
            // it releases them as well.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            _forceEnabledState = new ForceEnabledState(this.components);
            _forceVisibleState = new ForceVisibleState(this.components);
            this.SuspendLayout();

            // _forceEnabledState
            _forceEnabledState.AppliesTo = this;

            // _forceVisibleState
            _forceVisibleState.AppliesTo = this;

            // ExtMemoEdit
            this.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets or sets the value indicating the length of selected text in the memo edit.
        /// </summary>
        int ICanCutCopyPasteUndo.SelectionLength
        {
            get
            {
                // These explicit interface members expose the base editor's selection and undo
                // state to callers that only hold ICanCutCopyPasteUndo.
                return this.SelectionLength;
            }

            set
            {
                this.SelectionLength = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether changes in the <see cref="DevExpress.XtraEditors.MemoEdit"/> can be undone.
        /// </summary>
        bool ICanCutCopyPasteUndo.CanUndo
        {
            get
            {
                return this.CanUndo;
            }
        }

        #endregion
    }
}
