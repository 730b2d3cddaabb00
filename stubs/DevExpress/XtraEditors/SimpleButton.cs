// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A push button drawn through its view info: the face comes from the view info's button
    /// painter, unless the appearance of the state (disabled, pressed, hovered or normal) gives a
    /// back colour; then the image at ImageLocation and the text with the text options. A click,
    /// Space, Enter or the mnemonic raises Click.
    /// </summary>
    public class SimpleButton : BaseStyleControl
    {
        private bool _hot;
        private bool _pressed;
        private ImageLocation _imageLocation;

        public SimpleButton()
        {
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
            AppearanceHovered = CreateAppearance();
            AppearancePressed = CreateAppearance();
            AppearanceDisabled = CreateAppearance();
            ImageOptions.Changed += (s, e) => OnAppearanceChanged();
        }

        public AppearanceObject AppearanceHovered { get; }

        public AppearanceObject AppearancePressed { get; }

        public AppearanceObject AppearanceDisabled { get; }

        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();

        public Image Image
        {
            get => ImageOptions.Image;
            set => ImageOptions.Image = value;
        }

        public ImageLocation ImageLocation
        {
            get => _imageLocation;
            set
            {
                if (_imageLocation == value)
                {
                    return;
                }

                _imageLocation = value;
                OnAppearanceChanged();
            }
        }

        /// <summary>The border style of the button face.</summary>
        public BorderStyles ButtonStyle
        {
            get => BorderStyle;
            set => BorderStyle = value;
        }

        protected override Size DefaultSize => new Size(75, 23);

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        public override Size CalcBestSize()
        {
            var text = TextRenderer.MeasureText(Text ?? string.Empty, AppearanceFont(null));
            var image = Image?.Size ?? Size.Empty;
            var vertical = IsVertical(_imageLocation);
            var width = vertical ? Math.Max(text.Width, image.Width) : text.Width + image.Width + (image.IsEmpty ? 0 : 4);
            var height = vertical ? text.Height + image.Height + 4 : Math.Max(text.Height, image.Height);
            return new Size(width + 16 + Padding.Horizontal, Math.Max(DefaultSize.Height, height + 8 + Padding.Vertical));
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return CalcBestSize();
        }

        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            return new SimpleButtonViewInfo(this);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _hot = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hot = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Enabled)
            {
                _pressed = true;
                if (CanSelect)
                {
                    Focus();
                }

                Invalidate();
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            var click = _pressed && Enabled && e.Button == MouseButtons.Left && ClientRectangle.Contains(e.Location);
            _pressed = false;
            Invalidate();
            base.OnMouseUp(e);
            if (click)
            {
                OnMouseClickAt(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (!e.Handled && Enabled && (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter))
            {
                OnClick(EventArgs.Empty);
            }
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            if (CanSelect && IsMnemonic(charCode, Text))
            {
                Focus();
                OnClick(EventArgs.Empty);
                return true;
            }

            return base.ProcessMnemonic(charCode);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var viewInfo = ViewInfo;
            viewInfo.CalcViewInfo(e.Graphics);
            var painter = (viewInfo as SimpleButtonViewInfo)?.ButtonPainter ?? new EditorButtonPainter();
            var appearance = StateAppearance();
            using (var cache = new GraphicsCache(e.Graphics))
            {
                var args = new EditorButtonObjectInfoArgs(cache, ClientRectangle, viewInfo.State);
                if (appearance.Options.UseBackColor || Appearance.Options.UseBackColor)
                {
                    var back = appearance.GetBackColor(Appearance.GetBackColor(BackColor));
                    (appearance.Options.UseBackColor ? appearance : Appearance).FillBackground(e.Graphics, ClientRectangle, back);
                    DrawBorder(e.Graphics, appearance.GetBorderColor(Appearance.GetBorderColor(SystemColors.ControlDark)));
                }
                else if (ButtonStyle != BorderStyles.NoBorder || _hot || _pressed)
                {
                    painter.DrawObject(args);
                }

                var content = ClientRectangle;
                content = new Rectangle(content.X + 3 + Padding.Left, content.Y + 2 + Padding.Top,
                    content.Width - 6 - Padding.Horizontal - ContentRightIndent, content.Height - 4 - Padding.Vertical);
                DrawContent(e.Graphics, content, appearance);
                PaintExtras(args, painter);
            }

            if (Focused && ShowFocusCues)
            {
                var focus = ClientRectangle;
                focus.Inflate(-3, -3);
                ControlPaint.DrawFocusRectangle(e.Graphics, focus);
            }

            base.OnPaint(e);
        }

        /// <summary>The width at the right end the content keeps free.</summary>
        internal virtual int ContentRightIndent => 0;

        /// <summary>Raises Click for a left click inside the button.</summary>
        internal virtual void OnMouseClickAt(MouseEventArgs e)
        {
            OnClick(EventArgs.Empty);
        }

        /// <summary>Draws what a subclass adds over the face.</summary>
        internal virtual void PaintExtras(EditorButtonObjectInfoArgs args, EditorButtonPainter painter)
        {
        }

        internal virtual bool IsPressedLook => _pressed;

        internal override ObjectState GetObjectState()
        {
            if (!Enabled) return ObjectState.Disabled;
            if (IsPressedLook) return ObjectState.Pressed;
            if (_hot) return ObjectState.Hot;
            return Focused ? ObjectState.Selected : ObjectState.Normal;
        }

        /// <summary>The appearance of the current state: disabled, pressed, hovered or the normal one.</summary>
        internal AppearanceObject StateAppearance()
        {
            if (!Enabled) return AppearanceDisabled;
            if (IsPressedLook) return AppearancePressed;
            return _hot ? AppearanceHovered : Appearance;
        }

        private void DrawContent(Graphics graphics, Rectangle content, AppearanceObject appearance)
        {
            var image = Image;
            var textBounds = content;
            if (image != null)
            {
                var location = _imageLocation == ImageLocation.Default ? ImageLocation.MiddleLeft : _imageLocation;
                var imageBounds = PlaceImage(content, image.Size, location);
                if (Enabled)
                {
                    graphics.DrawImage(image, imageBounds);
                }
                else
                {
                    ControlPaint.DrawImageDisabled(graphics, image, imageBounds.X, imageBounds.Y, Color.Transparent);
                }

                textBounds = TextBesideImage(content, imageBounds, location);
            }

            var textOptions = (appearance.Options.UseTextOptions ? appearance : Appearance).TextOptions;
            var foreColor = Enabled ? AppearanceForeColor(appearance) : AppearanceDisabled.GetForeColor(SystemColors.GrayText);
            TextRenderer.DrawText(graphics, Text, AppearanceFont(appearance), textBounds, foreColor,
                textOptions.GetFlags(HorzAlignment.Center, VertAlignment.Center));
        }

        private static bool IsVertical(ImageLocation location)
        {
            return location == ImageLocation.TopCenter || location == ImageLocation.BottomCenter || location == ImageLocation.MiddleCenter;
        }

        private static Rectangle PlaceImage(Rectangle content, Size size, ImageLocation location)
        {
            var name = location.ToString();
            var x = name.EndsWith("Left") ? content.X : name.EndsWith("Right") ? content.Right - size.Width : content.X + (content.Width - size.Width) / 2;
            var y = name.StartsWith("Top") ? content.Y : name.StartsWith("Bottom") ? content.Bottom - size.Height : content.Y + (content.Height - size.Height) / 2;
            return new Rectangle(new Point(x, y), size);
        }

        private static Rectangle TextBesideImage(Rectangle content, Rectangle image, ImageLocation location)
        {
            switch (location)
            {
                case ImageLocation.TopLeft:
                case ImageLocation.MiddleLeft:
                case ImageLocation.BottomLeft:
                    return Rectangle.FromLTRB(image.Right + 4, content.Top, content.Right, content.Bottom);
                case ImageLocation.TopRight:
                case ImageLocation.MiddleRight:
                case ImageLocation.BottomRight:
                    return Rectangle.FromLTRB(content.Left, content.Top, image.Left - 4, content.Bottom);
                case ImageLocation.TopCenter:
                    return Rectangle.FromLTRB(content.Left, image.Bottom + 2, content.Right, content.Bottom);
                case ImageLocation.BottomCenter:
                    return Rectangle.FromLTRB(content.Left, content.Top, content.Right, image.Top - 2);
                default:
                    return content;
            }
        }

        private AppearanceObject CreateAppearance()
        {
            var appearance = new AppearanceObject();
            appearance.Changed += (s, e) => OnAppearanceChanged();
            return appearance;
        }
    }
}
