/*
 * StaLabel is a WinForms Label that plugs into the host framework's standard-control,
 * data-binding, QA-tagging and force-disable/force-hide contracts. ApplyBindingAndFormatting binds
 * the label's Text to a property of a source object. On each layout pass, until a container
 * ancestor is found, OnLayout calls the shared static ChangeDPILayoutToMatchDevExpress. When the
 * container's auto-scale width gives a factor below 0.9, that method shrinks the font, and for
 * right-aligned labels ending in ":" it also resizes the width. StaLinkLabel and StaRadioButton
 * reuse the same static method. The forced enabled and visible states are delegated to two helper
 * components that InitializeComponent creates and that Dispose releases through the components
 * container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Utilities;
using System.Runtime.CompilerServices;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    /// <summary>
    /// ToolboxBitmap reuses the stock Label icon for this control in the designer toolbox.
    /// </summary>
    [ToolboxBitmap(typeof(Label))]
    public class StaLabel : Label, IStandardControl, IBindableAndFormattable, IQAControl, ICanForceDisabled, ICanForceHidden, ISupportInitialize
    {
        #region Fields (2)
        /// <summary>
        /// Name of the bound property, used by ApplyBindingAndFormatting and reported through
        /// BoundPropertyName; the two stay in step because both read this one constant.
        /// </summary>
        private const string _propertyName = "Text";
        /// <summary>
        /// Becomes true once ChangeDPILayoutToMatchDevExpress finds a container ancestor. From then
        /// on OnLayout stops calling it, so the font is rescaled at most once per instance.
        /// </summary>
        bool _fontChanged;
        #endregion Fields

        #region Properties (9)

        /// <summary>
        /// The control type
        /// </summary>
        StandardControlType IStandardControl.ControlType => StandardControlType.Label;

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
            // The backing field starts as string.Empty, matching DefaultValue(""), so the designer
            // does not serialize an untouched tag.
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
        /// Each DefaultValue on these auto-properties equals the type's default value, so the
        /// designer omits them unless they are changed.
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

        public QAControlName QAControlType => QAControlName.Label;


        #endregion Properties

        #region Constructors (1)

        public StaLabel()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Methods (5)

        // NOTE: Interface implementation
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // When InvalidateBinding returns false the method stops here. The null check comes
            // after this call, so InvalidateBinding is still called with a null source; only the
            // Add below is skipped.
            if(!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind)) return; // if already correctly set

            if(objectToBindTo == null) return;

            // This three-argument Add overload uses no formatting and the WinForms default update
            // mode, which writes back to the source on validation.
            this.DataBindings.Add(_propertyName, objectToBindTo, propertyToBind);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The scaling runs before base.OnLayout, so the base layout already uses the changed
            // font and size.
            if(!_fontChanged)
                _fontChanged = ChangeDPILayoutToMatchDevExpress(this);

            base.OnLayout(levent);
        }

        /// <summary>
        /// Returns true as soon as a ContainerControl ancestor exists, whether or not anything was
        /// scaled, and false only when there is none yet. Callers store the result so they retry on
        /// later layouts until the control is parented.
        /// </summary>
        internal static bool ChangeDPILayoutToMatchDevExpress(Control control)
        {
            ContainerControl parentContainer = FindParentContainer(control);
            if(parentContainer != null)
            {
                // Reference widths that CurrentAutoScaleDimensions.Width is compared against: 6 in
                // Font mode and 96 in Dpi mode.
                const float AutoScaleFont = 6.0f;
                const float AutoScaleDpi = 96.0f;
                // A match in either mode means no scaling is done. AutoScaleMode None or Inherit
                // satisfies neither branch, so nothing changes, yet true is still returned.
                if((AutoScaleFont != parentContainer.CurrentAutoScaleDimensions.Width && parentContainer.AutoScaleMode == AutoScaleMode.Font) ||
                   (AutoScaleDpi != parentContainer.CurrentAutoScaleDimensions.Width && parentContainer.AutoScaleMode == AutoScaleMode.Dpi))
                {
                    // Example: Font mode with width 7 gives 6/7 ≈ 0.857, and Dpi mode with width
                    // 120 gives 96/120 = 0.8.
                    float scaleFactor = parentContainer.AutoScaleMode == AutoScaleMode.Font
                                            ? AutoScaleFont / parentContainer.CurrentAutoScaleDimensions.Width
                                            : AutoScaleDpi / parentContainer.CurrentAutoScaleDimensions.Width;

                    // Only factors below 0.9 act. Width 6.5 in Font mode gives ≈ 0.923 and is left
                    // alone. A width below the reference gives a factor above 1 and is also
                    // ignored.
                    if(scaleFactor < 0.9f)
                    {
                        // Devexpress uses a 5% larger autoscaling factor than WinForms, so make our controls follow suit
                        float dpiScalingFactor = scaleFactor*1.05f;              

                        // Change the font size so when the control is auto-scaled it will match Devexpress
                        Font currentFont = control.Font;
                        // Example: with a factor of 0.8, dpiScalingFactor is 0.84, so a 9pt font
                        // becomes 7.56pt. The size is always expressed in points with character
                        // set 0.
                        Font newFont = new Font(currentFont.FontFamily, currentFont.Size * dpiScalingFactor, currentFont.Style, GraphicsUnit.Point, 0);
                        control.Font = newFont;  // NOTE: Must set control's Font since currentFont instance is shared

                        // Only StaLabel and its subclasses get the width change; a link label or
                        // radio button passed in gets the font change alone.
                        StaLabel label = control as StaLabel;
                        // For a right-aligned label whose text ends in ":", the width is
                        // multiplied by scaleFactor * 0.95 and rounded by Convert.ToInt32.
                        // Example: width 100 at a factor of 0.8 becomes 76, while the height is
                        // kept.
                        if(label != null)
                        {
                            // Make right-aligned label bigger so it doesn't get text clipped when auto-scaled
                            if(label.TextAlign == ContentAlignment.MiddleRight
                            || label.TextAlign == ContentAlignment.TopRight
                            || label.TextAlign == ContentAlignment.BottomRight)
                            {
                                // Make label component wider only if its text ends with : (as per usual data-entry convention)
                                if(control.Text.EndsWith(":"))
                                    control.Size = new Size(Convert.ToInt32(label.Size.Width * (scaleFactor*0.95f)), control.Size.Height);
                            }
                        }
                    }
                }
                // Reached for every container found, including the cases where no scaling applied.
                return true;
            }
            // There is no ContainerControl anywhere up the parent chain, for example before the
            // control is added to a form.
            return false;
        }

        /// <summary>
        /// Checks the control itself first and then walks Parent recursively, returning null once
        /// the chain ends.
        /// </summary>
        internal static ContainerControl FindParentContainer(Control control)
        {
            if(control == null) return null;
            return control as ContainerControl ?? FindParentContainer(control.Parent);
        }

        #endregion Methods

        /// <summary>
        /// Visible serialization makes the designer write this value into generated code; nothing
        /// in this class reads it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public FontClass FontClass { get; set; }

        // NOTE: Required for embedded resource
        public virtual void BeginInit() { }
        /// <summary>
        /// BeginInit and EndInit are empty, so designer code calling them around initialization
        /// changes nothing.
        /// </summary>
        public virtual void EndInit() { }

        #region ICanForce
        /// <summary>
        /// Forwards to the helper created in InitializeComponent. Hidden serialization keeps the
        /// designer from writing the value.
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

        /// <summary>
        /// Both helpers are created with the components container, so the Dispose override releases
        /// them along with it.
        /// </summary>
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
        /// Creates the container and both state helpers and points each helper at this label. It
        /// then sets a margin of 3 on the left and 8 on top. ResumeLayout(false) restores layout
        /// without forcing an immediate pass.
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
            this.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
