/*
 * StaTableLayoutPanel is a TableLayoutPanel that reports its standard control type and stores a
 * hover-help tag. It has no binding, QA or scaling logic. The constructor creates an empty
 * components container, which Dispose releases.
 */
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using System.ComponentModel;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public class StaTableLayoutPanel : TableLayoutPanel, IStandardControl
    {
        #region Properties (2)

        /// <summary>
        /// The control type
        /// </summary>
        public StandardControlType ControlType => StandardControlType.TableLayoutPanel;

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
            // Backed by a field that starts as string.Empty, matching DefaultValue("").
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        #endregion Properties

        #region Fields (1)

        private string _hoverHelpControlTag = string.Empty;

        #endregion Fields

        #region Constructors (1)

        public StaTableLayoutPanel()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Designer Code
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Only creates the container; no child components are added to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
