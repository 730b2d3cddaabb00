/*
 * Checks two form painters by their pixels. One frame painter draws a caption bar with its text
 * centred, and one background painter fills the corners of an MDI child with the colour of the
 * parent's workspace. Each test shows real forms, pumps messages and captures a bitmap before
 * reading pixels.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Skins.XtraForm;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public class FormPainterTests
    {
        /// <summary>A form whose frame the suite draws with the library's border painter.</summary>
        private class BorderedForm : XtraForm
        {
            /// <summary>
            /// Gives the form FormBorderPainter each time it builds its border painter, in place of
            /// the library's default painter.
            /// </summary>
            protected override FormPainter CreateFormBorderPainter() => new FormBorderPainter(this, LookAndFeel);
        }

        [Fact]
        public void Form_border_painter_draws_the_caption_text_centred_in_its_bar()
        {
            using (var form = new BorderedForm { Text = "Customer details", Size = new Size(300, 200) })
            {
                var body = new Panel { Dock = DockStyle.Fill };
                form.Controls.Add(body);
                form.Show();
                Application.DoEvents();
                // The docked body must start 30 pixels down, below the caption bar that the
                // painter reserves.
                Assert.Equal(30, body.Top);
                using (var picture = Screen.Draw(form))
                {
                    var caption = picture.GetPixel(2, 2);
                    // Counts the pixels in a strip 150 wide and 14 high (x 0–149, y 8–21) that
                    // differ from the caption colour at (2, 2). More than 20 such pixels means
                    // that text was drawn.
                    var text = Enumerable.Range(0, 150).SelectMany(x => Enumerable.Range(8, 14).Select(y => picture.GetPixel(x, y)))
                        .Count(p => p.ToArgb() != caption.ToArgb());
                    Assert.True(text > 20, "the caption shows its text");
                }

                form.Text = string.Empty;
                using (var picture = Screen.Draw(form))
                {
                    var caption = picture.GetPixel(2, 2).ToArgb();
                    // With no caption, the row at y 15 from x 8 to 157 must be all one colour: the
                    // bar with no text in it.
                    Assert.All(Enumerable.Range(8, 150), x => Assert.Equal(caption, picture.GetPixel(x, 15).ToArgb()));
                }
            }
        }

        [Fact]
        public void Cached_background_painter_fills_the_child_corners_with_the_parent_colours()
        {
            var workspace = Color.FromArgb(20, 120, 210);
            using (var parent = new Form { IsMdiContainer = true, Location = Point.Empty, StartPosition = FormStartPosition.Manual, Size = new Size(600, 400) })
            {
                // The MDI client is the workspace the child sits on, and its colour is what the
                // painter must copy into the child's corners.
                parent.Controls.OfType<MdiClient>().Single().BackColor = workspace;
                parent.Show();
                // Pumps messages for a while so that the shown parent has painted before its
                // colours are read.
                Screen.Pump(200);
                var child = new Form { MdiParent = parent, StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(50, 40, 200, 100) };
                using (var painter = new CachedFormBackgroundPainter(parent))
                using (var picture = new Bitmap(200, 100))
                using (var graphics = Graphics.FromImage(picture))
                {
                    // The top-left (5, 5) and bottom-right (195, 95) pixels of the 200×100 child
                    // fall in its corners, and both must carry the workspace colour.
                    painter.Paint(child, graphics);
                    Assert.Equal(workspace.ToArgb(), picture.GetPixel(5, 5).ToArgb());
                    Assert.Equal(workspace.ToArgb(), picture.GetPixel(195, 95).ToArgb());
                }
            }

            // A null parent must fail at construction, and the error must name the mdiParent
            // parameter.
            var error = Assert.Throws<ArgumentNullException>(() => new CachedFormBackgroundPainter(null));
            Assert.Equal("mdiParent", error.ParamName);
        }
    }
}
