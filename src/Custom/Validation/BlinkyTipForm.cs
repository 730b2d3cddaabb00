/*
 * Shows a validation message as a borderless popup beside a control: a rounded, arrow-tipped
 * outline coloured by severity or special colour, a header, plain or rich body text, an optional
 * link label and a close icon. SetTip is the entry point. It stores the ControlInfo, subscribes to
 * the owning form's (and MDI parent's) Move and Resize events, measures text and grows Height,
 * places the link, hides other visible BlinkyTipForm windows, then positions and shows itself.
 * Painting draws the paths built by RecalculateShapes and the rectangles set by
 * CalculateStringRects. Each paint also recomputes the close-icon rectangle that the mouse
 * handlers hit-test. OnPaint and UpdateLocation read _controlInfo, so SetTip must supply it before
 * the form becomes visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Controls.Properties;
using VALNEVIK.Huxley.UI.Controls.Utilities;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Validation
{
    public class BlinkyTipForm : BaseTipForm
    {
        /// <summary>
        /// Assigned only by SetTip and read by painting, placement, link layout and
        /// ControlInfoSeverity.
        /// </summary>
        private ControlInfo _controlInfo;
        /// <summary>
        /// Outer outline: a rounded body starting at x=10 plus the arrow polygon. It also becomes
        /// the window Region, so anything outside it is clipped away.
        /// </summary>
        private GraphicsPath _gPath; 
        /// <summary>
        /// Inner rounded panel over _insideRect; the gradient fills it and the border colour shows
        /// only in the band between it and _gPath.
        /// </summary>
        private GraphicsPath _panelPath; 
        private RectangleF _insideRect = RectangleF.Empty;
        private RectangleF _textStrRectF = RectangleF.Empty;
        /// <summary>
        /// Close-icon rectangle in client coordinates, rewritten on every paint by DrawCloseButton
        /// and used for hover and click hit tests.
        /// </summary>
        private RectangleF _imgRect = RectangleF.Empty;
        private RectangleF _headerStrRectF = RectangleF.Empty;
        /// <summary>
        /// Last hover state, compared in OnMouseMove so the icon area is repainted only when the
        /// pointer enters or leaves it.
        /// </summary>
        private bool _isMouseOver;
        /// <summary>
        /// Icon drawn by DrawCloseButton; OnPaint swaps it per colour scheme before drawing the
        /// button.
        /// </summary>
        private Image _img;
        private IContainer components;
        private ImageList imgs;

        public BlinkyTipForm()
        {
            // Each pair is the start and end colour FillPath hands to the gradient brush for that
            // severity.
            WarningBackgroundLinearColors = (Color.FromArgb(252, 246, 192), Color.FromArgb(252, 211, 33));
            InfoBackgroundLinearColors = (Color.FromArgb(245, 251, 255), Color.FromArgb(150, 201, 235));
            ErrorBackgroundLinearColors = (Color.FromArgb(255, 245, 245), Color.FromArgb(237, 114, 119));
            
            InitializeComponent();
            InitializeImages();
            // Red icon until the first paint picks one matching the severity or special colour.
            _img = imgs.Images["close_red.png"];
            // Builds the outline from ArrowPath, CornerRadius and InsideRectOffset, which
            // InitializeComponent has just set; OnResize skips this until the arrow is set.
            RecalculateShapes();
            // Required because OnPaint assigns Color.Transparent to BackColor, which WinForms
            // rejects unless this style is enabled.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();
        }

        /// <summary>
        /// Fixed border and hover colour for SpecialColour.Amber; Green below plays the same role
        /// for SpecialColour.Green.
        /// </summary>
        public Color Amber
        {
            get { return Color.FromArgb(236, 105, 21); }
        }

        public Color Green
        {
            get { return Color.FromArgb(124, 194, 66); }
        }

        public ControlInfo ControlInfo
        {
            get { return _controlInfo; }
        }

        public BrushCache BrushCache
        {
            get { return Brushes; }
        }

        /// <summary>
        /// Only valid after SetTip, since it dereferences _controlInfo.
        /// </summary>
        public string ControlInfoSeverity
        {
            get { return _controlInfo.Severity.ToString(); }
        }

        public Size TipMargin { get; set; }

        public int ToolTipModeTimeOut { get; set; }

        public SolidBrush HoverColorBrush { get; set; }

        public Size CloseButtonSize { get; set; }

        public int CloseButtonHorizontalOffset { get; set; }

        public string CloseButtonIcon { get; set; }

        public Font CloseButtonFont { get; set; }

        /// <summary>
        /// When set, this image and CloseButtonSize/CloseButtonHorizontalOffset replace the
        /// built-in icons, and hover highlighting is not drawn.
        /// </summary>
        public Image CloseButtonImage { get; set; }

        public Image YellowCloseButton { get; set; }

        public Image BlueCloseButton { get; set; }

        public Image RedCloseButton { get; set; }

        public Image AmberCloseButton { get; set; }

        public Image GreenCloseButton { get; set; }

        /// <summary>
        /// The keys added here must match the lookups in OnPaint and the constructor.
        /// </summary>
        private void InitializeImages()
        {
            imgs.TransparentColor = Color.Transparent;
            imgs.Images.Add("close_blue.png", Resources.close_blue);
            imgs.Images.Add("close_red.png", Resources.close_red);
            imgs.Images.Add("close_yellow.png", Resources.close_yellow);
            imgs.Images.Add("close_green.png", Resources.close_green);
            imgs.Images.Add("close_amber.png", Resources.close_amber);
        }

        /// <summary>
        /// Converts the anchor point from the parent's client coordinates to the screen. Does
        /// nothing when the control or its parent is missing, leaving the form where it was.
        /// </summary>
        private void UpdateLocation()
        {
            if (_controlInfo.Control != null && _controlInfo.Control.Parent != null)
            {
                if (_controlInfo.Blinky != null)
                {
                    // Example: icon area at (100, 50), IconWidth 16 → screen point of (100, 50),
                    // then X+16 and Y−8 so the arrow, whose tip is at y=15, lands near the icon.
                    var pos = _controlInfo.Control.Parent.PointToScreen(_controlInfo.GetIconAreaRect().Location);
                    SetBounds(pos.X + _controlInfo.Blinky.IconWidth, pos.Y - (_controlInfo.Blinky.IconWidth / 2), Width, Height);
                }
                else
                {
                    // Example: control at (20, 40) sized 100×24 → point (120, 40). Y becomes
                    // 40+12−15, putting the arrow tip (y=15) at the control's vertical centre, 2
                    // px right of its edge.
                    var pos = _controlInfo.Control.Parent.PointToScreen(new Point(_controlInfo.Control.Location.X + _controlInfo.Control.Size.Width, _controlInfo.Control.Location.Y));
                    SetBounds(pos.X + 2, pos.Y + (_controlInfo.Control.Height / 2) - 15, Width, Height);
                }
            }
        }

        /// <summary>
        /// Header falls back to the severity name via GetHeaderText. Rich text is drawn by
        /// RichTexts with the brush's colour rather than the brush itself.
        /// </summary>
        private void DrawMessageString(Graphics g, ControlInfo controlInfo)
        {
            if (!string.IsNullOrWhiteSpace(GetHeaderText(controlInfo)))
            {
                var brush = Brushes.GetSolidBrush(HeaderForeColor);
                g.DrawString(GetHeaderText(controlInfo), HeaderTextFont, brush, _headerStrRectF);
            }

            if (controlInfo.IsRichText)
            {
                var brush = Brushes.GetSolidBrush(TextForeColor);
                controlInfo.RichTexts.DrawString(g, TextFont, brush.Color, _textStrRectF);
            }
            else
            {
                var brush = Brushes.GetSolidBrush(TextForeColor);
                g.DrawString(controlInfo.Message, TextFont, brush, _textStrRectF);
            }
        }

        /// <summary>
        /// Removes any link label other than the current one, walking backwards so removals don't
        /// shift indices not yet visited. Then places the current link directly below the message
        /// as measured when wrapped to the text rectangle width. Needs _textStrRectF from
        /// CalculateStringRects first.
        /// </summary>
        private void UpdateStaLink()
        {
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                var control = Controls[i];
                if (control is Standard.StaLinkLabel && control != _controlInfo.StaLink)
                {
                    Controls.Remove(control);
                }
            }

            if (_controlInfo.StaLink == null)
            {
                return;
            }

            var g = CreateGraphics();
            var messageSize = g.MeasureString(_controlInfo.Message, TextFont, Convert.ToInt32(_textStrRectF.Width));
            var staLoc = new Point((int)_textStrRectF.X, (int)(_textStrRectF.Y + messageSize.Height));
            
            _controlInfo.StaLink.Location = staLoc;
            _controlInfo.StaLink.Font = TextFont;
            Controls.Add(_controlInfo.StaLink);
        }

        /// <summary>
        /// Reset clears the old paths before they are replaced.
        /// </summary>
        private void RecalculateShapes()
        {
            if (_gPath != null)
            {
                _gPath.Reset();
            }

            if (_panelPath != null)
            {
                _panelPath.Reset();
            }

            const int WIDTH_ADJUSTMENT = 12;
            // The body begins at x=10 so the arrow from ArrowPath, with its tip at x=0, fits in
            // that margin. With Width 308 the body spans 296 px.
            _gPath = GraphicsUtility.RoundedRect(new RectangleF(10, 0, Width - WIDTH_ADJUSTMENT, Height), CornerRadius, 0);
            _gPath.AddPolygon(ArrowPath);
            Region = new Region(_gPath);
            // InsideRectOffset gives the panel's origin, and its Width/Height are the amounts
            // removed from the form size.
            _insideRect.X = InsideRectOffset.X;
            _insideRect.Y = InsideRectOffset.Y;
            _insideRect.Width = Width - InsideRectOffset.Width;
            _insideRect.Height = Height - InsideRectOffset.Height;
            _panelPath = GraphicsUtility.RoundedRect(_insideRect, CornerRadius);
        }

        private static string GetHeaderText(ControlInfo controlInfo)
        {
            return !string.IsNullOrEmpty(controlInfo.HeaderText) 
                  ? controlInfo.HeaderText 
                  : controlInfo.Severity.ToString();
        }

        /// <summary>
        /// Lays out header and body inside _insideRect: inset 5 px on every side with a Blinky,
        /// otherwise 12 px horizontally and 10 px vertically. It then resizes the form so the body
        /// fits.
        /// </summary>
        private void CalculateStringRects(ControlInfo controlInfo)
        {
            var headerText = GetHeaderText(controlInfo);
            var toolTipText = controlInfo.Message;
            using (Graphics g = CreateGraphics())
            {
                RectangleF panelRectf = _insideRect;
                if (controlInfo.Blinky != null)
                {
                    panelRectf.Inflate(-5, -5);
                }
                else
                {
                    panelRectf.Inflate(-12, -10);
                }

                var headerTextStrSiz = g.MeasureString(headerText, HeaderTextFont);
                _headerStrRectF.X = panelRectf.X + TextPadding.Left;
                _headerStrRectF.Y = panelRectf.Y + TextPadding.Top;
                _headerStrRectF.Width = panelRectf.Width;
                _headerStrRectF.Height = headerTextStrSiz.Height;
                _textStrRectF.X = panelRectf.X + TextPadding.Top;
                _textStrRectF.Y = _headerStrRectF.Bottom + TextPadding.Bottom;
                // Body is wrapped to the panel width; the measured size becomes the text
                // rectangle.
                var textStrSiz = controlInfo.IsRichText
                                    ? controlInfo.RichTexts.MeasureString(g, TextFont, Convert.ToInt32(panelRectf.Width))
                                    : g.MeasureString(toolTipText, TextFont, Convert.ToInt32(panelRectf.Width));
                _textStrRectF.Width = textStrSiz.Width;
                _textStrRectF.Height = textStrSiz.Height;
                
                var staLinkSize = new SizeF();
                if (controlInfo.StaLink != null)
                {
                    staLinkSize = g.MeasureString(controlInfo.StaLink.Text, TextFont);
                    // The link label sits below the text, so its height counts toward the space
                    // the body needs.
                    textStrSiz.Height += staLinkSize.Height;
                }

                // Example: panel height 60, header 14 → 41 px available. A 70 px body adds 29 px
                // to Height, and a shorter body yields a negative difference that shrinks the
                // form.
                double staticTextHeight = panelRectf.Height - headerTextStrSiz.Height - 5;

                double extraHeight = textStrSiz.Height - staticTextHeight;
                // Changing Height raises OnResize, which rebuilds the paths and _insideRect.
                // Because the next call measures against the updated panel, repeated calls settle
                // on a fit instead of accumulating.
                Height += Convert.ToInt32(extraHeight);
            }
        }

        /// <summary>
        /// The default icon is 7×7 at the header rectangle's right edge minus 8, level with the
        /// header top.
        /// </summary>
        private void DrawCloseButton(PaintEventArgs args)
        {
            _imgRect.X = _headerStrRectF.Right - 8;
            _imgRect.Y = _headerStrRectF.Y;
            _imgRect.Width = 7;
            _imgRect.Height = 7;
            var defaultRect = _imgRect;

            if (CloseButtonImage != null)
            {
                defaultRect.Size = CloseButtonSize;
                defaultRect.Location = new PointF(defaultRect.Location.X + CloseButtonHorizontalOffset, defaultRect.Location.Y);
                args.Graphics.DrawImage(CloseButtonImage, defaultRect);
                // Storing the custom rectangle back keeps hit testing aligned with the custom
                // image.
                _imgRect = defaultRect;
            }
            else if (_isMouseOver)
            {                
                // Only the drawn rectangle grows by 2 px for the hover fill; _imgRect keeps its
                // 7×7 hit area.
                defaultRect.Inflate(2, 2);
                args.Graphics.FillRectangle(HoverColorBrush, defaultRect);                
                args.Graphics.DrawImage(_img, defaultRect);
            }
            else
            {
                args.Graphics.DrawImage(_img, defaultRect);
            }  
        }

        internal void OnOwnerClosing()
        {
        }

        public void SetTip(ControlInfo cInfo)
        {
            if (IsDisposed)
            {
                return;
            }

            _controlInfo = cInfo;
            // Without a Blinky, _controlInfo.Control is required here to find the owning form.
            var tipForm = _controlInfo.Blinky != null ? _controlInfo.Blinky.ParentForm : _controlInfo.Control.FindForm();
            if (tipForm != null)
            {
                tipForm.Move += ParentForm_Update;
                tipForm.Resize += ParentForm_Update;
                if (tipForm.IsMdiChild)
                {
                    tipForm.MdiParent.Move += ParentForm_Update;
                    tipForm.MdiParent.Resize += ParentForm_Update;
                }
            }

            // Measuring must precede UpdateStaLink, which positions the link from _textStrRectF.
            CalculateStringRects(cInfo);
            UpdateStaLink();
            // Keeps at most one tip of this type visible by hiding, not closing, the others.
            foreach (var item in Application.OpenForms)
            {
                if (item is BlinkyTipForm && item != this && ((Form)item).Visible)
                {
                    ((Form)item).Hide();
                }
            }

            Invalidate();
            UpdateLocation();
            Show();
        }

        /// <summary>
        /// Re-anchors the tip whenever the owning form or its MDI parent moves or resizes.
        /// </summary>
        private void ParentForm_Update(object sender, EventArgs e)
        {
            UpdateLocation();
        }

        /// <summary>
        /// Re-declared only to attach a designer default of 1 and the opacity converter; the value
        /// passes straight to the base.
        /// </summary>
        [DefaultValue(1d), TypeConverter(typeof(OpacityConverter))]
        public new double Opacity
        {
            get
            {
                return base.Opacity;
            }

            set
            {
                base.Opacity = value;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            UpdateLocation();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            base.OnPaintBackground(e);
        }

        /// <summary>
        /// Chooses the fill by SpecialColour, then by Severity. Each branch also sets _img and
        /// HoverColorBrush, which DrawCloseButton uses later in the same paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Visible)
            {
                return;
            }
            
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            switch (_controlInfo.SpecialColour)
            {
                case SpecialColour.None:
                    // Only this scheme uses the gradient FillPath, and the transparent back colour
                    // shows wherever the outline isn't painted.
                    BackColor = Color.Transparent;
                    switch (_controlInfo.Severity)
                    {
                        case Severity.Warning:
                            FillPath(e.Graphics, WarningBorderColor, WarningBackgroundLinearColors);
                            _img = imgs.Images["close_yellow.png"];
                            HoverColorBrush = Brushes.GetSolidBrush(WarningHoverColor);
                            break;
                        case Severity.Information:
                            FillPath(e.Graphics, InfoBorderColor, InfoBackgroundLinearColors);
                            _img = imgs.Images["close_blue.png"];
                            HoverColorBrush = Brushes.GetSolidBrush(InfoHoverColor);
                            break;
                        // Covers Error and any other severity value.
                        default:
                            FillPath(e.Graphics, ErrorBorderColor, ErrorBackgroundLinearColors);
                            _img = imgs.Images["close_red.png"];
                            HoverColorBrush = Brushes.GetSolidBrush(ErrorHoverColor);
                            break;
                    }

                    break;
                // Green and Amber draw a solid coloured outline with a white inner panel of radius
                // 6 in place of the gradient.
                case SpecialColour.Green:
                    BackColor = Color.White;
                    e.Graphics.FillPath(Brushes.GetSolidBrush(Green), _gPath);
                    _img = imgs.Images["close_green.png"];
                    HoverColorBrush = Brushes.GetSolidBrush(Green);
                    var greenInside = GraphicsUtility.RoundedRect(_insideRect, 6, 0);
                    e.Graphics.FillPath(Brushes.GetSolidBrush(Color.White), greenInside);
                    break;
                case SpecialColour.Amber:
                    BackColor = Color.White;
                    e.Graphics.FillPath(Brushes.GetSolidBrush(Amber), _gPath);
                    _img = imgs.Images["close_amber.png"];
                    HoverColorBrush = Brushes.GetSolidBrush(Amber);
                    var amberInside = GraphicsUtility.RoundedRect(_insideRect, 6, 0);
                    e.Graphics.FillPath(Brushes.GetSolidBrush(Color.White), amberInside);
                    break;
                // Any other special colour gets only the white panel, with no coloured border and
                // no change of icon or hover brush.
                default:
                    BackColor = Color.White;
                    var otherInside = GraphicsUtility.RoundedRect(_insideRect, 6, 0);
                    e.Graphics.FillPath(Brushes.GetSolidBrush(Color.White), otherInside);
                    break;
            }

            DrawMessageString(e.Graphics, _controlInfo);
            DrawCloseButton(e);
        }

        /// <summary>
        /// Fills the whole outline with the border colour first, then paints the gradient over the
        /// inner panel, leaving a coloured rim.
        /// </summary>
        private void FillPath(Graphics graphics, Color borderColor, (Color, Color) backgroundColors)
        {
            var brush = Brushes.GetSolidBrush(borderColor);
            graphics.FillPath(brush, _gPath);
            var lnBrush = Brushes.GetGradientBrush(backgroundColors.Item1, backgroundColors.Item2, _insideRect);
            graphics.FillPath(lnBrush, _panelPath);
        }

        /// <summary>
        /// Skipped until ArrowPath exists, because RecalculateShapes adds it as a polygon.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (ArrowPath != null)
            {
                RecalculateShapes();
            }
        }

        protected override void OnActivated(EventArgs e)
        {
        }

        /// <summary>
        /// Tests the exact icon rectangle, not the inflated one.
        /// </summary>
        private bool MouseOverImage(MouseEventArgs e)
        {
            return _imgRect.Contains(e.Location);
        }

        /// <summary>
        /// A left click on the icon hides the form, so a later SetTip can show it again.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            RectangleF extendedImgRect = _imgRect;
            extendedImgRect.Inflate(3, 3);

            if (MouseOverImage(e) && e.Button == MouseButtons.Left)
            {
                _isMouseOver = false;
                Hide();
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            RectangleF extendedImgRect = _imgRect;
            extendedImgRect.Inflate(3, 3);
            bool mouseOverImg = MouseOverImage(e);
            if (mouseOverImg != _isMouseOver)
            {
                _isMouseOver = mouseOverImg;
                // Repaints a 3 px-inflated area so the 2 px hover fill is fully drawn or erased.
                Invalidate(new Region(extendedImgRect));
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// The container owns the ImageList, so disposing it frees the icons.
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
        /// Sets the inherited styling properties. ArrowPath is a 10 px-wide triangle with its tip
        /// at (0, 15), and InsideRectOffset is loaded from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlinkyTipForm));
            imgs = new System.Windows.Forms.ImageList(components);
            SuspendLayout();
            // 
            // imgs
            // 
            imgs.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            imgs.ImageSize = new System.Drawing.Size(16, 16);
            imgs.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // BlinkyTipForm
            // 
            ArrowPath = new Point[] {
        new Point(10, 10),
        new Point(0, 15),
        new Point(10, 20)};
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.DodgerBlue;
            ClientSize = new System.Drawing.Size(308, 99);
            CornerRadius = 6;
            ErrorBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(39)))), ((int)(((byte)(45)))));
            ErrorHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(39)))), ((int)(((byte)(45)))));
            HeaderForeColor = System.Drawing.Color.Black;
            HeaderTextFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            InfoBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            InfoHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            InsideRectOffset = ((System.Drawing.RectangleF)(resources.GetObject("$this.InsideRectOffset")));
            Name = "BlinkyTipForm";
            Opacity = 0.95D;
            Padding = new System.Windows.Forms.Padding(12, 2, 4, 2);
            TextFont = new System.Drawing.Font("Tahoma", 9F);
            TextForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            TextPadding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            WarningBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(147)))), ((int)(((byte)(30)))));
            WarningHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(147)))), ((int)(((byte)(30)))));
            ResumeLayout(false);

        }
    }
}
