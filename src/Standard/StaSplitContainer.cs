/*
 * StaSplitContainer is a SplitContainer that carries the standard-control, QA-tagging and binding
 * contracts. ApplyBindingAndFormatting binds its Text property to a source property. Unlike the
 * label controls it does no DPI rescaling and has no forced-state helpers. It creates an empty
 * components container, which Dispose releases.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    /// <summary>
    /// The toolbox icon is borrowed from the stock SplitContainer.
    /// </summary>
    [ToolboxBitmap(typeof(SplitContainer))]
    public class StaSplitContainer : SplitContainer, IStandardControl, IBindableAndFormattable, IQAControl
    {
        #region Fields
        /// <summary>
        /// The bound property is Text; BoundPropertyName reports this same constant.
        /// </summary>
        private const string _propertyName = "Text";
        private string _hoverHelpControlTag = string.Empty;
        #endregion Fields

        #region Properties (10)

        /// <summary>
        /// The control type
        /// </summary>
        public StandardControlType ControlType => StandardControlType.Splitter;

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

        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        // NOTE: Interface implementation
        string IBindableAndFormattable.BoundPropertyName => _propertyName;

        /// <summary>
        /// These DefaultValue attributes equal the type defaults, so the designer omits untouched
        /// values.
        /// </summary>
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

        public QAControlName QAControlType => QAControlName.NamingContainer;


        #endregion Properties

        #region Constructors (1)

        public StaSplitContainer()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Methods (1)

        // NOTE: Interface implementation
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // Returns early when InvalidateBinding returns false. The null check follows, so a
            // null source still reaches InvalidateBinding and only skips the Add.
            if(!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind)) return; // if already correctly set

            if(objectToBindTo == null) return;

            // The three-argument Add uses no formatting and the default update-on-validation mode.
            this.DataBindings.Add(_propertyName, objectToBindTo, propertyToBind);
        }

        #endregion Methods

        #region Designer Code
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Only creates an empty container, which the Dispose override releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
