/*
 * Paints a decorative connector control: a two-tone gradient line with an optional arrowhead
 * image, an L or U bracket, a plain rectangle, or a filled rounded rectangle. OnPaint uses
 * ShapeOption to pick one drawing routine, and Direction sets the orientation inside it. Outside
 * BeginInit and EndInit, a Direction is checked against the current ShapeOption. Lines and
 * brackets are drawn into a bitmap the size of the control, which may be flipped or rotated before
 * being drawn at the origin; the rectangles are drawn straight onto the control. The constructor
 * calls InitializeComponent first because ForceDisabled and ForceHidden read components that it
 * creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.Properties;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    /// <summary>
    /// The ShapeOption, Direction, LineType, BorderStyle, HasArrowHead and LineWidth setters call
    /// Invalidate. Colour, image and offset properties do not, so changes to them appear only at
    /// the next repaint.
    /// </summary>
    public class CusShapeControl : Control, ICanForceDisabled, ICanForceHidden, ISupportInitialize
    {
        /// <summary>
        /// Starts at the enum's zero value, because no initializer is given.
        /// </summary>
        private ShapeOption _shapeOption;
        private ShapeLineType _lineType;
        private DashStyle _borderStyle;
        private ForceEnabledState _forceEnabledState;

        /// <summary>
        /// Pixel offsets used only by DrawLine. Each DefaultValue matches its initializer, so the
        /// designer skips serializing values that have not been changed. Example with Width 100: a
        /// Left line runs from x = 10 to x = 100 + (-17) = 83.
        /// </summary>
        [DefaultValue(10)]
        public int LeftLineStartPositionOffset { get; set; } = 10;

        [DefaultValue(-17)]
        public int LeftLineEndPositionOffset { get; set; } = -17;

        /// <summary>
        /// Added to Width, so the Right line starts 10 pixels in from the right edge. It ends at
        /// the absolute x given by RightLineEndPositionOffset. Example with Width 100: x runs from
        /// 90 down to 17.
        /// </summary>
        [DefaultValue(-10)]
        public int RightLineStartPositionOffset { get; set; } = -10;

        [DefaultValue(17)]
        public int RightLineEndPositionOffset { get; set; } = 17;

        /// <summary>
        /// Added to Width to give the left edge of the right arrowhead. Example with Width 100: the
        /// image starts at x = 75.
        /// </summary>
        [DefaultValue(-25)]
        public int RightArrowHeadPositionOffset { get; set; } = -25;

        /// <summary>
        /// Both Up offsets are added to Width / 2, so the default -1 puts the gradient stroke one
        /// pixel left of centre.
        /// </summary>
        [DefaultValue(-1)]
        public int UpLineStartPositionOffset { get; set; } = -1;

        [DefaultValue(-1)]
        public int UpLineEndPositionOffset { get; set; } = -1;

        /// <summary>
        /// Added to Height to give the lower end of the Down line. Example with Height 60: the line
        /// starts at y = 41 and runs up to y = 0.
        /// </summary>
        [DefaultValue(-19)]
        public int DownLineStartPositionOffset { get; set; } = -19;

        /// <summary>
        /// Added to Height to give the top of the down arrowhead. Example with Height 60: the image
        /// starts at y = 35.
        /// </summary>
        [DefaultValue(-25)]
        public int DownArrowHeadPositionOffset { get; set; } = -25;

        /// <summary>
        /// InitializeComponent must run before anything else, because ForceDisabled and ForceHidden
        /// read the state components it creates.
        /// </summary>
        public CusShapeControl()
        {
            this.InitializeComponent();
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer let this class do all the
            // painting, with double buffering. SupportsTransparentBackColor allows a transparent
            // BackColor, and ResizeRedraw repaints the control whenever it is resized.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            // The control is a graphic only: it is left out of tab order and disabled, so it takes
            // no focus.
            this.TabStop = false;
            this.AccessibleDescription = "Arrow";
            this.AccessibleName = "Arrow";
            this.AccessibleRole = AccessibleRole.Graphic;
            this.IsAccessible = false;
            this.Enabled = false;

            // The four arrowhead images come from the project resources. ArrowHead chooses one of
            // them for each paint.
            this.ArrowHeadLeft = Resources.arrow_left;
            this.ArrowHeadUp = Resources.arrow_up;
            this.ArrowHeadRight = Resources.arrow_right;
            this.ArrowHeadDown = Resources.arrow_down;

            this.ShapeColour = Color.FromArgb(224, 224, 224);
            this.LineColour = Color.White;
            // This colour has alpha 75, so the light end of each gradient is partly see-through.
            this.LightGradientLineStartColour = Color.FromArgb(75, 235, 228, 241); //#ebe4f1;
            this.MediumGradientLineStartColour = Color.FromArgb(173, 142, 196); //#ad8ec4;
            this.DarkGradientLineFinishColour = Color.FromArgb(102, 45, 145); //#662d91;
            this.MediumGradientLineFinishColour = Color.FromArgb(173, 142, 196); //#ad8ec4;
        }

        /// <summary>
        /// Changing ShapeOption does not recheck the stored Direction. A Direction accepted under
        /// the old option stays in place even if IsValidDirection would now reject it.
        /// </summary>
        public ShapeOption ShapeOption
        {
            get { return this._shapeOption; }
            set
            {
                this._shapeOption = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// DownLeft is accepted only by LShape. Under Line it takes DrawLine's default branch and
        /// uses the down arrowhead.
        /// </summary>
        private ShapeDirection _direction = ShapeDirection.DownLeft;

        /// <summary>
        /// True only between BeginInit and EndInit. While it is set, Direction validation is
        /// skipped.
        /// </summary>
        private bool _initializing;

        public ShapeDirection Direction
        {
            get { return this._direction; }
            set
            {
                // Outside BeginInit and EndInit, a direction is checked against the ShapeOption set
                // at that moment, so ShapeOption must be assigned first. An invalid direction is
                // ignored without an error, and the previous one stays.
                if (this._initializing || this.IsValidDirection(value))
                {
                    this._direction = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Read only by DrawLine, where it picks the gradient's start and finish colours.
        /// </summary>
        public ShapeLineType LineType
        {
            get { return this._lineType; }
            set
            {
                this._lineType = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// DashStyle.Custom is ignored without an error and the previous style stays. GetPen copies
        /// this style onto every pen but sets no DashPattern.
        /// </summary>
        public DashStyle BorderStyle
        {
            get { return this._borderStyle; }
            set
            {
                if (value != DashStyle.Custom)
                {
                    this._borderStyle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Read only by DrawLine. It also changes that method's Down branch, which draws an offset
        /// line when there is no arrowhead.
        /// </summary>
        private bool _hasArrowHead = true;

        public bool HasArrowHead
        {
            get { return this._hasArrowHead; }
            set
            {
                this._hasArrowHead = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Used as the pen width in GetPen. The L, U and Rectangle shapes also use it as an inset
        /// from the edges, to keep the stroke inside the bounds. No range check is made.
        /// </summary>
        private int _lineWidth = 1;

        public int LineWidth
        {
            get { return this._lineWidth; }
            set
            {
                this._lineWidth = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Maps Direction to one of the four images. Diagonal directions and any other value fall
        /// back to the down image.
        /// </summary>
        private Image ArrowHead
        {
            get
            {
                switch (this.Direction)
                {
                    case ShapeDirection.Up:
                        return this.ArrowHeadUp;
                    case ShapeDirection.Down:
                        return this.ArrowHeadDown;
                    case ShapeDirection.Left:
                        return this.ArrowHeadLeft;
                    case ShapeDirection.Right:
                        return this.ArrowHeadRight;
                    default:
                        return this.ArrowHeadDown;
                }
            }
        }

        /// <summary>
        /// These images and colours are hidden from the designer and never serialized. Their values
        /// therefore always come from the constructor unless set in code at run time.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image ArrowHeadLeft { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image ArrowHeadRight { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image ArrowHeadUp { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image ArrowHeadDown { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ShapeColour { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color LineColour { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color LightGradientLineStartColour { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color MediumGradientLineStartColour { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color DarkGradientLineFinishColour { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color MediumGradientLineFinishColour { get; set; }

        /// <summary>
        /// These default to zero and need no initializer. LeftArrowHeadPositionOffset is the
        /// absolute x of the left arrowhead.
        /// </summary>
        [DefaultValue(0)]
        public int LeftArrowHeadPositionOffset { get; set; }

        [DefaultValue(0)]
        public int UpArrowHeadPositionOffset {get; set;}
        [DefaultValue(0)]
        public int DownLineEndPositionOffset { get; set; }

        /// <summary>
        /// Returns a new Pen on each call, and the caller must dispose it. Round joins shape the
        /// corners where DrawLines turns in the L and U brackets.
        /// </summary>
        private Pen GetPen(Color color)
        {
            return new Pen(color)
            {
                DashStyle = this.BorderStyle,
                Width = this.LineWidth,
                LineJoin = LineJoin.Round
            };
        }

        /// <summary>
        /// Line and UShape accept the four straight directions. LShape accepts the four diagonal
        /// ones. Both rectangle options accept only Down, even though their drawing ignores
        /// Direction. Any other ShapeOption rejects every direction.
        /// </summary>
        private bool IsValidDirection(ShapeDirection direction)
        {
            switch (this.ShapeOption)
            {
                case ShapeOption.Line:
                    return (direction == ShapeDirection.Down ||
                            direction == ShapeDirection.Up ||
                            direction == ShapeDirection.Left ||
                            direction == ShapeDirection.Right);

                case ShapeOption.LShape:
                    return (direction == ShapeDirection.DownRight ||
                            direction == ShapeDirection.UpRight ||
                            direction == ShapeDirection.DownLeft ||
                            direction == ShapeDirection.UpLeft);

                case ShapeOption.UShape:
                    return (direction == ShapeDirection.Down ||
                            direction == ShapeDirection.Up ||
                            direction == ShapeDirection.Left ||
                            direction == ShapeDirection.Right);

                case ShapeOption.Rectangle:
                    return direction == ShapeDirection.Down;

                case ShapeOption.RoundedRectangle:
                    return direction == ShapeDirection.Down;

                default:
                    return false;
            }
        }

        /// <summary>
        /// A ShapeOption not in this switch paints nothing. SmoothingMode.Default means no
        /// antialiasing, so edges stay pixel-sharp.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.Default;

            switch (this.ShapeOption)
            {
                case ShapeOption.Line:
                    this.DrawLine(graphics);
                    break;

                case ShapeOption.LShape:
                    this.DrawLShape(graphics);
                    break;

                case ShapeOption.UShape:
                    this.DrawUShape(graphics);
                    break;

                case ShapeOption.Rectangle:
                    this.DrawRectangle(graphics);
                    break;

                case ShapeOption.RoundedRectangle:
                    this.DrawRoundedRectangle(graphics);
                    break;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            //You explicitly draw the background so that the shape can show 
            //through color and form the parent behind it.
            pevent.Graphics.FillRectangle(Brushes.Transparent, pevent.ClipRectangle);
        }

        #region ShapeLine
        /// <summary>
        /// Builds the whole line in an off-screen bitmap and then draws it in one call. Width and
        /// Height must both be positive when painting, because the Bitmap constructor throws on a
        /// zero dimension.
        /// </summary>
        private void DrawLine(Graphics graphics)
        {
            // The image is fetched even when HasArrowHead is false. The Up and Down branches still
            // use image.Height for positions, so the arrowhead image for the current direction
            // must not be null.
            Image image = this.ArrowHead;

            using (Image formImage = new Bitmap(this.Width, this.Height))
            {
                using (Graphics formImageGraphics = Graphics.FromImage(formImage))
                {
                    // Clearing to transparent means every pixel the line does not touch lets the
                    // parent show through.
                    formImageGraphics.Clear(Color.Transparent);
                    formImageGraphics.SmoothingMode = SmoothingMode.Default;

                    // Standard runs light to dark, WhiteToMiddleColour runs light to medium, and
                    // MiddleToDarkColour runs medium to dark.
                    Color firstLineColour = (this.LineType == ShapeLineType.Standard || this.LineType == ShapeLineType.WhiteToMiddleColour)
                        ? this.LightGradientLineStartColour
                        : this.MediumGradientLineStartColour;

                    Color secondLineColour = (this.LineType == ShapeLineType.Standard || this.LineType == ShapeLineType.MiddleToDarkColour)
                        ? this.DarkGradientLineFinishColour
                        : this.MediumGradientLineFinishColour;

                    // A plain LineColour stroke is drawn one pixel beside each gradient stroke,
                    // giving a two-pixel line with one coloured edge. Only this pen gets the flat
                    // caps below; the gradient pens keep the Pen defaults.
                    using (Pen pen = this.GetPen(this.LineColour))
                    {
                        if (this.HasArrowHead)
                        {
                            pen.EndCap = LineCap.Flat;
                            pen.StartCap = LineCap.Flat;
                        }

                        switch (this.Direction)
                        {
                            case ShapeDirection.Left:
                                // Both ends sit one pixel above the vertical centre. Example with
                                // Height 30: the gradient runs along y = 14 and the plain stroke
                                // along y = 15.
                                Point leftLinePosition1 = new Point(this.LeftLineStartPositionOffset, this.Height / 2 - 1);
                                Point leftLinePosition2 = new Point(this.Width + this.LeftLineEndPositionOffset, this.Height / 2 - 1);

                                // LinearGradientBrush takes secondLineColour at the first point.
                                // That puts the darker end at the arrowhead side (x = 10) and
                                // fades toward the right end.
                                using (Brush brush = new LinearGradientBrush(leftLinePosition1, leftLinePosition2, secondLineColour, firstLineColour))
                                using (Pen gradientPen = new Pen(brush))
                                {
                                    formImageGraphics.DrawLine(gradientPen, leftLinePosition1, leftLinePosition2);
                                    formImageGraphics.DrawLine(pen, new Point(leftLinePosition1.X, leftLinePosition1.Y + 1), new Point(leftLinePosition2.X, leftLinePosition2.Y + 1));
                                }

                                if (this.HasArrowHead)
                                {
                                    // Vertically centred. Example with Height 30 and an image 10
                                    // high: the top is at y = 10.
                                    formImageGraphics.DrawImage(image, new Rectangle(this.LeftArrowHeadPositionOffset, (this.Height / 2 - image.Height / 2), image.Width, image.Height));
                                }
                                break;

                            case ShapeDirection.Right:
                                // Here the first point is at the right, where the arrowhead sits,
                                // so the dark colour starts there and fades leftward toward x =
                                // 17.
                                Point rightLinePosition1 = new Point((this.Width + this.RightLineStartPositionOffset), (this.Height / 2 - 1));
                                Point rightLinePosition2 = new Point((this.RightLineEndPositionOffset), (this.Height / 2 - 1));

                                using (Brush brush = new LinearGradientBrush(rightLinePosition1, rightLinePosition2, secondLineColour, firstLineColour))
                                using (Pen gradientPen = new Pen(brush))
                                {
                                    formImageGraphics.DrawLine(gradientPen, rightLinePosition1, rightLinePosition2);
                                    formImageGraphics.DrawLine(
                                        pen,
                                        new Point(rightLinePosition1.X, rightLinePosition1.Y + 1),
                                        new Point(rightLinePosition2.X, rightLinePosition2.Y + 1));
                                }

                                if (this.HasArrowHead)
                                {
                                    formImageGraphics.DrawImage(
                                        image,
                                        new Rectangle(
                                            this.Width + this.RightArrowHeadPositionOffset,
                                            this.Height / 2 - image.Height / 2,
                                            image.Width,
                                            image.Height));
                                }
                                break;

                            case ShapeDirection.Up:
                                // The line starts 8 pixels above the bottom of the arrowhead
                                // image, so it overlaps the arrow and leaves no gap. Example with
                                // image height 16: the line starts at y = 8 and runs down to
                                // Height.
                                Point upLinePosition1 = new Point((this.Width / 2 + this.UpLineStartPositionOffset), (image.Height - 8));
                                Point upLinePosition2 = new Point((this.Width / 2 + this.UpLineEndPositionOffset), this.Height);

                                using (Brush brush = new LinearGradientBrush(upLinePosition1, upLinePosition2, secondLineColour, firstLineColour))
                                using (Pen gradientPen = new Pen(brush))
                                {
                                    formImageGraphics.DrawLine(gradientPen, upLinePosition1, upLinePosition2);
                                    formImageGraphics.DrawLine(pen, new Point(upLinePosition1.X + 1, upLinePosition1.Y), new Point(upLinePosition2.X + 1, upLinePosition2.Y));
                                }

                                if (this.HasArrowHead)
                                {
                                    // The arrowhead sits at the top edge, centred horizontally on
                                    // Width / 2.
                                    formImageGraphics.DrawImage(image, new Rectangle((this.Width / 2 - image.Width / 2), 0, image.Width, image.Height));
                                }
                                break;

                            // Covers Down and every direction not handled above, including the
                            // diagonal ones.
                            default:
                                //Down is default
                                if (this.Location.X < 300 && this.LineType == ShapeLineType.WhiteToMiddleColour && !this.HasArrowHead)
                                {
                                    // This branch runs only when the control's X in its parent is
                                    // below 300, LineType is WhiteToMiddleColour and there is no
                                    // arrowhead. Moving the control across X = 300 therefore
                                    // changes the drawing. The gradient moves to Width / 2 + 1 and
                                    // starts 6 pixels below Height minus the image height. Example
                                    // with Height 60 and an image 16 high: it starts at y = 50.
                                    Point firstLineWhiteToGrey1 = new Point((this.Width / 2 + 1), (this.Height - image.Height + 6));
                                    Point firstLineWhiteToGrey2 = new Point((this.Width / 2 + 1), 0);

                                    // The dark-to-light order follows the other branches: the
                                    // lower end gets secondLineColour.
                                    using (Brush brush = new LinearGradientBrush(firstLineWhiteToGrey1, firstLineWhiteToGrey2, secondLineColour, firstLineColour))
                                    using (Pen gradientPen = new Pen(brush))
                                        formImageGraphics.DrawLine(gradientPen, firstLineWhiteToGrey1, firstLineWhiteToGrey2);

                                    //Stop line running across arrow
                                    formImageGraphics.DrawLine(pen, new Point(firstLineWhiteToGrey1.X - 1, firstLineWhiteToGrey1.Y), new Point(firstLineWhiteToGrey2.X - 1, firstLineWhiteToGrey2.Y));
                                }
                                else
                                {
                                    // Example with Width 20 and Height 60: the gradient runs along
                                    // x = 9 from y = 41 up to 0, and the plain stroke runs along x
                                    // = 10.
                                    Point firstLinePosition1 = new Point((this.Width / 2 - 1), this.Height + this.DownLineStartPositionOffset);
                                    Point firstLinePosition2 = new Point((this.Width / 2 - 1), 0);

                                    using (Brush brush = new LinearGradientBrush(firstLinePosition1, firstLinePosition2, secondLineColour, firstLineColour))
                                    using (Pen gradientPen = new Pen(brush))
                                    {
                                        formImageGraphics.DrawLine(gradientPen, firstLinePosition1, firstLinePosition2);
                                    }

                                    //Stop line running across arrow
                                    formImageGraphics.DrawLine(pen, new Point(firstLinePosition1.X + 1, firstLinePosition1.Y), new Point(firstLinePosition2.X + 1, firstLinePosition2.Y));
                                }

                                if (this.HasArrowHead)
                                {
                                    formImageGraphics.DrawImage(
                                        image,
                                        new Rectangle(
                                            (this.Width / 2 - image.Width / 2),
                                            (this.Height + this.DownArrowHeadPositionOffset),
                                            image.Width,
                                            image.Height));
                                }

                                break;
                        }

                    }
                }

                // The bitmap matches the control's size, so drawing it at the origin covers the
                // control exactly.
                graphics.DrawImage(formImage, 0, 0);
            }
        }

        
        #endregion ShapeLine

        #region ShapeL
        /// <summary>
        /// Always draws one bracket first: a stroke down the left edge, then along the bottom to
        /// the right edge. This shape is kept as-is for DownRight. The other diagonals mirror it:
        /// DownLeft flips horizontally, UpRight flips vertically, and UpLeft turns it 180 degrees.
        /// Example with LineWidth 2 and Height 40: the vertical stroke is at x = 2 and the
        /// horizontal stroke at y = 38.
        /// </summary>
        private void DrawLShape(Graphics graphics)
        {
            using (Image formImage = new Bitmap(this.Width, this.Height))
            {
                using (Graphics formImageGraphics = Graphics.FromImage(formImage))
                {
                    formImageGraphics.SmoothingMode = SmoothingMode.Default;

                    using (Pen pen = this.GetPen(this.ShapeColour))
                    {
                        formImageGraphics.DrawLines(pen, new PointF[] { new PointF(this.LineWidth, 0), new PointF(this.LineWidth, this.Height - this.LineWidth), new PointF(this.Width, this.Height - this.LineWidth) });
                    }
                }

                // Only flips and a 180-degree turn are used here, so the bitmap keeps the
                // control's size.
                switch (this.Direction)
                {
                    case ShapeDirection.DownLeft:
                        formImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
                        break;

                    case ShapeDirection.UpRight:
                        formImage.RotateFlip(RotateFlipType.Rotate180FlipX);
                        break;

                    case ShapeDirection.UpLeft:
                        formImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                }

                graphics.DrawImage(formImage, 0, 0);
            }
        }
        #endregion ShapeL

        #region ShapeU
        /// <summary>
        /// Draws a U that is open at the top, inset by LineWidth on the left, right and bottom.
        /// Direction names the open side: Up keeps the U as drawn, Down flips it vertically, and
        /// Left and Right turn it 270 or 90 degrees clockwise.
        /// </summary>
        private void DrawUShape(Graphics graphics)
        {
            using (Image formImage = new Bitmap(this.Width, this.Height))
            {
                using (Graphics formImageGraphics = Graphics.FromImage(formImage))
                {
                    formImageGraphics.SmoothingMode = SmoothingMode.Default;

                    using (Pen pen = this.GetPen(this.ShapeColour))
                    {
                        formImageGraphics.DrawLines(pen, new PointF[] { new PointF(this.LineWidth, 0), new PointF(this.LineWidth, this.Height - this.LineWidth), new PointF(this.Width - this.LineWidth, this.Height - this.LineWidth), new PointF(this.Width - this.LineWidth, 0) });
                    }
                }

                switch (this.Direction)
                {
                    case ShapeDirection.Down:
                        formImage.RotateFlip(RotateFlipType.Rotate180FlipX);
                        break;

                    // The 90 and 270 degree turns swap the bitmap's width and height, and it is
                    // still drawn at the origin. It therefore matches the control's bounds only
                    // when Width equals Height.
                    case ShapeDirection.Left:
                        formImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;

                    case ShapeDirection.Right:
                        formImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                }

                graphics.DrawImage(formImage, 0, 0);
            }
        }
        #endregion ShapeU

        #region ShapeRectangle
        /// <summary>
        /// Draws directly on the control with a fixed light grey and ignores ShapeColour. Example
        /// with Width 100 and LineWidth 2: the outline spans x = 2 to 98.
        /// </summary>
        private void DrawRectangle(Graphics graphics)
        {
            using (Pen pen = this.GetPen(Color.FromArgb(235, 235, 235)))
            {
                graphics.DrawRectangle(pen, this.LineWidth, this.LineWidth, this.Width - 2 * this.LineWidth, this.Height - 2 * this.LineWidth);
            }
        }
        #endregion ShapeRectangle

        #region ShapeRoundedRectangle
        /// <summary>
        /// Fixed outline and fill colours with radius 8. Width - 1 and Height - 1 keep the right
        /// and bottom strokes on the last pixel row and column, not past the edge.
        /// </summary>
        private void DrawRoundedRectangle(Graphics graphics)
        {
            using (Pen pen = this.GetPen(Color.LightGray))
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 253, 228)))
            {
                DrawRoundRectangle(graphics, pen, brush, 0, 0, this.Width - 1, this.Height - 1, 8);
            }
        }

        /// <summary>
        /// Passing null for fillColour draws the outline only. The path is built per call and
        /// disposed afterwards; the pen and brush stay owned by the caller.
        /// </summary>
        public void DrawRoundRectangle(
            Graphics graphics,
            Pen pen,
            SolidBrush fillColour,
            float x,
            float y,
            float width,
            float height,
            float radius)
        {
            RectangleF rectangle = new RectangleF(x, y, width, height);

            using (GraphicsPath path = this.GetRoundedRect(rectangle, radius))
            {
                if (fillColour != null)
                {
                    graphics.FillPath(fillColour, path);
                }

                graphics.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Returns a new GraphicsPath that the caller must dispose. GDI+ angles run clockwise from
        /// the positive x-axis, and each AddArc joins the previous figure with a straight edge.
        /// Example with a 99 x 39 rectangle and radius 8: the diameter is 16, and the arc boxes sit
        /// at (0,0), (83,0), (83,23) and (0,23).
        /// </summary>
        private GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
        {
            // if corner radius is less than or equal to zero, return the original rectangle 
            if (radius <= 0.0F)
            {
                GraphicsPath mPath = new GraphicsPath();
                mPath.AddRectangle(baseRect);
                mPath.CloseFigure();
                return mPath;
            }

            // if the corner radius is greater than or equal to half the width, or height (whichever is shorter) 
            // then return a capsule instead of a lozenge 
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
            {
                return this.GetCapsule(baseRect);
            }

            // create the arc for the rectangle sides and declare a graphics path object for the drawing 
            float diameter = radius * 2.0F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            GraphicsPath path = new GraphicsPath();

            // top left arc 
            path.AddArc(arc, 180, 90);

            // top right arc 
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);

            // bottom right arc 
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Ends a wide rectangle with two half circles, each as tall as the rectangle. A tall
        /// rectangle gets half circles as wide as it. A square becomes a circle. Example with 99 x
        /// 15: the arc boxes are 15 x 15, at x = 0 (angles 90 to 270) and x = 84 (angles 270 to
        /// 90).
        /// </summary>
        private GraphicsPath GetCapsule(RectangleF baseRect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    // return horizontal capsule 
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // return vertical capsule 
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // return circle 
                    path.AddEllipse(baseRect);
                }
            }
            catch (Exception)
            {
                path.AddEllipse(baseRect);
            }
            finally
            {
                path.CloseFigure();
            }
            return path;
        }
        #endregion ShapeRoundedRectangle

        #region Force Enablement
        /// <summary>
        /// Stored in the ForceEnabledState component rather than a field, so it can only be used
        /// after InitializeComponent has created that component. It is hidden from designer
        /// serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return this._forceEnabledState.ForceDisabled; }
            set { this._forceEnabledState.ForceDisabled = value; }
        }
        #endregion Force Enablement

        #region Force Hide
        
        /// <summary>
        /// Created in InitializeComponent along with _forceEnabledState, and bound to this control
        /// through AppliesTo.
        /// </summary>
        private ForceVisibleState _forceVisibleState;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return this._forceVisibleState.ForceHidden; }
            set { this._forceVisibleState.ForceHidden = value; }
        }

        #endregion Force Hide

        /// <summary>
        /// Holds both state components, which are created with this container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Creates the container first, because both state components take it in their
        /// constructors. Each component is then bound to this control through AppliesTo.
        /// SuspendLayout and ResumeLayout(false) bracket the setup without forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceEnabledState = new VALNEVIK.Huxley.UI.Controls.ForceEnabledState(this.components);
            this._forceVisibleState = new VALNEVIK.Huxley.UI.Controls.ForceVisibleState(this.components);
            this.SuspendLayout();
            // 
            // _forceEnabledState
            // 
            this._forceEnabledState.AppliesTo = this;
            // 
            // _forceVisibleState
            // 
            this._forceVisibleState.AppliesTo = this;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Between designer-generated BeginInit and EndInit calls, Direction is stored without
        /// being checked, so property order does not matter. They are virtual so that derived
        /// controls can add batching.
        /// </summary>
        public virtual void BeginInit()
        {
            this._initializing = true;
        }

        /// <summary>
        /// Clearing the flag does not recheck the stored Direction. Whatever was assigned during
        /// initialization stays, and a single Invalidate repaints with the final values.
        /// </summary>
        public virtual void EndInit()
        {
            this._initializing = false;
            this.Invalidate();
        }
    }
}
