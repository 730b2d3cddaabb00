/*
 * Extends the DevExpress CheckButton to draw a flat, rounded, state-coloured button whose Checked
 * property can be data-bound. Outside design mode, the constructor switches the control to a flat
 * look and feel, subscribes to check, enable and mouse events, and calls UpdateAppearance.
 * UpdateAppearance picks a Visual for the normal, hovered and pressed appearance slots from
 * Enabled, Checked and the hover flag, then invalidates so OnPaint draws a rounded border over the
 * base painting. The control's Region is clipped to a rounded rectangle that is rebuilt on handle
 * creation and resize, and cached by client size and DPI-scaled radius. In high contrast mode the
 * colouring, clipping and border drawing are all skipped.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Utilities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtCheckButton : CheckButton, IBindableAndFormattable
    {
        /// <summary>
        /// The same name is used by ApplyBindingAndFormatting to bind and reported through
        /// BoundPropertyName, so the two stay in step.
        /// </summary>
        private const string _propertyName = "Checked";

        string IBindableAndFormattable.BoundPropertyName => _propertyName;

        [Browsable(true)]
        [System.ComponentModel.Category("Huxley")]
        [System.ComponentModel.DefaultValue(null)]
        public string BindingControlSource { get; set; }

        /// <summary>
        /// With TabStop false and the Selectable style removed in the constructor, this keeps the
        /// focus rectangle from being painted.
        /// </summary>
        protected override bool ShowFocusCues => false;

        /// <summary>
        /// ExtCheckButton always uses the UltraFlat style. Any value assigned
        /// to this property is ignored and the style stays pinned to UltraFlat.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new BorderStyles ButtonStyle
        {
            get => base.ButtonStyle;
            set => base.ButtonStyle = FixedButtonStyle;
        }

        /// <summary>
        /// These border colours feed both the appearance objects in UpdateAppearance and the pen in
        /// DrawCustomBorder, so the skin border and the painted border match.
        /// </summary>
        private static readonly Color UncheckedBorderColor
            = ColorTranslator.FromHtml("#7D638F");
        private static readonly Color CheckedBorderColor
            = ColorTranslator.FromHtml("#9462B4");

        private const BorderStyles FixedButtonStyle = BorderStyles.UltraFlat;
        /// <summary>
        /// Radius at 96 DPI; GetCornerRadius scales it by DeviceDpi.
        /// </summary>
        private const float CornerRadiusAt96Dpi = 2f;

        /// <summary>
        /// The control owns this Region: it is disposed before replacement and on Disposed, and the
        /// size and radius fields record what it was built for so UpdateRoundedRegion can skip
        /// rebuilds.
        /// </summary>
        private Region _roundedRegion;
        private Size _roundedRegionClientSize;
        private float _roundedRegionCornerRadius;
        /// <summary>
        /// Set and cleared by the mouse handlers; it only affects the normal appearance slot.
        /// </summary>
        private bool _isHovered;
        /// <summary>
        /// Keeps HookEvents and UnhookEvents idempotent so handlers are never attached twice or
        /// detached when absent.
        /// </summary>
        private bool _eventsHooked;

        public ExtCheckButton()
        {
            this.Margin = new Padding(3, 8, 0, 0);
            this.MinimumSize = new Size(0, 28);
            this.TabStop = false;
            SetStyle(ControlStyles.Selectable, false);
            // Set through base before the design-mode return, so the designer also shows
            // UltraFlat.
            base.ButtonStyle = FixedButtonStyle;

            if (IsInDesignMode())
                return;

            // Detaching from the default look and feel makes the per-control style and the
            // appearance colours set later take effect.
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.LookAndFeel.UseWindowsXPTheme = false;
            base.ButtonStyle = FixedButtonStyle;

            // Handlers are attached first so later state changes refresh the colours;
            // UpdateAppearance then sets the initial ones.
            HookEvents();
            UpdateAppearance();
        }

        /// <summary>
        /// When InvalidateBinding returns false, or the source is null, no binding is added;
        /// otherwise Checked is bound with formatting enabled and OnPropertyChanged, so the source
        /// updates as soon as Checked changes.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
                return;

            if (objectToBindTo == null)
                return;

            this.DataBindings.Add(
                _propertyName,
                objectToBindTo,
                propertyToBind,
                true,
                DataSourceUpdateMode.OnPropertyChanged);
        }

        private void HookEvents()
        {
            if (_eventsHooked)
                return;

            _eventsHooked = true;
            this.CheckedChanged += ExtCheckButton_StateChanged;
            this.EnabledChanged += ExtCheckButton_StateChanged;
            this.MouseEnter += ExtCheckButton_MouseEnter;
            this.MouseLeave += ExtCheckButton_MouseLeave;
            this.Disposed += ExtCheckButton_Disposed;
        }

        private void UnhookEvents()
        {
            if (!_eventsHooked)
                return;

            _eventsHooked = false;
            this.CheckedChanged -= ExtCheckButton_StateChanged;
            this.EnabledChanged -= ExtCheckButton_StateChanged;
            this.MouseEnter -= ExtCheckButton_MouseEnter;
            this.MouseLeave -= ExtCheckButton_MouseLeave;
            this.Disposed -= ExtCheckButton_Disposed;
        }

        /// <summary>
        /// Releases the cached rounded region and detaches every handler, including this one.
        /// </summary>
        private void ExtCheckButton_Disposed(object sender, EventArgs e)
        {
            _roundedRegion?.Dispose();
            _roundedRegion = null;
            UnhookEvents();
        }

        private void ExtCheckButton_StateChanged(object sender, EventArgs e) => UpdateAppearance();

        private void ExtCheckButton_MouseEnter(object sender, EventArgs e)
        {
            _isHovered = true;
            UpdateAppearance();
        }

        private void ExtCheckButton_MouseLeave(object sender, EventArgs e)
        {
            _isHovered = false;
            UpdateAppearance();
        }

        /// <summary>
        /// Uses this.DesignMode rather than IsInDesignMode; in high contrast mode the system
        /// colours are left alone.
        /// </summary>
        private void UpdateAppearance()
        {
            if (this.DesignMode || SystemInformation.HighContrast)
                return;

            // Visuals are rebuilt from the current skin palette on every call, so a palette change
            // shows on the next state change.
            var skinPalette = HuxleySkinManager.Instance.SkinPalette;
            var neutralVisual = new Visual(skinPalette.White, UncheckedBorderColor, skinPalette.NeutralStronger);
            var hoverVisual = new Visual(skinPalette.NeutralWeakestAlt, UncheckedBorderColor, skinPalette.NeutralStronger);
            var checkedVisual = new Visual(
                ColorTranslator.FromHtml("#FCF6FF"),
                CheckedBorderColor,
                CheckedBorderColor,
                ColorTranslator.FromHtml("#F7E2FF"),
                LinearGradientMode.Vertical);
            var disabledVisual = new Visual(
                skinPalette.NeutralWeakest,
                skinPalette.NeutralWeaker,
                skinPalette.NeutralStrongestDisabled);

            // Precedence is disabled, then checked, then hovered, then neutral; for example,
            // enabled, unchecked and under the mouse gives hoverVisual.
            Visual normalVisual = !this.Enabled ? disabledVisual
                : Checked ? checkedVisual
                : _isHovered ? hoverVisual
                : neutralVisual;
            Apply(this.Appearance, normalVisual);

            // This slot does not consult _isHovered: an enabled, unchecked button always gets
            // hoverVisual here.
            Visual hoverStateVisual = !this.Enabled ? disabledVisual
                : Checked ? checkedVisual
                : hoverVisual;
            Apply(this.AppearanceHovered, hoverStateVisual);

            // While enabled, the pressed slot shows the checked visual whatever Checked currently
            // is.
            Visual pressedVisual = !this.Enabled ? disabledVisual : checkedVisual;
            Apply(this.AppearancePressed, pressedVisual);

            // Forces a repaint so OnPaint redraws the border in the new state's colour and width.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The border is drawn after base painting so it sits on top of the skin's background.
            base.OnPaint(e);
            if (IsInDesignMode() || SystemInformation.HighContrast)
                return;

            DrawCustomBorder(e.Graphics);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!IsInDesignMode() && !SystemInformation.HighContrast)
                UpdateRoundedRegion();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (!IsInDesignMode() && !SystemInformation.HighContrast && IsHandleCreated)
                UpdateRoundedRegion();
        }

        private void UpdateRoundedRegion()
        {
            // At 2 pixels or less the previous region, if any, is kept.
            if (ClientSize.Width <= 2 || ClientSize.Height <= 2)
                return;

            float cornerRadius = GetCornerRadius();
            // Rebuilds only when the size or radius changes; radii are compared with a 0.01
            // tolerance since they are floats, e.g. a move from 96 to 144 DPI turns 2 into 3 and
            // forces a rebuild.
            if (_roundedRegion != null
                && _roundedRegionClientSize == ClientSize
                && Math.Abs(_roundedRegionCornerRadius - cornerRadius) < .01f)
                return;

            // The path spans 0 to Width-1 and 0 to Height-1, e.g. a 100×28 client gives a 99×27
            // rectangle.
            using (var path = CreateRoundedRectPath(
                new RectangleF(0, 0, ClientSize.Width - 1, ClientSize.Height - 1),
                cornerRadius))
            {
                // The old region is disposed before the new one is created and assigned to Region.
                _roundedRegion?.Dispose();
                _roundedRegion = new Region(path);
                this.Region = _roundedRegion;
                _roundedRegionClientSize = ClientSize;
                _roundedRegionCornerRadius = cornerRadius;
            }
        }

        private void DrawCustomBorder(Graphics graphics)
        {
            if (ClientSize.Width <= 1 || ClientSize.Height <= 1)
                return;

            // Same precedence as UpdateAppearance minus hover: disabled, then checked, then
            // unchecked.
            Color borderColor = !this.Enabled ? HuxleySkinManager.Instance.SkinPalette.NeutralWeaker
                : Checked ? CheckedBorderColor
                : UncheckedBorderColor;
            // The pen is centred on the path, so insetting by half its width keeps the stroke
            // inside the client area; checked on 100×28 gives inset 0.75 and a 97.5×25.5 rectangle
            // at (0.75, 0.75).
            float borderWidth = Checked ? 1.5f : 1f;
            float inset = borderWidth / 2f;
            var rect = new RectangleF(
                inset,
                inset,
                ClientSize.Width - 2f * inset - 1f,
                ClientSize.Height - 2f * inset - 1f);
            if (rect.Width <= 0 || rect.Height <= 0)
                return;

            // The Graphics comes from the paint pipeline, so its smoothing and pixel offset are
            // restored in finally even if drawing throws.
            SmoothingMode savedSmoothing = graphics.SmoothingMode;
            PixelOffsetMode savedPixelOffset = graphics.PixelOffsetMode;
            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                using (var pen = new Pen(borderColor, borderWidth) { Alignment = PenAlignment.Center })
                using (var path = CreateRoundedRectPath(rect, GetCornerRadius()))
                    graphics.DrawPath(pen, path);
            }
            finally
            {
                graphics.SmoothingMode = savedSmoothing;
                graphics.PixelOffsetMode = savedPixelOffset;
            }
        }

        private float GetCornerRadius()
        {
            try
            {
                // For example, DeviceDpi 144 gives 2 × 1.5 = 3; if reading DeviceDpi throws, the
                // unscaled radius is used.
                return CornerRadiusAt96Dpi * (DeviceDpi / 96f);
            }
            catch
            {
                return CornerRadiusAt96Dpi;
            }
        }

        private static GraphicsPath CreateRoundedRectPath(RectangleF rect, float radius)
        {
            var path = new GraphicsPath();
            // A radius of zero or less yields a plain closed rectangle.
            if (radius <= 0)
            {
                path.AddRectangle(rect);
                path.CloseFigure();
                return path;
            }

            // The diameter is clamped to the shorter side, so a radius of 3 on a 5-pixel-high
            // rectangle gives arcs 5 wide rather than 6.
            float diameter = radius * 2f;
            float maxDiameter = Math.Min(rect.Width, rect.Height);
            if (diameter > maxDiameter)
                diameter = maxDiameter;

            // One arc rectangle is moved clockwise through the top-left, top-right, bottom-right
            // and bottom-left corners; GraphicsPath joins consecutive arcs with straight edges and
            // CloseFigure adds the left edge.
            var arc = new RectangleF(rect.X, rect.Y, diameter, diameter);
            path.AddArc(arc, 180, 90);
            arc.X = rect.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = rect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = rect.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// The Use* options make the assigned colours override the skin's own; a three-argument
        /// Visual passes Color.Empty as BackColor2.
        /// </summary>
        private static void Apply(DevExpress.Utils.AppearanceObject appearance, Visual visual)
        {
            appearance.BackColor = visual.BackColor;
            appearance.BackColor2 = visual.BackColor2;
            appearance.GradientMode = visual.GradientMode;
            appearance.BorderColor = visual.BorderColor;
            appearance.ForeColor = visual.ForeColor;

            appearance.Options.UseBackColor = true;
            appearance.Options.UseBorderColor = true;
            appearance.Options.UseForeColor = true;
            appearance.Options.UseTextOptions = true;
            appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        }

        /// <summary>
        /// The LicenseManager check covers the constructor, where DesignMode and Site are not yet
        /// set for a control being created by the designer.
        /// </summary>
        private bool IsInDesignMode()
        {
            if (this.DesignMode)
                return true;

            if (Site?.DesignMode == true)
                return true;

            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }

        /// <summary>
        /// Immutable colour set for one appearance slot; the three-argument constructor leaves
        /// BackColor2 empty with vertical gradient mode.
        /// </summary>
        private readonly struct Visual
        {
            public Visual(Color backColor, Color borderColor, Color foreColor)
            {
                this.BackColor = backColor;
                this.BorderColor = borderColor;
                this.ForeColor = foreColor;
                this.BackColor2 = Color.Empty;
                this.GradientMode = LinearGradientMode.Vertical;
            }

            public Visual(
                Color backColor,
                Color borderColor,
                Color foreColor,
                Color backColor2,
                LinearGradientMode gradientMode)
            {
                this.BackColor = backColor;
                this.BorderColor = borderColor;
                this.ForeColor = foreColor;
                this.BackColor2 = backColor2;
                this.GradientMode = gradientMode;
            }

            public Color BackColor { get; }
            public Color BackColor2 { get; }
            public LinearGradientMode GradientMode { get; }
            public Color BorderColor { get; }
            public Color ForeColor { get; }
        }
    }
}
