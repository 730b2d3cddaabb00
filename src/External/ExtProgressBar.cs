/*
 * A DevExpress progress bar exposed through plain int Value, Minimum, Maximum and Step members,
 * plus the application's standard-control and QA contracts and a designer-editable Border. The
 * range and step members forward straight to the repository Properties, while Value reads and
 * writes EditValue. The container constructor registers the bar with its owner before
 * InitializeComponent runs.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtProgressBar : ProgressBarControl, IStandardControl, IQAControl, ISupportInitialize
    {
        private IContainer components;

        #region ctor.

        public ExtProgressBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding to the container first lets that container dispose the bar along with its other
        /// components.
        /// </summary>
        public ExtProgressBar(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Starts from Border.Default() and is serialized as content, so the designer writes the
        /// border's own properties rather than replacing the object.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border { get; set; } = Border.Default();

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        public StandardControlType ControlType
        {
            get { return StandardControlType.ExtendedSimplePanelControl; }
        }

        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true),
        DefaultValue(""),
        Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }


        #region IQAControl Members

        [DefaultValue("")]
        public string QAControlTag { get; set; }
        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType
        {
            get { return QAControlName.QAControlName_NONE; }
        }
        #endregion

        /// <summary>
        /// Returns EditValue only when it holds a boxed Int32. Null or any other type, such as a
        /// decimal 5.0 or a long, reads back as 0. Setting boxes the int into EditValue.
        /// </summary>
        public int Value
        {
            get
            {
                if (EditValue is Int32)
                {
                    return (Int32)EditValue;
                }
                return 0;
            }
            set { EditValue = value; }
        }

        /// <summary>
        /// Minimum, Maximum and Step keep no state of their own; they pass straight through to
        /// Properties.
        /// </summary>
        public Int32 Maximum
        {
            get { return Properties.Maximum; }
            set { Properties.Maximum = value; }
        }

        public Int32 Minimum
        {
            get { return Properties.Minimum; }
            set { Properties.Minimum = value; }
        }

        public Int32 Step
        {
            get { return Properties.Step; }
            set { Properties.Step = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
