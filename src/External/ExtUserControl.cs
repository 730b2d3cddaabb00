/*
 * Extends the DevExpress XtraUserControl with the standard and QA tagging properties,
 * high-contrast colours, and a lookup of the nearest view container. The constructor and
 * OnVisibleChanged both apply system control colours when Windows high contrast is on,
 * AllowApplyHighContrast is true and the control is not in design mode. The constructor also
 * switches to the default Windows look and feel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public class ExtUserControl : XtraUserControl, IStandardControl, IQAControl
	{
		#region Construction and Finalisation

		public ExtUserControl()
		{
            InitializeComponent();
            // This check runs in the base constructor, before any subclass constructor body, so
            // AllowApplyHighContrast is still true here. A subclass that clears it in its
            // constructor affects only OnVisibleChanged.
            if (SystemInformation.HighContrast && AllowApplyHighContrast && !DesignMode)
            {
                LookAndFeel.UseWindowsXPTheme = true;
                LookAndFeel.UseDefaultLookAndFeel = true;
                BackColor = SystemColors.Control;
                ForeColor = SystemColors.ControlText;
            }
		}
		#endregion

		#region Protected Members
        /// <summary>
        /// False for when this control has its own rendering logic (paint event) that is not required to change while in highcontrast mode
        /// </summary>
        [Browsable(false)]
        [DefaultValue(true)]
        protected bool AllowApplyHighContrast = true;

        #endregion

        #region IStandardControl Members

        /// <summary>
        /// Virtual so subclasses can report a more specific control type.
        /// </summary>
        public virtual StandardControlType ControlType => StandardControlType.UserControl;

        #region HoverHelpControlTag Property

        /// <summary>
        /// Starts as an empty string and is stored exactly as assigned.
        /// </summary>
        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get => _hoverHelpControlTag;

            set => _hoverHelpControlTag = value;
        }
        #endregion
        #endregion

        #region IQAControl Members

        /// <summary>
        /// The QA members are plain stored values with no behaviour here; QAControlType is a
        /// constant for user controls.
        /// </summary>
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

        public QAControlName QAControlType => QAControlName.QAUserControl;
        #endregion

        /// <summary>
        /// Reapplies the system colours after the base handling each time the control becomes
        /// visible, so a colour changed while hidden is reset when the control is shown.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && SystemInformation.HighContrast && AllowApplyHighContrast && !DesignMode)
            {
                BackColor = SystemColors.Control;
                ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Returns the nearest IViewContainer, starting with this control itself and moving up
        /// through Parent, or null when no control in the chain implements it. Example: a control
        /// inside a panel inside a container view returns that view and stops there, without
        /// looking further up.
        /// </summary>
        protected IViewContainer GetViewContainerForForm()
        {
            IViewContainer returnContainer = null;
            // start with this control and walk up through its parents

            Control parent = this;
            do
            {
                if (parent is IViewContainer)
                {
                    returnContainer = parent as IViewContainer;
                }
                parent = parent.Parent;
            }
            // keep going up the parents until a view container has been found
            while (parent != null && returnContainer == null);
            return returnContainer;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

    }
}
