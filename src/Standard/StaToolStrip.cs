/*
 * StaToolStrip is a ToolStrip that carries the standard-control and QA-tagging properties and can
 * hold a CachedRoundedBackgroundPainter. The constructor applies a left padding of 5 and hooks
 * Disposed so any painter assigned then is disposed with the strip. BeginInit and EndInit do
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public class StaToolStrip : ToolStrip, IStandardControl, IStandardToolStrip, IQAControl, ISupportInitialize
    {
        #region Fields (2)

        private System.ComponentModel.IContainer components = null;
        private string _hoverHelpControlTag = string.Empty;

        #endregion Fields

        #region Properties (9)

        /// <summary>
        /// The control type
        /// </summary>
        public StandardControlType ControlType => StandardControlType.StageableToolStrip;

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
        /// Read nowhere here; a painter assigned to this strip is disposed when the strip is, so it
        /// should not be shared with another live control.
        /// </summary>
        public CachedRoundedBackgroundPainter RoundedBackgroundPainter { get; set; }

        public QAControlName QAControlType => QAControlName.StageableToolStrip;


        #endregion Properties

        #region Constructors (1)

        public StaToolStrip()
            : base()
        {
            this.InitializeComponent();
            // Cleanup is tied to the Disposed event, which fires after base disposal.
            this.Disposed += new EventHandler(StaToolStripDisposed);
        }

        private void StaToolStripDisposed(object sender, EventArgs e)
        {
            // The null-conditional call skips disposal when no painter was set.
            this.RoundedBackgroundPainter?.Dispose();    
        }

        #endregion Constructors

        #region Methods (2)

        // NOTE: Required for embedded resource
        public virtual void BeginInit() { }
        /// <summary>
        /// No-op ISupportInitialize members for designer-generated calls.
        /// </summary>
        public virtual void EndInit() { }

        #endregion Methods

        #region Designer Code
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only sets 5 pixels of left padding. components is never assigned, so the null check in
        /// Dispose skips it.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StaToolStrip
            // 
            this.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
