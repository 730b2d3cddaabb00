/*
 * StaLinkLabel is a LinkLabel with the same binding, QA-tagging and forced-state wiring as
 * StaLabel, binding its Text property. It calls StaLabel's static ChangeDPILayoutToMatchDevExpress
 * on layout until a container ancestor is found. Because it is not a StaLabel, only its font is
 * rescaled and never its width. Pressing the space key raises a link click.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;
using System.Runtime.CompilerServices;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    /// <summary>
    /// Standard Huxley LinkLabel
    /// </summary>
    public class StaLinkLabel : LinkLabel, IStandardControl, IBindableAndFormattable, IQAControl, ICanForceDisabled, ICanForceHidden
    {
        #region Fields (2)
        /// <summary>
        /// Single source for the bound property name, read by both binding members.
        /// </summary>
        private const string _propertyName = "Text";
        /// <summary>
        /// Set once the shared DPI routine finds a container; after that, layout no longer rescales
        /// the font.
        /// </summary>
        bool _fontChanged;
        #endregion Fields

        #region Properties (9)

        /// <summary>
        /// The control type
        /// </summary>
        public StandardControlType ControlType => StandardControlType.Linklabel;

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

        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        // NOTE: Interface implementation
        string IBindableAndFormattable.BoundPropertyName => _propertyName;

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

        public QAControlName QAControlType => QAControlName.LinkLabel;

        #endregion Properties

        #region Constructors (1)

        public StaLinkLabel()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Methods (4)

        // NOTE: Interface implementation
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // Returns early when InvalidateBinding returns false. A null source still reaches
            // InvalidateBinding and only skips the Add.
            if(!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind)) return; // if already correctly set

            if(objectToBindTo == null) return;

            this.DataBindings.Add(_propertyName, objectToBindTo, propertyToBind);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Rescaling happens before base layout, so this pass already uses the smaller font.
            if(!_fontChanged)
                _fontChanged = StaLabel.ChangeDPILayoutToMatchDevExpress(this);

            base.OnLayout(levent);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Space raises OnLinkClicked with a null Link, so LinkClicked handlers must cope with
            // e.Link being null. Marking the key handled keeps the base class from processing it;
            // every other key goes to the base.
            if(e.KeyChar == ' ')
            {
                this.OnLinkClicked(new LinkLabelLinkClickedEventArgs(null));
                e.Handled = true;
            }
            else
                base.OnKeyPress(e);
        }

        #endregion Methods

        #region ICanForce
        /// <summary>
        /// Delegates to the helper made in InitializeComponent and is hidden from designer
        /// serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return this._forceEnabledState.ForceDisabled; }
            set { this._forceEnabledState.ForceDisabled = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }
        #endregion

        #region Designer Code
        private System.ComponentModel.IContainer components = null;

        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;
        private string _hoverHelpControlTag = string.Empty;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }


        /// <summary>
        /// Sets up the same helpers and margin as StaLabel and also turns AutoSize on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceEnabledState = new ForceEnabledState(this.components);
            this._forceVisibleState = new ForceVisibleState(this.components);
            this.SuspendLayout();
            //
            // _forceEnabledState
            // 
            this._forceEnabledState.AppliesTo = this;
            //
            // _forceVisibleState
            // 
            this._forceVisibleState.AppliesTo = this;
            this.AutoSize = true;
            this.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
