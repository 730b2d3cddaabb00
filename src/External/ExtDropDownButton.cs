/*
 * Extends the DevExpress drop-down button with forced disabling and hiding, high-contrast
 * handling, a hover fore colour for the ToolStrip button class, logged clicks and an optional
 * rounded background fill. The constructor builds a container holding the ForceVisibleState that
 * ForceHidden delegates to, then applies the visual style, which is applied again each time the
 * control becomes visible. InitialForeColor is the shared saved colour that hover, mouse-leave and
 * the ForceDisabled restore all fall back to. When the Huxley skin manager is enabled,
 * CreateViewInfo returns ExtDropDownButtonViewInfo, which picks the custom painter. The rounded
 * background painter is created lazily and disposed from the Disposed event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtDropDownButton : DropDownButton, IStandardControl, IQAControl, ICanForceDisabled,
        ICanForceHidden, ISupportInitialize, IControlState
    {
        /// <summary>
        /// Used by the paint exception handler to record suppressed paint failures.
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        #region fields

        /// <summary>
        /// True while ForceDisabled is set; it gates the InitialForeColor capture and makes
        /// OnEnabledChanged record and block enabling.
        /// </summary>
        private bool _forceDisabled;
        /// <summary>
        /// Enabled value to restore when ForceDisabled is cleared; OnEnabledChanged updates it with
        /// every Enabled assignment made while forced.
        /// </summary>
        private bool _savedEnabledState;
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose(bool).
        /// </summary>
        private IContainer components;

        #endregion fields

        #region UI events

        /// <summary>
        /// Color.Empty means no custom fill is painted and the view info keeps the default button
        /// painter.
        /// </summary>
        public Color BackgroundColor { get; set; } = Color.Empty;

        //Override the arrow size. NOTE: This only applies to the dropdown arrow - Not the combobox size
        public Size DropDownArrowSize { get; set; } = new Size(22, 22);

        /// <summary>
        /// Applied by OnForceDisabled, except in high-contrast mode.
        /// </summary>
        public Color DisabledForeColor { get; set; } = Color.LightGray;

        /// <summary>
        /// Fore colour shown while the pointer is over the left part of a closed ToolStrip-class
        /// button.
        /// </summary>
        public Color MouseHoverOnLeftForeColor { get; set; } = Color.White;

        #endregion UI events

        #region Ctor

        public ExtDropDownButton()
        {
            // Must run before anything reads ForceHidden, because that property dereferences the
            // ForceVisibleState created here.
            InitializeComponent();
            // On first call, this captures the starting ForeColor as InitialForeColor.
            SetUpVisualStyle();

            // Invoke after the initial styles have all been set as per clasic non-CCX behaviour
            Margin = new Padding(3, 8, 0, 0);

            // Releases the lazily created background painter when the control is disposed.
            Disposed += ExtDropDownButtonDisposed;
        }

        /// <summary>
        /// Creates the component container and the ForceVisibleState bound to this control, with
        /// layout suspended while it is set up.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            SuspendLayout();

            _forceVisibleState = new ForceVisibleState(components);
            _forceVisibleState.AppliesTo = this;

            ResumeLayout(false);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Hiding needs no restyling; SetUpVisualStyle's high-contrast branch only applies to a
            // visible control anyway.
            if (!Visible)
            {
                return;
            }

            SetUpVisualStyle();
        }

        /// <summary>
        /// In high contrast, at run time and when visible, it switches to the default Windows XP
        /// look and system colours and returns; otherwise it clears both look-and-feel flags so the
        /// control's own skin settings apply again.
        /// </summary>
        private void SetUpVisualStyle()
        {
            // Captured before any high-contrast override so hover and mouse-leave restore the
            // colour the control was given, not the system default nor the forced-disabled one.
            if (!_forceDisabled)
            {
                InitialForeColor = ForeColor;
            }

            if (Visible && SystemInformation.HighContrast && !DesignMode)
            {
                LookAndFeel.UseDefaultLookAndFeel = true;
                LookAndFeel.UseWindowsXPTheme = true;
                BackColor = DefaultBackColor;

                // Only an enabled button gets the system fore colour, so a disabled one keeps its
                // current colour.
                if (Enabled)
                {
                    ForeColor = DefaultForeColor;
                }

                return;
            }

            LookAndFeel.UseWindowsXPTheme = false;
            LookAndFeel.UseDefaultLookAndFeel = false;
        }

        protected override void OnClick(EventArgs e)
        {
            // Uses the hosting form's view type when the form implements IViewForm, otherwise
            // Unknown.
            var uiViewType = (FindForm() as IViewForm)?.UIViewType ?? UIViewType.Unknown;

            // The base click runs inside the trail logger's command; ampersands are stripped so
            // "&Save" is logged as "Save".
            UiOperationTrailLogger.Default.ExecuteCommand(
                uiViewType,
                Text.Replace("&", string.Empty),
                () => base.OnClick(e));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Hover colouring applies only in normal contrast, to enabled buttons of the ToolStrip
            // class.
            if (!SystemInformation.HighContrast
                && Enabled
                && ButtonClass == DropDownButtonClass.ToolStrip)
            {
                // Hovering left part
                if (e.X < (Width - 16) && !IsOpened)
                {
                    ForeColor = MouseHoverOnLeftForeColor;
                }
                else
                {
                    ForeColor = InitialForeColor;
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Unlike hover, the colour is restored on leave for every button class.
            if (!SystemInformation.HighContrast
                && Enabled)
            {
                ForeColor = InitialForeColor;
            }

            base.OnMouseLeave(e);
        }

        #region IStandardControl & IQAControl

        public StandardControlType ControlType => StandardControlType.EXTDROPDOWNBUTTON;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag { get; set; } = string.Empty;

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

        public QAControlName QAControlType => QAControlName.EXTDROPDOWNBUTTON;

        #endregion IStandardControl & IQAControl

        #endregion UI events

        #region Public methods & properties

        /// <summary>
        /// <see cref="VALNEVIK.Huxley.UI.API.Base.ICanForceDisabled"/>
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return _forceDisabled; }
            set
            {
                // Assigning the current value does nothing, so the saved enabled state and colour
                // are not overwritten.
                if (_forceDisabled == value)
                {
                    return;
                }

                _forceDisabled = value;

                if (_forceDisabled)
                {
                    // Enabled is read before it is set to false. That assignment raises
                    // OnEnabledChanged, which, with _forceDisabled already true, stores false. The
                    // next line then puts back the real prior value.
                    var wasEnabled = Enabled;

                    Enabled = false;
                    _savedEnabledState = wasEnabled;
                    // Saves the pre-force colour before OnForceDisabled replaces it.
                    InitialForeColor = ForeColor;

                    OnForceDisabled();
                }
                else
                {
                    // Restores whatever Enabled was before forcing, or the last value assigned
                    // while forced, and the fore colour that OnForceDisabled replaced.
                    Enabled = _savedEnabledState;
                    ForeColor = InitialForeColor;
                }
            }
        }

        /// <summary>
        /// Written by SetUpVisualStyle and ForceDisabled, and read by hover, mouse-leave and the
        /// un-forcing branch.
        /// </summary>
        public Color InitialForeColor { get; set; }

        /// <summary>
        /// While forced, every Enabled change is recorded as the value to restore, and any attempt
        /// to enable the button is turned back to disabled.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (_forceDisabled)
            {
                _savedEnabledState = Enabled;
            }

            if (_forceDisabled && Enabled)
            {
                Enabled = false;
                // Setting Enabled to false above re-enters this method and records false, so true
                // is stored again. The net effect is that enabling while forced is remembered but
                // not applied.
                _savedEnabledState = true;
            }

            base.OnEnabledChanged(e);
        }

        private ForceVisibleState _forceVisibleState;

        /// <summary>
        /// <see cref="ICanForceHidden"/>
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            // Hiding state lives entirely in the ForceVisibleState object.
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }

        #endregion Public methods & properties

        #region ForceDisabled & ForceHidden

        /// <summary>
        /// Called after Enabled is cleared and the colour is saved, so overrides can change the
        /// force-disabled look.
        /// </summary>
        public virtual void OnForceDisabled()
        {
            if (!SystemInformation.HighContrast)
            {
                ForeColor = DisabledForeColor;
            }
        }

        #endregion ForceDisabled & ForceHidden

        #region IControlState

        public ControlState CurrentState { get; set; }

        public IconType IconType { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Painting is skipped while disposing or before a handle exists, avoiding GDI calls on
            // an unusable control.
            if (Disposing || IsDisposed || !IsHandleCreated)
            {
                return;
            }

            // A null argument or a zero-sized client area gives nothing to fill.
            if (e == null || ClientSize.Width <= 0 || ClientSize.Height <= 0)
            {
                return;
            }

            try
            {
                base.OnPaintBackground(e);

                // ToolStrip-class buttons, and buttons without a BackgroundColor, only get the
                // base background.
                if (BackgroundColor == Color.Empty || ButtonClass == DropDownButtonClass.ToolStrip)
                {
                    return;
                }

                var rect = ClientRectangle;
                // The fill is inset one pixel on each side; an 80x24 client area becomes 78x22 at
                // (1,1).
                rect.Inflate(-1, -1);

                // The first fill creates the shared painter, which uses a border of radius 4.
                _painter.Value.Paint(e.Graphics, rect, BackgroundColor);
            }
            catch (Exception ex) when (IsRecoverablePaintException(ex))
            {
                //This issue can occur when thread-changes of layout/size are performed (most often triggered by NIS controls).
                //Whilst ugly, it should be safe to suppress the paint operation, and then apply again once the control has
                //finished all resize operations.

                _logger.ErrorException(
                    message: "Recoverable paint exception in ExtDropDownButton.OnPaintBackground.",
                    exception: ex);
            }
        }

        /// <summary>
        /// Only these exception types are suppressed and logged; any other exception thrown while
        /// painting propagates.
        /// </summary>
        private static bool IsRecoverablePaintException(Exception ex)
        {
            return
                ex is ArgumentException ||
                ex is ObjectDisposedException ||
                ex is ExternalException;
        }

        /// <summary>
        /// Lazy, so buttons that never paint a custom background allocate no painter.
        /// </summary>
        private Lazy<CachedRoundedBackgroundPainter> _painter = new Lazy<CachedRoundedBackgroundPainter>(
            () => new CachedRoundedBackgroundPainter(new Border(radius: 4)));

        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            // With the Huxley skin manager disabled, the stock DevExpress view info and painters
            // are used.
            if (!HuxleySkinManager.Instance.IsEnabled)
            {
                return base.CreateViewInfo();
            }

            return new ExtDropDownButtonViewInfo(this);
        }

        public DropDownButtonClass ButtonClass { get; set; }

        #endregion IControlState

        #region Implement ISupportInitialize

        /// <summary>
        /// No deferred initialisation is performed; the method satisfies ISupportInitialize.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        #endregion Implement ISupportInitialize

        #region Support for the isolation design

        private void ExtDropDownButtonDisposed(object sender, EventArgs e)
        {
            // Checks IsValueCreated so disposal does not create a painter just to dispose it.
            if (_painter.IsValueCreated)
            {
                _painter.Value.Dispose();
            }
        }

        #endregion Support for the isolation design

        public virtual void EndInit()
        {
        }

        #region Container resource clean up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container created in InitializeComponent before the base cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Container resource clean up
    }
}
