/*
 * Paints a container as a rounded panel inset 10 pixels from each edge: a flat fill with an
 * outline or, when HasGradientBorder is set, a shaded frame around a white interior with shaded
 * bands along its top and bottom. Each property setter stores its value and invalidates. OnPaint
 * then calls CreateBrushesAndPaths, which rebuilds only the cached paths and brushes whose inputs
 * changed, and draws with them. The cached GDI+ objects live in fields shared by these methods and
 * are released in Dispose.
 */
using VALNEVIK.Huxley.UI.Utilities;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
	public class CusGroupControl : ContainerControl
	{
		private int _strokeWidth = 1;		
		private Color _fillColor = Color.FromArgb(248, 248, 248);
		private Color _strokeColor = Color.FromArgb(235, 235, 235);

		private bool _hasGradientBorder = false;

		public CusGroupControl()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			// ResizeRedraw repaints the whole control on every resize, which is what sends a new
			// size through CreateBrushesAndPaths. Double buffering with all painting in WM_PAINT
			// keeps the layered fills from flickering.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
		}

		public Color ControlFillColor
		{
			get
			{
				return _fillColor;
			}
			set
			{
				_fillColor = value;
				Invalidate();
			}
		}

		public Color ControlStrokeColor
		{
			get
			{
				return _strokeColor;
			}
			set
			{
				_strokeColor = value;
				Invalidate();
			}
		}

		public int StrokeWidth
		{
			get
			{
				return _strokeWidth;
			}
			set
			{
				_strokeWidth = value;
				Invalidate();
			}
		}

		public bool HasGradientBorder
		{
			get
			{
				return _hasGradientBorder;
			}
			set
			{
				_hasGradientBorder = value;
				Invalidate();
			}
		}

		// Dispose
		protected override void Dispose(bool disposing)
		{
			// The cached objects are released only on explicit disposal. Any that were never
			// built, because the control never painted with room, are still null and are skipped.
			if (disposing)
			{
				if (_roundedPath != null)
					_roundedPath.Dispose();
				if (_innerPath != null)
					_innerPath.Dispose();
				if (_topBorderPath != null)
					_topBorderPath.Dispose();
				if (_bottomBorderPath != null)
					_bottomBorderPath.Dispose();

				if (_fillBrush != null)
					_fillBrush.Dispose();
				if (_strokePen != null)
					_strokePen.Dispose();

				if (_outerGradientBrush != null)
					_outerGradientBrush.Dispose();
				if (_topGradientBrush != null)
					_topGradientBrush.Dispose();
				if (_bottomGradientBrush != null)
					_bottomGradientBrush.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the paths and brushes to draw the control border. Caches the results.
		/// </summary>
		void CreateBrushesAndPaths()
		{
			//PERF: Moved for performance to only update when necessary.

			RectangleF rect1 = new RectangleF(0, 0, Width, Height);
			// Example: a 200 by 100 control gives an outer shape of (10, 10, 180, 80) and an inner
			// one of (11, 11, 178, 78), so the gradient frame shows as a 1-pixel ring.
			rect1.Inflate(-10, -10);
			RectangleF rect2 = rect1;
			rect2.Inflate(-1, -1);

			// Fill brush and stroke pen are rebuilt when ControlFillColor, ControlStrokeColor or
			// StrokeWidth no longer match them.
			if (_fillBrush == null || _fillBrush.Color != _fillColor)
			{
				_fillBrush?.Dispose();
				_fillBrush = new SolidBrush(_fillColor);
			}

			if (_strokePen == null || _strokePen.Color != _strokeColor || _strokePen.Width != _strokeWidth)
			{
				_strokePen?.Dispose();
				_strokePen = new Pen(_strokeColor, _strokeWidth);
			}

			// Size-dependent objects are rebuilt when the client rectangle differs from the one
			// recorded at the end of the last build. The old object is disposed before its field
			// is replaced.
			if (_roundedPath == null || _cacheGDIObjectRect != ClientRectangle)
			{
				if (_roundedPath != null)
					_roundedPath.Dispose();
				_roundedPath = GraphicsUtility.RoundedRect(rect1, 7, 0, Corner.TopLeft | Corner.TopRight | Corner.BottomLeft | Corner.BottomRight);
			}

			if (_innerPath == null || _cacheGDIObjectRect != ClientRectangle)
			{
				if (_innerPath != null)
					_innerPath.Dispose();
				_innerPath = GraphicsUtility.RoundedRect(rect2, 7, 0, Corner.TopLeft | Corner.TopRight | Corner.BottomLeft | Corner.BottomRight);
			}

			if (_topBorderPath == null || _cacheGDIObjectRect != ClientRectangle)
			{
				if (_topBorderPath != null)
					_topBorderPath.Dispose();
				// The top band is the first 20 pixels of the inner shape, shrunk by 1 horizontally
				// and 2 vertically. For the 200 by 100 example that is (12, 13, 176, 16), rounded
				// on its top corners only.
				RectangleF topRect = new RectangleF(rect2.X, rect2.Y, rect2.Width, 20);
				topRect.Inflate(-1, -2);
				_topBorderPath = GraphicsUtility.RoundedRect(topRect, 7, 0, Corner.TopLeft | Corner.TopRight);
			}

			if (_bottomBorderPath == null || _cacheGDIObjectRect != ClientRectangle)
			{
				if (_bottomBorderPath != null)
					_bottomBorderPath.Dispose();
				// The bottom band mirrors the top one against the inner shape's bottom edge: y =
				// 11 + 78 - 20 = 69, which shrinks to (12, 71, 176, 16) for the 200 by 100
				// example.
				RectangleF bottomRect = new RectangleF(rect2.X, rect2.Y + rect2.Height - 20, rect2.Width, 20);
				bottomRect.Inflate(-1, -2);
				_bottomBorderPath = GraphicsUtility.RoundedRect(bottomRect, 7, 0, Corner.BottomLeft | Corner.BottomRight);
			}

			if (_outerGradientBrush == null || _cacheGDIObjectRect != ClientRectangle)
			{
				if (_outerGradientBrush != null)
					_outerGradientBrush.Dispose();
				// InterpolationColors replaces the two constructor colours with this four-stop
				// blend. GDI+ needs as many positions as colours, starting at 0 and ending at 1.
				_outerGradientBrush = new LinearGradientBrush(rect1, Color.White, Color.FromArgb(178, 178, 178), LinearGradientMode.Vertical);
				ColorBlend _cblend = new ColorBlend(4);
				_cblend.Colors = new Color[] {
				Color.FromArgb(178, 178, 178),
				Color.FromArgb(255, 255, 255),
				Color.FromArgb(204,204,204),
				Color.FromArgb(150,150,150)
			};
				_cblend.Positions = new float[] { 0, 0.26f, 0.65f, 1 };
				_outerGradientBrush.InterpolationColors = _cblend;
			}

			if (_topGradientBrush == null || _cacheGDIObjectRect != ClientRectangle)
			{
				if (_topGradientBrush != null)
					_topGradientBrush.Dispose();
				RectangleF topRect = new RectangleF(rect2.X, rect2.Y, rect2.Width, 20);
				_topGradientBrush = new LinearGradientBrush(topRect, Color.White, Color.FromArgb(178, 178, 178), LinearGradientMode.Vertical);
				ColorBlend cblend2 = new ColorBlend(3);
				cblend2.Colors = new Color[] {
				Color.FromArgb(204,204,204),
				Color.FromArgb(250, 250, 250),
				Color.White
			};
				cblend2.Positions = new float[] { 0, 0.4f, 1 };
				_topGradientBrush.InterpolationColors = cblend2;
			}

			if (_bottomGradientBrush == null || _cacheGDIObjectRect != ClientRectangle)
			{
				if (_bottomGradientBrush != null)
					_bottomGradientBrush.Dispose();
				RectangleF bottomRect = new RectangleF(rect2.X, rect2.Y + rect2.Height - 20, rect2.Width, 20);
				_bottomGradientBrush = new LinearGradientBrush(bottomRect, Color.White, Color.FromArgb(178, 178, 178), LinearGradientMode.Vertical);
				ColorBlend cblend = new ColorBlend(3);
				cblend.Colors = new Color[] {
				Color.White,
				Color.FromArgb(235, 235, 235),
				Color.White
			};
				cblend.Positions = new float[] { 0, 0.8f, 1 };
				_bottomGradientBrush.InterpolationColors = cblend;
			}

			// This is recorded only after every check above. Recording it earlier would make the
			// later checks see a match and keep objects sized for the old rectangle.
			_cacheGDIObjectRect = ClientRectangle;
		}

		/// <summary>
		/// Left empty so the default background isn't painted before OnPaint paints the parent's
		/// background over the same area.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{

		}

		private GraphicsPath _roundedPath;
		private GraphicsPath _innerPath;
		private GraphicsPath _topBorderPath;
		private GraphicsPath _bottomBorderPath;

		private System.Drawing.SolidBrush _fillBrush;
		private System.Drawing.Pen _strokePen;
		private LinearGradientBrush _outerGradientBrush;
		private LinearGradientBrush _topGradientBrush;
		private LinearGradientBrush _bottomGradientBrush;

		private Rectangle _cacheGDIObjectRect;

		protected override void OnPaint(PaintEventArgs e)
		{
			// The shape is inset 10 pixels and its bands 11, so a control no more than 22 pixels
			// wide or 20 high leaves them no room: their gradient brushes can't be made, and only
			// the background is painted.
			bool hasRoom = Width > 22 && Height > 20;
			if (hasRoom)
				CreateBrushesAndPaths();

			// Painting what lies behind the control lets the area outside the rounded shape,
			// including its corners, match the parent.
			ButtonRenderer.DrawParentBackground(e.Graphics, e.ClipRectangle, this);
			if (NativeMethods.IsMono)
			{
				// Mono's DrawParentBackground paints nothing, so the parent's back colour is painted.
				e.Graphics.Clear(Parent?.BackColor ?? BackColor);
			}
			RectangleF rect1 = new RectangleF(0, 0, (float)Width, (float)Height);
			rect1.Inflate(-10, -10);

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			// Order matters here. The white inner fill covers all of the outer gradient except a
			// 1-pixel ring, and the bands are filled last so they sit on top of the white.
			if (hasRoom && HasGradientBorder)
			{
				e.Graphics.FillPath(_outerGradientBrush, _roundedPath);
				e.Graphics.FillPath(Brushes.White, _innerPath);
				e.Graphics.FillPath(_topGradientBrush, _topBorderPath);
				e.Graphics.FillPath(_bottomGradientBrush, _bottomBorderPath);
			}
			else if (hasRoom)
			{
				// The outline is drawn after the fill so the fill can't cover it.
				e.Graphics.FillPath(_fillBrush, _roundedPath);
				e.Graphics.DrawPath(_strokePen, _roundedPath);
			}

			// Called last so Paint event handlers draw over the panel.
			base.OnPaint(e);
		}
	}



}
