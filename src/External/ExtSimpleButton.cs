/*
 * Extends the DevExpress SimpleButton with the application's standard and QA tagging properties, a
 * forced-disabled and forced-hidden mode, optional width fitting to its text, and a
 * ContentAlignment view over DevExpress image and text placement. The constructor builds a
 * ForceVisibleState helper in InitializeComponent and then applies layout defaults in
 * SetupControl. ForceDisabled, OnEnabledChanged and OnForceDisabled share the saved enabled state
 * and fore colour. The setter saves both and greys the text, the handler keeps the button disabled
 * while the flag is set and records outside changes, and clearing the flag restores both. Painting
 * picks a skin-specific view info when the skin manager is enabled and logs, rather than throws, a
 * few kinds of background paint exception, while clicks are routed through the operation trail
 * logger.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Controls.External.Button;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;


namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtSimpleButton : SimpleButton, IStandardControl, IQAControl, ICanForceDisabled, ICanForceHidden, ISupportInitialize, Button.IButtonClass
    {
        /// <summary>
        /// Shared by all instances; used only to record the background paint exceptions that are
        /// swallowed.
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Decides which exceptions OnPaintBackground logs and swallows: argument errors, use of a
        /// disposed object, and ExternalException, the type System.Drawing uses to surface GDI+
        /// failures. Any other exception still propagates out of the paint call.
        /// </summary>
        private static bool IsRecoverablePaintException(Exception ex)
        {
            return ex is ArgumentException
                || ex is ObjectDisposedException
                || ex is ExternalException;
        }

        #region Construction and Finalisation

        public ExtSimpleButton()
        {
            // Builds the components container and the ForceVisibleState helper before SetupControl
            // applies the layout defaults.
            InitializeComponent();
            SetupControl();
        }
        #endregion

        /// <summary>
        /// Applies the runtime defaults: image on the left and text centred both ways, which
        /// TextAlign then reports as MiddleCenter, plus the application-wide default look and feel.
        /// In design mode it returns without changing anything.
        /// </summary>
        private void SetupControl()
        {
            if (DesignMode)
            {
                return;
            }

            //default setup
            ImageLocation = ImageLocation.MiddleLeft;
            Appearance.TextOptions.VAlignment = VertAlignment.Center;
            Appearance.TextOptions.HAlignment = HorzAlignment.Center;

            LookAndFeel.UseDefaultLookAndFeel = true;
        }

        /// <summary>
        /// DevExpress calls this when it needs layout and paint information for the button. With
        /// the skin manager enabled it returns ExtSimpleButtonViewInfo, otherwise the stock view
        /// info. The check is made each time a view info is created, so toggling the skin manager
        /// only affects view infos created afterwards.
        /// </summary>
        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            if (!HuxleySkinManager.Instance.IsEnabled)
            {
                return base.CreateViewInfo();
            }

            return new ExtSimpleButtonViewInfo(this);
        }

        /// <summary>
        /// Returns without painting while the button is disposing, is disposed, or has no window
        /// handle yet.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (Disposing || IsDisposed || !IsHandleCreated)
            {
                return;
            }

            // Skip painting until the control has valid bounds again.
            if (pevent == null || ClientSize.Width <= 0 || ClientSize.Height <= 0)
            {
                return;
            }

            // Only the exception types accepted by IsRecoverablePaintException are caught and
            // logged. The background is then left unpainted for this pass, and any other exception
            // propagates.
            try
            {
                base.OnPaintBackground(pevent);
            }
            catch (Exception ex) when (IsRecoverablePaintException(ex))
            {
                _logger.ErrorException("Recoverable paint exception in ExtSimpleButton.OnPaintBackground.", ex);
            }
        }

        #region IButtonClass
        /// <summary>
        /// Visible serialization makes the designer write the class into the form's generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ButtonClass ButtonClass
        {
            get => _buttonClass;
            // Assigning the current value does nothing. A new value is stored before
            // ButtonClassChanged runs, so the callback reads the updated ButtonClass.
            set
            {
                if (value == _buttonClass) return;
                _buttonClass = value;
                ButtonClassChanged?.Invoke();
            }
        }

        private ButtonClass _buttonClass;

        /// <summary>
        /// This is a plain delegate property rather than an event, so each assignment replaces the
        /// previous callback instead of adding to it; null means no callback.
        /// </summary>
        public System.Action ButtonClassChanged { get; set; }
        #endregion

        #region AutoSizeWidth Property

        /// <summary>
        /// Read only by the Text setter, so turning it on resizes the button at the next Text
        /// assignment, not immediately.
        /// </summary>
        private bool _autosizewidth = false;

        [Browsable(true)]
        [DefaultValue(false)]
        public bool AutoSizeWidth
        {
            get => _autosizewidth;

            set => _autosizewidth = value;
        }
        #endregion

        //re-size if required

        public override string Text
        {
            get => base.Text;
            // With AutoSizeWidth on, the width is recomputed after the new text is stored, using
            // DevExpress's best size clamped by the size limits, where a limit of zero means none.
            // Example: a best width of 180 with MaximumSize.Width 150 gives 150; a best width of
            // 40 with MinimumSize.Width 75 gives 75. The minimum is applied last, so it wins if it
            // exceeds the maximum. Height is never changed.
            set
            {
                base.Text = value;
                if (AutoSizeWidth)
                {
                    //size to widest
                    int width = this.CalcBestSize().Width;
                    if (MaximumSize.Width > 0) width = Math.Min(width, MaximumSize.Width);
                    if (MinimumSize.Width > 0) width = Math.Max(width, MinimumSize.Width);
                    Width = width;
                }
            }
        }

        #region Alignment

        /// <summary>
        /// Translates one to one between WinForms ContentAlignment and the DevExpress ImageLocation
        /// used for layout, for the nine positions. Any other ImageLocation, such as a default
        /// value, reads as MiddleLeft.
        /// </summary>
        public ContentAlignment ImageAlign
        {
            get
            {
                switch (ImageLocation)
                {
                    case ImageLocation.BottomCenter:
                        return ContentAlignment.BottomCenter;
                    case ImageLocation.BottomLeft:
                        return ContentAlignment.BottomLeft;
                    case ImageLocation.BottomRight:
                        return ContentAlignment.BottomRight;
                    case ImageLocation.TopCenter:
                        return ContentAlignment.TopCenter;
                    case ImageLocation.TopLeft:
                        return ContentAlignment.TopLeft;
                    case ImageLocation.TopRight:
                        return ContentAlignment.TopRight;
                    case ImageLocation.MiddleCenter:
                        return ContentAlignment.MiddleCenter;
                    case ImageLocation.MiddleLeft:
                        return ContentAlignment.MiddleLeft;
                    case ImageLocation.MiddleRight:
                        return ContentAlignment.MiddleRight;
                    default:
                        return ContentAlignment.MiddleLeft;
                }
            }
            // A value outside the nine ContentAlignment positions matches no case and leaves
            // ImageLocation unchanged.
            set
            {
                switch (value)
                {
                    case ContentAlignment.BottomCenter:
                        ImageLocation = ImageLocation.BottomCenter;
                        break;
                    case ContentAlignment.BottomLeft:
                        ImageLocation = ImageLocation.BottomLeft;
                        break;
                    case ContentAlignment.BottomRight:
                        ImageLocation = ImageLocation.BottomRight;
                        break;
                    case ContentAlignment.TopCenter:
                        ImageLocation = ImageLocation.TopCenter;
                        break;
                    case ContentAlignment.TopLeft:
                        ImageLocation = ImageLocation.TopLeft;
                        break;
                    case ContentAlignment.TopRight:
                        ImageLocation = ImageLocation.TopRight;
                        break;
                    case ContentAlignment.MiddleCenter:
                        ImageLocation = ImageLocation.MiddleCenter;
                        break;
                    case ContentAlignment.MiddleLeft:
                        ImageLocation = ImageLocation.MiddleLeft;
                        break;
                    case ContentAlignment.MiddleRight:
                        ImageLocation = ImageLocation.MiddleRight;
                        break;
                }
            }
        }

        /// <summary>
        /// Derived from the pair of vertical and horizontal text alignments, with Near read as left
        /// and Far as right. Any pair not listed, for example one containing a Default alignment,
        /// reads as MiddleLeft, so reading this value and writing it back can change the stored
        /// alignments.
        /// </summary>
        public ContentAlignment TextAlign
        {
            get
            {
                if (Appearance.TextOptions.VAlignment == VertAlignment.Bottom && Appearance.TextOptions.HAlignment == HorzAlignment.Center)
                    return ContentAlignment.BottomCenter;
                else if (Appearance.TextOptions.VAlignment == VertAlignment.Bottom && Appearance.TextOptions.HAlignment == HorzAlignment.Near)
                    return ContentAlignment.BottomLeft;
                else if (Appearance.TextOptions.VAlignment == VertAlignment.Bottom && Appearance.TextOptions.HAlignment == HorzAlignment.Far)
                    return ContentAlignment.BottomRight;
                else if (Appearance.TextOptions.VAlignment == VertAlignment.Top && Appearance.TextOptions.HAlignment == HorzAlignment.Center)
                    return ContentAlignment.TopCenter;
                else if (Appearance.TextOptions.VAlignment == VertAlignment.Top && Appearance.TextOptions.HAlignment == HorzAlignment.Near)
                    return ContentAlignment.TopLeft;
                else if (Appearance.TextOptions.VAlignment == VertAlignment.Top && Appearance.TextOptions.HAlignment == HorzAlignment.Far)
                    return ContentAlignment.TopRight;
                else if (Appearance.TextOptions.VAlignment == VertAlignment.Center && Appearance.TextOptions.HAlignment == HorzAlignment.Center)
                    return ContentAlignment.MiddleCenter;
                else if (Appearance.TextOptions.VAlignment == VertAlignment.Center && Appearance.TextOptions.HAlignment == HorzAlignment.Near)
                    return ContentAlignment.MiddleLeft;
                else if (Appearance.TextOptions.VAlignment == VertAlignment.Center && Appearance.TextOptions.HAlignment == HorzAlignment.Far)
                    return ContentAlignment.MiddleRight;
                else
                    return ContentAlignment.MiddleLeft;
            }
            // Writes both alignments together; a value outside the nine positions leaves them as
            // they are.
            set
            {
                switch (value)
                {
                    case ContentAlignment.BottomCenter:
                        Appearance.TextOptions.VAlignment = VertAlignment.Bottom;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                        break;
                    case ContentAlignment.BottomLeft:
                        Appearance.TextOptions.VAlignment = VertAlignment.Bottom;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        break;
                    case ContentAlignment.BottomRight:
                        Appearance.TextOptions.VAlignment = VertAlignment.Bottom;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        break;
                    case ContentAlignment.TopCenter:
                        Appearance.TextOptions.VAlignment = VertAlignment.Top;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                        break;
                    case ContentAlignment.TopLeft:
                        Appearance.TextOptions.VAlignment = VertAlignment.Top;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        break;
                    case ContentAlignment.TopRight:
                        Appearance.TextOptions.VAlignment = VertAlignment.Top;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        break;
                    case ContentAlignment.MiddleCenter:
                        Appearance.TextOptions.VAlignment = VertAlignment.Center;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                        break;
                    case ContentAlignment.MiddleLeft:
                        Appearance.TextOptions.VAlignment = VertAlignment.Center;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        break;
                    case ContentAlignment.MiddleRight:
                        Appearance.TextOptions.VAlignment = VertAlignment.Center;
                        Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        break;
                }
            }
        }
        #endregion

        #region IStandardControl Members

        /// <summary>
        /// Fixed for the class; identifies the control kind to code that works through
        /// IStandardControl.
        /// </summary>
        public StandardControlType ControlType => StandardControlType.SimpleButton;

        #region HoverHelpControlTag Property

        /// <summary>
        /// Starts as an empty string and is stored exactly as assigned, with no lookup against any
        /// resource file.
        /// </summary>
        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get => _hoverHelpControlTag;

            set => _hoverHelpControlTag = value;
        }
        #endregion
        #endregion

        #region IQAControl Members

        /// <summary>
        /// The QA members are plain stored values with no behaviour in this class; the DefaultValue
        /// attributes only tell the designer when to leave them out of generated code.
        /// </summary>
        [DefaultValue(null)]
        public string QAControlTag
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool QAUseNameAsTag
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool IsBlinkyVisible
        {
            get;
            set;
        }

        [DefaultValue(0)]
        public int BlinkyType
        {
            get;
            set;
        }

        [DefaultValue(null)]
        public string BlinkyMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Constant QA control kind for buttons, returned whatever the button's state.
        /// </summary>
        public QAControlName QAControlType => QAControlName.QAButton;
        #endregion

        #region ICanForceDisabled Members

        #region ForceDisabled Property

        #region IsForceDisabled Property

        /// <summary>
        /// Together with _savedEnabledState and _savedForeColor, this flag forms the
        /// forced-disabled state; while it is true, OnEnabledChanged keeps Enabled false.
        /// </summary>
        private bool _forceDisabled = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get => _forceDisabled;

            // Assigning the current value returns early, so the saved state is captured only on
            // the transition into the force.
            set
            {
                if (_forceDisabled == value)
                {
                    return;
                }
                _forceDisabled = value;
                if (_forceDisabled)
                {
                    // Enabled is read first and stored only after Enabled = false. That assignment
                    // raises OnEnabledChanged with the flag already set, which records false, so
                    // writing the saved value afterwards keeps the pre-force state. Example: for
                    // an enabled button, enabled holds true, the handler records false, and then
                    // _savedEnabledState becomes true.
                    bool enabled = Enabled;
                    Enabled = false;
                    _savedEnabledState = enabled;
                    // The fore colour is captured before OnForceDisabled greys it, so the release
                    // restores the colour in effect before the force, not LightGray.
                    _savedForeColor = ForeColor;
                    OnForceDisabled();
                }
                else
                {
                    // When the force is lifted, the fore colour that OnForceDisabled greyed comes
                    // back, and the state saved from the last outside assignment made during the
                    // force is restored.
                    ForeColor = _savedForeColor;
                    // The flag is already cleared here, so OnEnabledChanged no longer overrides
                    // this assignment.
                    if (Enabled != _savedEnabledState)
                    {
                        Enabled = _savedEnabledState;
                    }
                }
            }
        }

        /// <summary>
        /// Meaningful only while the force is on; it holds the Enabled value to restore on release.
        /// </summary>
        private bool _savedEnabledState;

        private Color _savedForeColor;

        /// <summary>
        /// Runs the Click handlers inside UiOperationTrailLogger.ExecuteCommand. The command is
        /// labelled with the owning form's UIViewType, or Unspecified when the button has no form
        /// or the form is not an IViewForm, and with the text stripped of ampersand mnemonic
        /// markers, so "&amp;Save" is logged as "Save". Whether and when the handlers run depends
        /// on ExecuteCommand invoking the delegate.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            UIViewType viewType = (FindForm() as IViewForm)?.UIViewType ?? UIViewType.Unspecified;
            UiOperationTrailLogger.Default.ExecuteCommand(
                viewType,
                Text.Replace("&", string.Empty),
                () =>
                {
                    base.OnClick(e);
                });
        }

        /// <summary>
        /// Skips all handling, including the base call, once the button is disposing or disposed.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (IsDisposed || Disposing)
            {
                return;
            }
            if (_forceDisabled)
            {
                // While forced, any outside change to Enabled is recorded as the value to restore
                // later, and is then overridden below. Setting Enabled to false here raises this
                // handler again, which records false, so the outside true is recorded after it.
                _savedEnabledState = Enabled;
            }

            if (_forceDisabled && Enabled)
            {
                Enabled = false;
                _savedEnabledState = true;
            }

            // While forced, one outside assignment of true raises EnabledChanged twice, once from
            // the nested call and once here, and both times Enabled is already false.
            base.OnEnabledChanged(e);
        }

        #endregion
        #endregion

        #endregion

        #region ICanForceHidden Members

        #region ForceDisabled Property

        #region IsForceDisabled Property

        /// <summary>
        /// Helper component created in InitializeComponent with this button as AppliesTo.
        /// ForceHidden only reads and writes its flag, so any hiding logic lives in that helper.
        /// </summary>
        private ForceVisibleState _forceVisibleState;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get => _forceVisibleState.ForceHidden;

            set => _forceVisibleState.ForceHidden = value;
        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// The ForceDisabled setter calls this after saving the fore colour. It greys the text only
        /// outside high-contrast mode, leaving system colours in place there. Overrides can change
        /// the look, and the release still restores the saved colour.
        /// </summary>
        public virtual void OnForceDisabled()
        {
            if (SystemInformation.HighContrast == false)
            {
                ForeColor = Color.LightGray; //ensures grayed
            }
        }

        #region ISupportInitialize Members

        /// <summary>
        /// No work is deferred between these calls; they satisfy ISupportInitialize for
        /// designer-generated code.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the components it holds.
            if (disposing && components != null)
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
            components = new System.ComponentModel.Container();
            this.SuspendLayout();

            // ExtSimpleButton
            this._forceVisibleState = new VALNEVIK.Huxley.UI.Controls.ForceVisibleState(this.components);
            this._forceVisibleState.AppliesTo = this;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
