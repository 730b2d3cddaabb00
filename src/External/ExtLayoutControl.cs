/*
 * Wraps the DevExpress layout control with automatic tab ordering switched off and, outside design
 * mode, end-user layout customization disabled. It also reports a fixed control type and carries a
 * HoverHelp tag.
 */
using DevExpress.XtraLayout;
using VALNEVIK.Huxley.UI.API.Base;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtLayoutControl : LayoutControl, IStandardControl
    {
        private System.ComponentModel.IContainer components;

        public ExtLayoutControl() : base()
        {
            this.InitializeComponent();
            // With automatic tab ordering off, the layout does not assign tab order to its items
            // itself.
            this.OptionsFocus.EnableAutoTabOrder = false;

            if (!this.DesignMode)
            {
                // At design time customization stays available so the layout can still be edited
                // in the designer.
                this.AllowCustomization = false;
            }
        }

        public StandardControlType ControlType { get { return StandardControlType.ExtLayoutControl; } }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [System.ComponentModel.DefaultValue("")]
        public string HoverHelpControlTag
        {
            get
            {
                return this._hoverHelpControlTag;
            }
            set
            {
                this._hoverHelpControlTag = value;
            }
        }

        #region Designer

        /// <summary>
        /// Empty by default, matching the DefaultValue attribute on HoverHelpControlTag.
        /// </summary>
        private string _hoverHelpControlTag = string.Empty;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only creates the container that Dispose later disposes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
