/*
 * Wraps a DevExpress check box as an application control that reports its own control type,
 * carries QA and hover-help tags, and binds its Checked state to a data source.
 * InitializeComponent builds a component container first, then attaches the force-disabled and
 * force-hidden helpers to the control. ForceDisabled and ForceHidden simply pass through to those
 * helpers. Dispose later releases that same container.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    using API.Base;
    using Framework.Utilities;
    using UI.Utilities;
    using Standard;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;

    public class ExtCheckEdit : CheckEdit, IStandardControl, IQAControl, IBindableAndFormattable, ICanForceDisabled, ICanForceHidden, ISupportInitialize
    {
        /// <summary>
        /// Single source for the bound property name: ApplyBindingAndFormatting binds to it, and
        /// BoundPropertyName reports it, so the two can't drift apart.
        /// </summary>
        private const string _propertyName = "Checked";
        private System.ComponentModel.IContainer components;
        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;
        private string _hoverHelpControlTag = string.Empty;

        public ExtCheckEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Inverted view of Checked, for example setting NotChecked to true clears the check box.
        /// </summary>
        public bool NotChecked
        {
            get { return !Checked; }
            set { Checked = !value; }
        }



        StandardControlType IStandardControl.ControlType
        {
            get { return StandardControlType.ExtCheckEdit; }
        }
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file"), DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        #region IBindableAndFormattable

        [Browsable(true)]
        [Category("Brivodex")]
        [DefaultValue((string)null)]
        public string BindingControlSource { get; set; }

        string IBindableAndFormattable.BoundPropertyName
        {
            get { return _propertyName; }
        }

        /// <summary>
        /// If InvalidateBinding returns false, the method leaves without touching the bindings. A
        /// null object exits after the old binding has been dealt with, so the control ends up
        /// unbound. Otherwise Checked is bound with formatting on, and the source is written
        /// whenever Checked changes, not only when focus leaves.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // remove existing binding
            if (!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind)) return;

            // if no bind object returned then jsut exit
            if (objectToBindTo == null) return;

            // Add new binding
            this.DataBindings.Add(_propertyName, objectToBindTo, propertyToBind, true,
                                  DataSourceUpdateMode.OnPropertyChanged);
        }

        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// BeginInit and EndInit do nothing here. They are virtual, so a subclass can react to
        /// designer initialisation.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        #endregion

        #region IQAControl

        [DefaultValue((string)null)]
        public string QAControlTag { get; set; }

        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        [DefaultValue((string)null)]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType { get { return QAControlName.ExtCheckEdit; } }

        /// <summary>
        /// Returning true draws the focus rectangle even when Windows would hide keyboard cues.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get { return true; }
        }

        #endregion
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
        #region Code Helpers

        /// <summary>
        /// The container was handed to both state helpers in InitializeComponent and is disposed
        /// before the base control.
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
        /// The container must exist before the two state helpers, because each is constructed with
        /// it. Setting AppliesTo ties both helpers to this check box. AutoWidth sizes the control
        /// to its caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            _forceEnabledState = new ForceEnabledState(components);
            _forceVisibleState = new ForceVisibleState(components);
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
            // ExtCheckEdit
            // 
            this.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.Properties.AutoWidth = true;
            this.ResumeLayout(false);

        }

        #endregion

    }
}
