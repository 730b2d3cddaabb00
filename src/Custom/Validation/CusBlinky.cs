using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;
using Severity = VALNEVIK.Huxley.API.Core.Validation.Severity;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Validation
{
    /// <summary>
    /// Component that marks controls with a blinking severity icon and shows one shared tip window
    /// for the message. Entries are kept per control in _controlInfos and matched by control Name.
    /// </summary>
    public class CusBlinky : Component, ISupportInitialize
    {
        public CusBlinky() : this(DefaultTipWindowWidth) { }

        /// <summary>
        /// The tip window is created before EndInit so that a skin behavior created there can
        /// already reach it.
        /// </summary>
        public CusBlinky(int tipWidth)
        {
            _controlInfos = new ControlInfoCollection();
            TipWindow = new BlinkyTipForm
            {
                Width = tipWidth
            };

            IconWidth = DefaultIconWidth;
            IconBackColor = Color.White;

            // EndInit is called here as well, so the skin behavior is attached even when no
            // designer calls BeginInit/EndInit.
            EndInit();
            return;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Guarded so a second Dispose does not dispose the tip window again or touch it after
            // it was set to null.
            if (!_disposed)
            {
                if (disposing)
                {
                    // dispose any children BlinkyControlInfo objects
                    _controlInfos?.ForEach(x => x.Dispose());

                    // Unhook FormClosing so the form does not keep this component alive or call
                    // into it after disposal.
                    if (_parentForm != null)
                    {
                        _parentForm.FormClosing -= OnParentForm_FormClosing;
                        _parentForm = null;
                    }

                    TipWindow.Dispose();
                    TipWindow = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
            return;
        }
        #region ISupportInitialize Members

        public void BeginInit()
        {
            return;
        }

        public void EndInit()
        {
            // No skin behavior is attached in the designer, which has no running skin manager.
            if (DesignMode)
            {
                return;
            }
            if (HuxleySkinManager.Instance.IsEnabled)
            {
                HuxleyBehaviorFactory.Instance.CreateBehavior<CusBlinky, CusBlinkyBehavior>(this);
            }
        }

        #endregion

        #region Orientation Grid

        /// <summary>
        /// Gets or sets a value indicating the icon width
        /// </summary>
        /// <value>Default icon width is 14.</value>
        [Category("ErrorStyle")]
        [Description("Determines the default icon width")]
        [DefaultValue(DefaultIconWidth)]
        public int IconWidth { get; set; }

        /// <summary>
        /// To styling with visual studio theme (Blue, Black, White)
        /// </summary>
        [Browsable(false)]
        public Action<CusBlinky> UpdateLookAndFeel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the icon to be used for warning messages.
        /// </summary>
        [Category("ErrorStyle")]
        [Description("Used for validation warning messages")]
        public Image WarningIcon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the icon to be used for error messages.
        /// </summary>
        [Category("ErrorStyle")]
        [Description("Used for error messages")]
        public Image ErrorIcon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the icon to be used with an information message.
        /// </summary>
        [Category("ErrorStyle")]
        [Description("Used for information messages")]
        public Image InformationIcon { get; set; }

        /// <summary>
        /// Gets or sets the color for icon background
        /// </summary>
        /// <value>
        /// Default for icon back color is white.
        /// </value>
        [Category("ErrorStyle")]
        [Description("Color for icon background")]
        [DefaultValue(typeof(Color), "White")]
        public Color IconBackColor { get; set; }

        /// <summary>
        /// Specifies a parent control that ``owns'' BlinkyControlInfo.
        /// At design time, this property is a combo box containing all bindable Control-derived
        /// objects in the current container.
        /// </summary>
        /// <remarks>
        /// <para>Default is null.</para>
        /// </remarks>
        [Category("ErrorStyle")]
        [Description("Specifies a parent control that ``owns'' BlinkyControlInfo")]
        [Editor(
            "VALNEVIK.Huxley.UI.Controls.Design.Validation.BlinkyParentControlDesign, Huxley.UI.Controls.Design",
            typeof(UITypeEditor))]
        public Control ParentContainer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating right icon padding in pixel.
        /// </summary>
        /// <value>
        /// Default right icon padding is top 0, left 0, right 0 and bottom 0 pixel.
        /// </value>
        [Category("ErrorStyle")]
        [Description("Icon right padding for up/down and left/right paddings are ignored")]
        public Padding IconPadding { get; set; }

        /// <summary>
        /// Gets or sets a value indicating where to display an error icon in relation to the control.
        /// </summary>
        [Category("ErrorStyle")]
        [Description("Determines alignment of error icon in relation to control")]
        [DefaultValue(ErrorIconAlignment.MiddleRight)]
        public ErrorIconAlignment Alignment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating a blinking rate on an icon.
        /// </summary>
        /// <remarks>
        /// <para>Zero and negative value will not be stored, instead previous stored value used.</para>
        /// <para>Default blinking rate is 500 millisecond.</para>
        /// </remarks>
        [Category("ErrorStyle")]
        [Description("Specifies an icon's blink rate in milliseconds")]
        [DefaultValue(500)]
        public int BlinkRate
        {
            get { return _blinkRate; }
            set
            {
                // Zero or negative rates are ignored, so the timer interval given to the blink
                // timer is always positive.
                if (value > 0)
                {
                    _blinkRate = value;
                }
            }
        }

        public ErrorBlinkStyle BlinkStyle { get; set; }

        public Form ParentForm
        {
            // Resolved lazily from ParentContainer the first time it is read and cached after
            // that. Returns null while the container is not yet on a form.
            get
            {
                // do we already have a parent form, then just return it
                if ((_parentForm == null) && (ParentContainer != null))
                {
                    _parentForm = ParentContainer.FindForm();
                    if (_parentForm != null)
                    {
                        // set ourselves up to catch it closing
                        _parentForm.FormClosing -= OnParentForm_FormClosing;
                        // Owning the tip window by the form keeps the tip above that form and ties
                        // it to the form's lifetime.
                        TipWindow.Owner = _parentForm;
                        _parentForm.FormClosing += OnParentForm_FormClosing;
                    }
                }

                return _parentForm;
            }

            // Detaches the previous form's owner link and FormClosing handler before attaching the
            // new form, so only one form is ever hooked.
            set
            {
                // do we need to unhook an existing form?
                if (_parentForm != null)
                {
                    TipWindow.Owner = null;
                    _parentForm.FormClosing -= OnParentForm_FormClosing;
                }

                _parentForm = value;

                // do we need to hook a new form?
                if (_parentForm != null)
                {
                    TipWindow.Owner = _parentForm;
                    _parentForm.FormClosing += OnParentForm_FormClosing;
                }
            }
        }

        /// <summary>
        /// Gets our TipWindow
        /// </summary>
        public BlinkyTipForm TipWindow { get; private set; }
        #endregion

        #region Event Handling

        private void OnParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TipWindow.OnOwnerClosing();
            return;
        }
        #endregion

        #region Methods Misc.

        private Image GetIcon(Severity severity)
        {
            // Runs the look-and-feel callback first, so a theme can swap the icon images before
            // one is picked.
            UpdateLookAndFeel?.Invoke(this);

            switch (severity)
            {
                case Severity.Warning:
                    return WarningIcon;
                case Severity.Information:
                    return InformationIcon;
                // Every severity other than Warning and Information, including None and Error,
                // uses the error icon.
                default:
                    return ErrorIcon;
            }
        }

        /// <summary>
        /// Walks up the parent chain and shows the tip for the nearest control, or container, that
        /// has a registered entry. Does nothing if no ancestor has one.
        /// </summary>
        private void ShowTipWindowForParent(Control control)
        {
            if (control != null)
            {
                if (_controlInfos.IsExists(control))
                {
                    _controlInfos.GetControlInfo(control).DisplayTip();
                    return;
                }

                ShowTipWindowForParent(control.Parent);
            }
        }

        #endregion

        #region Methods

        internal void AddControl(ControlInfo controlInfo)
        {
            _controlInfos.Add(controlInfo);
        }
        
        /// <summary>
        /// Adds or updates the entry for a control. When the control already has an entry, only the
        /// message, severity, icon, header and link change. The tip behavior given in
        /// blinkyTipOptions is used only when the entry is first created.
        /// </summary>
        public void SetMessage(Control control, Severity severity, string message, BlinkyTipOptions blinkyTipOptions = null)
        {
            if (blinkyTipOptions==null)
                blinkyTipOptions = new BlinkyTipOptions();

            // Reading ParentForm here also hooks the form on first use. Without a form no icon
            // window can be placed.
            if (control == null || ParentForm == null || ParentContainer == null)
            {
                // no control or parent and no way to BlinkyTip.
                return;
            }

            // if our control is not visible but the severity is OK, we just want to
            // treat it like a NoError - we wouldn't want to see the tooltip if it were invisible
            // but there's no real error anyway
            if (!control.Visible && !blinkyTipOptions.IsUpdateInvisibleControl && severity != Severity.None)
            {
                return;
            }

            if (blinkyTipOptions.TipWidth.HasValue)
                TipWindow.Width = blinkyTipOptions.TipWidth.Value;

            if (_controlInfos.IsExists(control))
            {
                ControlInfo controlInfo = _controlInfos.GetControlInfo(control);
                controlInfo.Message = message;
                controlInfo.Severity = severity;
                controlInfo.Icon = GetIcon(severity);
                controlInfo.HeaderText = blinkyTipOptions.HeaderText;
                controlInfo.StaLink = blinkyTipOptions.StaLinkLabel;
            }
            else
            {
                var tipBehavior = new BlinkyTipBehavior
                {
                    AutoPop = blinkyTipOptions.AutoPop,
                    DisplayOnFocus = blinkyTipOptions.DisplayOnFocus
                };

                // Creating the entry builds its BlinkyWindow, which may pop up the tip at once
                // when AutoPop and the severity allow it.
                var controlInfo = new ControlInfo(this, control, severity, message, GetIcon(severity),
                    blinkyTipOptions.HeaderText, blinkyTipOptions.StaLinkLabel, tipBehavior);

                _controlInfos.Add(controlInfo);
            }

            var qaControl = control as IQAControl;
            if (null != qaControl)
            {
                qaControl.IsBlinkyVisible = true;
                // Stores the enum's numeric value, since GetHashCode on an enum returns its
                // underlying integer.
                qaControl.BlinkyType = severity.GetHashCode();
                qaControl.BlinkyMessage = message;
            }
        }
        
        /// <summary>
        /// Returns an empty string, not null, for a control with no entry.
        /// </summary>
        public string GetMessage(Control control)
        {
            if (_controlInfos.IsExists(control))
            {
                return _controlInfos.GetControlInfo(control).Message;
            }

            return string.Empty;
        }
        
        public string GetHeaderText(Control control)
        {
            if (_controlInfos.IsExists(control))
            {
                return _controlInfos.GetControlInfo(control).HeaderText;
            }

            return string.Empty;
        }
        
        public void Clear(Control control)
        {
            if (control == null)
            {
                return;
            }

            if (_controlInfos.IsExists(control))
            {
                _controlInfos.Remove(control);
                // The shared tip is hidden whenever any entry is removed, even if it was showing
                // another control's message.
                TipWindow.Hide();
            }
        }
        
        public void Clear()
        {
            _controlInfos.Clear();
            TipWindow.Hide();
        }

        /// <summary>
        /// GetControlInfo returns null for an unknown control, so this does nothing in that case.
        /// </summary>
        public void HideTipWindow(Control control)
        {
            var info = _controlInfos.GetControlInfo(control);
            info?.HideTip();
        }

        public void ShowTipWindow(Control control)
        {
            ShowTipWindowForParent(control);
        }
        #endregion
        #region Declarations

        public const int DefaultIconWidth = 14;

        public const int DefaultTipWindowWidth = 200;
        #endregion
        internal ControlInfoCollection _controlInfos;

        private Form _parentForm;
        private int _blinkRate = 500;
        private bool _disposed;
    }

    public class BlinkyTipOptions
    {
        public bool DisplayOnFocus { get; set; } = true;
        public bool AutoPop { get; set; } = true;

        public string HeaderText { get; set; }

        public bool IsUpdateInvisibleControl { get; set; }

        public int? TipWidth { get; set; }

        public StaLinkLabel StaLinkLabel { get; set; }
    }
}
