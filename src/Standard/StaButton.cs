/*
 * A WinForms button that binds its Text to a data source and runs its click handling inside a UI
 * operation trail log entry. It also adjusts its layout for DPI until that adjustment reports
 * success, and keeps forced-disabled and forced-hidden flags in two helper components.
 * InitializeComponent creates those helpers in the constructor, so ForceDisabled and ForceHidden
 * can only be used after construction.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public class StaButton : Button, IStandardControl, IBindableAndFormattable, IQAControl, ICanForceDisabled, ICanForceHidden
    {
        /// <summary>
        /// Starts false; becomes true once ChangeDPILayoutToMatchDevExpress returns true, after
        /// which OnLayout stops calling it. While the call returns false it is retried on every
        /// layout pass.
        /// </summary>
        private bool _fontChanged;

        public StaButton()
        {
            InitializeComponent();
        }

        #region IStandardControl implementation

        public StandardControlType ControlType
        {
            get { return StandardControlType.Button; }
        }

        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }
        #endregion

        #region IBindableAndFormattable Implementation

        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        private const string _propertyName = "Text";
        string IBindableAndFormattable.BoundPropertyName
        {
            get { return _propertyName; }
        }

        /// <summary>
        /// Binds Text to propertyToBind on objectToBindTo. InvalidateBinding is called even when
        /// objectToBindTo is null, and only a non-null object gets a new binding.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
            {
                //No need to apply new binding, binding already exists
                return;
            }

            if (objectToBindTo == null)
            {
                //No object to bind to
                return;
            }

            DataBindings.Add(_propertyName, objectToBindTo, propertyToBind);
        }

        #endregion

        #region IQAControl Implementation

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
            get { return QAControlName.Button; }
        }

        #endregion

        #region Events

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (!_fontChanged)
            {
                _fontChanged = StaLabel.ChangeDPILayoutToMatchDevExpress(this);
            }
            base.OnLayout(levent);
        }

        protected override void OnClick(EventArgs e)
        {
            // A button with no form, or whose form is not an IViewForm, is logged under
            // UIViewType.Invalid.
            var formTraceType = (FindForm() as IViewForm)?.UIViewType ?? UIViewType.Invalid;
            // Uses the visible text with mnemonic ampersands removed, so "&Save" is logged as
            // "Save". A blank or whitespace Text falls back to the control's Name.
            var controlTag = (String.IsNullOrWhiteSpace(Text) ? Name: Text).Replace("&", string.Empty);

            // base.OnClick is passed as a delegate, so Click handlers run only when the logger
            // invokes that delegate.
            UiOperationTrailLogger.Default.ExecuteCommand(formTraceType, controlTag, () => base.OnClick(e));
        }

        #endregion

        #region ForceEnabledity

        /// <summary>
        /// Hidden from designer serialization, so the value is not written into generated form
        /// code. It lives only in _forceEnabledState.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return _forceEnabledState.ForceDisabled; }
            set { _forceEnabledState.ForceDisabled = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }
        #endregion

        #region Component Designer Code
        /// <summary>
        /// Passed to both force-state helpers when they are constructed, and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Sets the default Margin to left 3 and top 8 with no right or bottom margin.
        /// ResumeLayout(false) resumes layout without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceEnabledState = new VALNEVIK.Huxley.UI.Controls.ForceEnabledState(this.components);
            this._forceVisibleState = new VALNEVIK.Huxley.UI.Controls.ForceVisibleState(this.components);
            this.SuspendLayout();
            // 
            // _forceEnabledState
            // 
            this._forceEnabledState.AppliesTo = this;
            // 
            // _forceVisibleState
            // 
            this._forceVisibleState.AppliesTo = this;
            // 
            // StaButton
            // 
            this.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;
        #endregion
    }
}
