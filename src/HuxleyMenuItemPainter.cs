////////////////////////////////////////////////////////////////////////////////////////////////////
// file:	UI.Controls\VALNEVIK.HUXLEY.UI.CONTROLS\HuxleyMenuItemPainter.cs
//
// summary:	Implements the huxley menu item painter class
////////////////////////////////////////////////////////////////////////////////////////////////////

namespace VALNEVIK.Huxley.UI.Controls
{
    #region Using Statements

    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using DevExpress.Utils.Drawing;
    using DevExpress.Utils.Menu;

    #endregion

    /// <summary>The huxley menu item painter class</summary>
    public class HuxleyMenuItemPainter : DXMenuItemPainter
    {
        /// <summary>Calculates menu item dimensions and sets them to the properties of the MeasureItemEventArgs object.</summary>
        ///
        /// <param name="item">Specifies the menu item for which to calculate dimensions.</param>
        /// <param name="e">   Contains menu item's visual information.</param>
        public override void DoMeasureItem(DXMenuItem item, DXMeasureItemEventArgs e)
        {
            base.DoMeasureItem(item, e);
            // Items with a shortcut are made 45 pixels wider to fit the shortcut text appended in
            // the draw methods.
            if ((int)item.Shortcut != 0)
            { 
                e.ItemWidth += 45;
            }
        }
        
        /// <summary>
        /// Draws a specified DevExpress.Utils.Menu.DXMenuItem using the GDI+ library.
        /// </summary>
        /// <param name="item">A DevExpress.Utils.Menu.DXMenuItem object that specifies the item to be drawn.</param>
        /// <param name="e">   An DevExpress.Utils.Drawing.DXDrawItemEventArgs instance.</param>
        public override void DoDrawItem(DXMenuItem item, DXDrawItemEventArgs e)
        {
            DrawInfo dr = CalcDrawInfo(item, e);
            if ((e.State & DrawItemState.Selected) != 0)
            {
                DrawHotItem(item, e, dr);
            }
            else
            {
                DrawNormalItem(item, e, dr);
            }
            // The item's area is excluded from clipping after drawing, so later painting cannot
            // draw over it.
            e.Graphics.ExcludeClip(e.Bounds);
        }

        /// <summary>
        /// Draws normal item using the given information.
        /// </summary>
        /// <param name="item">   A DevExpress.Utils.Menu.DXMenuItem object that specifies the item to be drawn.</param>
        /// <param name="e">      An DevExpress.Utils.Drawing.DXDrawItemEventArgs instance.</param>
        /// <param name="info">   The information.</param>
        protected void DrawNormalItem(DXMenuItem item, DXDrawItemEventArgs e, DrawInfo info)
        {
            e.Cache.Paint.FillRectangle(e.Cache.Graphics, SystemBrushes.Menu, info.Bounds);

            Rectangle r = info.SideStripBounds;
            // The side strip uses a horizontal Button1 to Button2 gradient, matching the Office
            // 2003 style.
            Color c1 = Office2003Colors.Default[Office2003Color.Button1],
                  c2 = Office2003Colors.Default[Office2003Color.Button2];
            e.Cache.FillRectangle(e.Cache.GetGradientBrush(r, c1, c2, LinearGradientMode.Horizontal), r);

            StringFormat sf = CreateMenuStringFormat();

            if ((int)item.Shortcut == 0)
            {
                e.Cache.DrawString(item.Caption, MenuFont, GetItemForeBrush(item, e), info.TextBounds, sf);
            }
            else
            {
                // The shortcut is appended after spaces, and "Ctrl" is turned into "Ctrl+". For
                // example, a shortcut value written as "CtrlC" becomes "Ctrl+C".
                e.Cache.DrawString(item.Caption + "         " + item.Shortcut.ToString().Replace("Ctrl", "Ctrl+"), MenuFont, GetItemForeBrush(item, e), info.TextBounds, sf);
            }
            
            DrawImage(item, e, info, false);

            if (item.BeginGroup)
            {
                // The group marker is a 10-pixel band drawn just above the side strip, which sits
                // in the previous item's area.
                Rectangle line_rect = new Rectangle(r.X, r.Y - 10, r.Width, 10);
                e.Cache.FillRectangle(e.Cache.GetGradientBrush(line_rect, c1, c2, LinearGradientMode.Horizontal), line_rect);
            }
        }

        /// <summary>Creates menu string format.</summary>
        /// 
        /// <returns>The new menu string format.</returns>
        private StringFormat CreateMenuStringFormat()
        {
            // A new StringFormat is created on every draw call and is not disposed here.
            return new StringFormat
            {
                Alignment = StringAlignment.Near, 
                FormatFlags = StringFormatFlags.NoWrap, 
                LineAlignment = StringAlignment.Center, 
                HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show
            };
        }

        /// <summary>
        /// Returns the brush to be used for painting the menu item's strings.
        /// </summary>
        /// <param name="item">   Specifies the owner-drawn menu item for which to return the text brush.</param>
        /// <param name="e">      Contains the menu item's visual information.</param>
        /// <returns>
        /// The brush to be used for painting the menu item's strings.
        /// </returns>
        protected virtual Brush GetItemForeBrush(DXMenuItem item, DXDrawItemEventArgs e)
        {
            return e.Cache.GetSolidBrush(Office2003Colors.Default[item.Enabled ? Office2003Color.Text : Office2003Color.TextDisabled]);
        }

        /// <summary>
        /// Returns the brush to be used for filling the menu item's image area.
        /// </summary>
        /// <param name="item">    Specifies the owner-drawn menu item for which to return the background brush.</param>
        /// <param name="cache">   Specifies the DevExpress.Utils.Drawing.GraphicsCache to be used for painting.</param>
        /// <param name="bounds">  Specifies the menu item's image area.</param>
        /// <param name="selected">True if the menu item is selected; otherwise, false.</param>
        /// <returns>
        /// The brush to be used for filling the menu item's image area.
        /// </returns>
        protected virtual Brush GetImageBackBrush(DXMenuItem item, GraphicsCache cache, Rectangle bounds, bool selected)
        {
            DXMenuCheckItem chitem = item as DXMenuCheckItem;
            Color c = Office2003Colors.Default[Office2003Color.Button1Hot];
            // Only checked items get an image background; on a hot item it uses the pressed
            // colour.
            if (chitem == null || !chitem.Checked) return null;
            if (selected) c = Office2003Colors.Default[Office2003Color.Button2Pressed];
            return cache.GetSolidBrush(c);
        }

        /// <summary>
        /// Returns a pen to be used for drawing the menu item's image area border.
        /// </summary>
        /// <param name="item">    Specifies the owner-drawn menu item for which to return the border pen.</param>
        /// <param name="cache">   Specifies the DevExpress.Utils.Drawing.GraphicsCache to be used for painting.</param>
        /// <param name="selected">True if the menu item is selected; otherwise, false.</param>
        /// <returns>
        /// A pen to be used for drawing the menu item's image area border.
        /// </returns>
        protected virtual Pen GetImageBorder(DXMenuItem item, GraphicsCache cache, bool selected)
        {
            DXMenuCheckItem chitem = item as DXMenuCheckItem;
            if (chitem != null && chitem.Checked)
                return cache.GetPen(Office2003Colors.Default[Office2003Color.Border]);
            return null;
        }

        /// <summary>Draw hot item.</summary>
        ///
        /// <param name="item">Specifies the menu item for which to draw a hot tracking effect.</param>
        /// <param name="e">   Contains the menu item's visual information.</param>
        /// <param name="info">Provides information for painting</param>
        protected void DrawHotItem(DXMenuItem item, DXDrawItemEventArgs e, DrawInfo info)
        {
            e.Cache.FillRectangle(SystemBrushes.Menu, info.Bounds);
            Rectangle r = info.Bounds;
            // A hot item gets a one-pixel border, and the gradient is drawn inside that border.
            e.Cache.DrawRectangle(e.Cache.GetPen(Office2003Colors.Default[Office2003Color.NavPaneBorderColor]), r);
            r.Inflate(-1, -1);
            Color c1 = Office2003Colors.Default[Office2003Color.Button1Hot],
                  c2 = Office2003Colors.Default[Office2003Color.Button2Hot];
            e.Cache.FillRectangle(e.Cache.GetGradientBrush(r, c1, c2, LinearGradientMode.Vertical), r);

            StringFormat sf = CreateMenuStringFormat();

            if ((int)item.Shortcut == 0)
            {
                e.Cache.DrawString(item.Caption, MenuFont, GetItemForeBrush(item, e), info.TextBounds, sf);
            }
            else
            {
                e.Cache.DrawString(item.Caption + "         " + item.Shortcut.ToString().Replace("Ctrl","Ctrl+"), MenuFont, GetItemForeBrush(item, e), info.TextBounds, sf);
            }
            DrawImage(item, e, info, true);
        }

        /// <summary>
        /// Returns the size of areas in which menu item's images are painted.
        /// </summary>
        /// <param name="maxImageSize">The maximum images size.</param>
        /// <returns>
        /// The then size of areas in which menu item's images are painted.
        /// </returns>
        protected override Size GetGlyphSize(Size maxImageSize)
        {
            // Glyphs are always 16x16, whatever the largest image is.
            return new Size(16, 16);
        }

        /// <summary>
        /// Returns the space between a menu item's side strip and its text.
        /// </summary>
        /// <returns>
        /// The space between a menu item's side strip and its text.
        /// </returns>
        protected override int GetSideStripTextIndent()
        {
            return 4;
        }

        /// <summary>
        /// Returns the width of a menu item's side strip.
        /// </summary>
        /// <param name="maxImageSize">The maximum images size.</param>
        /// <returns>
        /// The width of a menu item's side strip.
        /// </returns>
        protected override int GetSideStripSize(Size maxImageSize)
        {
            // The side strip is 24 pixels wide: the 16-pixel glyph plus 8.
            return GetGlyphSize(maxImageSize).Width + 8;
        }

        /// <summary>Draw image.</summary>
        ///
        /// <param name="item">    Specifies the owner-drawn menu item for which to draw the image area's background and border.</param>
        /// <param name="e">	   Contains the menu item's visual information.</param>
        /// <param name="info">    Provides information for painting</param>
        /// <param name="selected">True if the menu item is selected; otherwise, false.</param>
        protected override void DrawImage(DXMenuItem item, DXDrawItemEventArgs e, DrawInfo info, bool selected)
        {
            Rectangle r = info.SideStripBounds;
            int glyphWidth = GetGlyphSize(e.MaxImageSize).Width;
            // The image box starts one pixel in and is 20 pixels wide (glyph plus 4), and it is
            // trimmed by one pixel at the top and bottom.
            r.X++; r.Width = glyphWidth + 4; r.Inflate(0, -1);
            Pen p = GetImageBorder(item, e.Cache, selected);
            if (p != null) e.Cache.DrawRectangle(p, r);
            r.Inflate(-1, -1);
            Brush brush = GetImageBackBrush(item, e.Cache, r, selected);
            if (brush != null) e.Cache.FillRectangle(brush, r);

            // Draw image
            if (item.Image != null)
            {
                Rectangle iRect = Rectangle.Empty;
                // The image is centred in the box at 16x16. The height also uses the glyph width,
                // so the image is square.
                iRect.X = r.X + (r.Width - glyphWidth) / 2;
                iRect.Y = r.Y + (r.Height - glyphWidth) / 2;
                iRect.Size = new Size(glyphWidth, glyphWidth);
                e.Cache.Paint.DrawImage(e.Graphics, item.Image, iRect, new Rectangle(Point.Empty, item.Image.Size), item.Enabled);
            }
        }
    }
}
