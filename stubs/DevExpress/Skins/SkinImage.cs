// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Skins
{
    /// <summary>
    /// A strip of frames of a skin element, one per drawing state: normal, hot, pressed,
    /// disabled, selected and checked. The plain frames are drawn here in system colours.
    /// </summary>
    public class SkinImage
    {
        private const int FrameCount = 6;
        private readonly SkinImageFrames _frames;

        private SkinImage(List<Image> frames)
        {
            _frames = new SkinImageFrames(frames);
        }

        public int ImageCount => _frames.Images.Count;

        public SkinImageFrames GetImages()
        {
            return _frames;
        }

        internal static SkinImage CreateBackground()
        {
            var faces = new[] { SystemColors.Control, SystemColors.ControlLightLight, SystemColors.ControlDark, SystemColors.Control, SystemColors.ControlLight, SystemColors.ControlDark };
            var frames = new List<Image>();
            for (var i = 0; i < FrameCount; i++)
            {
                var bitmap = new Bitmap(24, 24);
                using (var g = Graphics.FromImage(bitmap))
                using (var brush = new LinearGradientBrush(new Rectangle(0, 0, 24, 24), ControlPaintLight(faces[i]), faces[i], LinearGradientMode.Vertical))
                using (var pen = new Pen(i == 3 ? SystemColors.ControlDark : SystemColors.ControlDarkDark))
                {
                    g.FillRectangle(brush, 0, 0, 24, 24);
                    g.DrawRectangle(pen, 0, 0, 23, 23);
                }

                frames.Add(bitmap);
            }

            return new SkinImage(frames);
        }

        internal static SkinImage CreateArrowGlyph()
        {
            var frames = new List<Image>();
            for (var i = 0; i < FrameCount; i++)
            {
                var bitmap = new Bitmap(16, 16);
                using (var g = Graphics.FromImage(bitmap))
                using (var brush = new SolidBrush(i == 3 ? SystemColors.GrayText : SystemColors.ControlText))
                {
                    g.FillPolygon(brush, new[] { new Point(4, 6), new Point(12, 6), new Point(8, 10) });
                }

                frames.Add(bitmap);
            }

            return new SkinImage(frames);
        }

        private static Color ControlPaintLight(Color color)
        {
            return Color.FromArgb(color.A, (color.R + 255) / 2, (color.G + 255) / 2, (color.B + 255) / 2);
        }
    }
}
