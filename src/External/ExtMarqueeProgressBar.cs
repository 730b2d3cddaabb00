/*
 * Wraps the DevExpress MarqueeProgressBarControl so it exposes the Huxley control type, hover-help
 * tag, QA and blinky properties, and a Border object initialised from Border.Default(). Value maps
 * onto EditValue, BeginInit and EndInit are empty virtual hooks for ISupportInitialize, and the
 * components container created in InitializeComponent is disposed in Dispose.
 */
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtMarqueeProgressBar : MarqueeProgressBarControl, IStandardControl, IQAControl, ISupportInitialize
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Content serialisation makes the designer write Border's own properties into the form
        /// code instead of assigning a new Border object.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border { get; set; } = Border.Default();

        public ExtMarqueeProgressBar()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The control is added to the container before InitializeComponent runs; a null container
        /// throws at the Add call.
        /// </summary>
        public ExtMarqueeProgressBar(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            this.InitializeComponent();
        }

        public StandardControlType ControlType => StandardControlType.MarqueeProgressBar;

        private string _hoverHelpControlTag = string.Empty;
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get => _hoverHelpControlTag;
            set => _hoverHelpControlTag = value;
        }

        [DefaultValue("")]
        public string QAControlTag { get; set; }
        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType => QAControlName.MarqueeProgressBarControl;

        /// <summary>
        /// The getter only unboxes an int: a null EditValue or a value of any other type, such as a
        /// long, reads as 0.
        /// </summary>
        public int Value
        {
            get
            {
                if (this.EditValue is int)
                    return (int)this.EditValue;

                return 0;
            }

            set => this.EditValue = value;
        }

        /// <summary>
        /// Both are virtual no-ops, so ISupportInitialize calls from designer code do nothing
        /// unless a subclass overrides them.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
        /// <summary> 
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
