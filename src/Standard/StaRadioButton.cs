/*
 * StaRadioButton is a RadioButton that binds its Checked property and pushes each change to the
 * source immediately. Like StaLabel it shrinks its font once on layout through
 * StaLabel.ChangeDPILayoutToMatchDevExpress, but never its width, because it is not a StaLabel.
 * Forced enabled and visible states go through helper components that InitializeComponent creates
 * and Dispose releases.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public class StaRadioButton : RadioButton, IStandardControl, IBindableAndFormattable, IQAControl, ICanForceDisabled, ICanForceHidden
    {
        #region Fields (2)
        /// <summary>
        /// The control binds Checked rather than Text, unlike the label controls.
        /// </summary>
        private const string _propertyName = "Checked";
        bool _fontChanged;
        #endregion Fields

        #region Properties (10)

        /// <summary>
        /// Always returning true makes the focus rectangle draw even when Windows is hiding
        /// keyboard cues.
        /// </summary>
        protected override bool ShowFocusCues => true;

        /// <summary>
        /// The control type
        /// </summary>
        StandardControlType IStandardControl.ControlType => StandardControlType.RadioButton;

        /// <summary>
        /// The HoverHelp tag for this control
        /// </summary>
        /// <value>
        /// The hover help control tag.
        /// </value>
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        // NOTE: Interface implementation
        string IBindableAndFormattable.BoundPropertyName => _propertyName;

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

        public QAControlName QAControlType => QAControlName.RadioButton;


        #endregion Properties

        #region Constructors (1)

        public StaRadioButton()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Methods (5)

        // NOTE: Interface implementation
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // Returns early when InvalidateBinding returns false; a null source is still passed to
            // it and only the Add is skipped.
            if(!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind)) return; // if already correctly set

            if(objectToBindTo == null) return;

            // Formatting is enabled, and OnPropertyChanged writes Checked back to the source as
            // soon as it changes, rather than waiting for validation.
            this.DataBindings.Add(_propertyName, objectToBindTo, propertyToBind, true, DataSourceUpdateMode.OnPropertyChanged);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Once a container ancestor exists, the flag stays true and later layouts skip the
            // rescale.
            if(!_fontChanged)
                _fontChanged = StaLabel.ChangeDPILayoutToMatchDevExpress(this);

            base.OnLayout(levent);
        }

        #endregion Methods

        #region ICanForce
        /// <summary>
        /// Delegates to the enabled-state helper and is hidden from designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return this._forceEnabledState.ForceDisabled; }
            set { this._forceEnabledState.ForceDisabled = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }
        #endregion

        #region Designer Code
        private System.ComponentModel.IContainer components = null;

        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;
        private string _hoverHelpControlTag = string.Empty;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }


        /// <summary>
        /// Creates the container and both state helpers, points them at this control and sets a
        /// margin of 3 on the left and 8 on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceEnabledState = new ForceEnabledState(this.components);
            this._forceVisibleState = new ForceVisibleState(this.components);
            this.SuspendLayout();
            // 
            // _forceEnabledState
            // 
            this._forceEnabledState.AppliesTo = this;
            // 
            // _forceVisibleState
            // 
            this._forceVisibleState.AppliesTo = this;
            this.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
