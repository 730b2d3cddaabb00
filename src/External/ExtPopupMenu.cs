namespace VALNEVIK.Huxley.UI.Controls.External
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using VALNEVIK.Huxley.UI.API.Base;

    /// <summary>
    /// The HTH-wrapper for DevExpress' PopupMenu.
    /// </summary>
    public class ExtPopupMenu : PopupMenu, IStandardControl
    {
        /// <summary>
        /// The HoverHelp tag for this control
        /// </summary>
        private string _hoverHelpControlTag = string.Empty;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructs a new object of type <see cref="ExtPopupMenu"/>.
        /// </summary>
        public ExtPopupMenu()
        {
            // InitializeComponent hooks BeforePopup, so each popup starts with no link selected.
            this.InitializeComponent();
        }

        #region IStandardControl members

        /// <summary>
        /// Gets the Standard Control type associated with this control.
        /// </summary>
        public StandardControlType ControlType
        {
            get { return StandardControlType.ExtPopupMenu; }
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

        #endregion

        #region Local Event Handlers

        /// <summary>
        /// Handles focus behaviour before the popup menu displays.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void ExtPopupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            // Clear the selected link so no menu item is selected by default.
            if (this.Manager != null)
            {
                // Selecting a null link clears any item highlighted from the previous popup.
                this.Manager.SelectLink(null);
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The components container holds nothing added by this class, but it is still disposed
            // before the base menu.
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
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            base.BeforePopup += new System.ComponentModel.CancelEventHandler(ExtPopupMenu_BeforePopup);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }
}
