/*
 * A plain DevExpress panel that carries the application's standard-control, QA and
 * force-disabled/force-hidden contracts. InitializeComponent creates two state helpers inside the
 * components container and points both at this panel. ForceDisabled and ForceHidden only read and
 * write those helpers, so InitializeComponent must run before either property is used. When the
 * panel loads under Windows high-contrast mode, outside the designer, it drops its skin and takes
 * the system default colours.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.ComponentModel;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtPanelControlSimple : PanelControl, IStandardControl, IQAControl, ICanForceDisabled, ICanForceHidden
    {
        private IContainer components;
        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;

        public ExtPanelControlSimple()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the helpers are created and attached, then resumed without
        /// forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.SuspendLayout();
            _forceEnabledState = new ForceEnabledState(components);
            _forceVisibleState = new ForceVisibleState(components);
            _forceEnabledState.AppliesTo = this;
            _forceVisibleState.AppliesTo = this;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The colour override is applied before base.OnLoaded is called. In the designer it is
        /// skipped, so design-time colours stay as set.
        /// </summary>
        protected override void OnLoaded()
        {
            // patch for colors!
            if (SystemInformation.HighContrast && !this.DesignMode)
            {
                LookAndFeel.UseWindowsXPTheme = true;
                LookAndFeel.UseDefaultLookAndFeel = true;
                BackColor = Control.DefaultBackColor;
                ForeColor = Control.DefaultForeColor;
            }

            base.OnLoaded();
        }

        #region IStandardControl

        public StandardControlType ControlType
        {
            get { return StandardControlType.ExtendedSimplePanelControl; }
        }

        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true),
        DefaultValue(""),
        Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")
        ]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }
        #endregion

        #region IQAControl
        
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
        /// <summary>
        /// Reports no QA control type, whatever the QA tag properties hold.
        /// </summary>
        public QAControlName QAControlType
        {
            get { return QAControlName.QAControlName_NONE; }
        }
        #endregion

        #region ForceEnabled

        /// <summary>
        /// Hidden from designer serialization, so the forced state is never written into form code
        /// and is only set at run time.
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
    }
}
