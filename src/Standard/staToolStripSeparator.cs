/*
 * A toolbar separator that carries the same help and QA tags as the other toolbar items and can be
 * forced disabled or hidden. The forcing is done through two helpers owned by a private container.
 * It reports itself as a non-interactive template control and, to QA tooling, as a separator. The
 * constructor creates the helpers through InitializeComponent, and Dispose releases them.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    [System.Drawing.ToolboxBitmap("System.Windows.Forms.staToolStripSeparator")]
    public class staToolStripSeparator : System.Windows.Forms.ToolStripSeparator, IStandardControl, IQAControl, ICanForceDisabled, ICanForceHidden
    {
        #region Component Designer variables

        private System.ComponentModel.IContainer components;

        #endregion
        public staToolStripSeparator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Implemented explicitly, so ControlType is reachable only through an IStandardControl
        /// reference, not through a staToolStripSeparator variable.
        /// </summary>
        StandardControlType IStandardControl.ControlType
        {
            get { return StandardControlType.NonInteractiveTemplateControl; }
        }

        /// <summary>
        /// Hoverhelp Control Tag
        /// </summary>
        /// <remarks>
        /// This is the data or tag that corresponds to the Hoverhelp message on the
        /// client
        /// </remarks>
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        /// <summary>
        /// The consumer-provided key for this particular configured control in the client.
        /// </summary>
        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(default(int))]
        public int BlinkyType { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }


        public QAControlName QAControlType
        {
            get { return QAControlName.Separator; }
        }

        /// <summary>
        /// Delegates to the helper bound in InitializeComponent; hidden so the forced state is not
        /// written into designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return _forceEnabledState.ForceDisabled; }
            set { _forceEnabledState.ForceDisabled = value; }
        }

        #region IForceHidden
        /// <summary>
        /// Same delegation, to the visibility helper, also kept out of designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }

        #endregion
        private ForceEnabledState _forceEnabledState;

        private ForceVisibleState _forceVisibleState;

        /// <summary>
        /// On explicit disposal, releases the container and both helpers it owns before the base
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The container must exist before the helpers are created in it, and each helper is bound
        /// to this separator through AppliesTo before the Force properties are used.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceEnabledState = new ForceEnabledState(components);
            this._forceVisibleState = new ForceVisibleState(components);
            this._forceEnabledState.AppliesTo = this;
            this._forceVisibleState.AppliesTo = this;
        }

        private string _hoverHelpControlTag = string.Empty;
    }
}
