/*
 * Builds each custom control fresh, shows it on a form or draws it to a bitmap through the Screen
 * helper, and checks what can be seen or measured. The popup test checks link text and when the
 * popup closes. The shape test checks which directions a shape accepts and that it paints them.
 * The group and line test checks repainting with new colours and stroke. The rich-text test traces
 * how measured runs wrap. No state is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Framework.Controls;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public class CustomControlsTests
    {
        [Fact]
        public void Notification_popup_links_its_marked_text_and_closes_only_when_a_handler_agrees()
        {
            // The OK handler reads okCloses each time it runs, so flipping it between the two
            // clicks decides whether the popup closes; cancels counts Cancel handler calls and
            // must stay 0.
            var okCloses = false;
            var cancels = 0;
            var form = new Form { Size = new Size(600, 400) };
            var popup = new CusNotificationPopup("Update", "Read <LINK>the notes</LINK> now.", "Your file will be upgraded.",
                Screen.Solid(Color.Orange), "https://example.com/notes", "OK", () => okCloses, "Cancel", () => ++cancels > 0, null, null, null);
            form.Controls.Add(popup);
            form.Show();
            popup.Show();

            var message = (LinkLabel)Screen.Find(popup, "LblMessage");
            Assert.Equal("Read the notes now.", message.Text);
            // Worked number: once the tags are stripped, "Read " is 5 characters, so the link
            // starts at index 5 and "the notes" spans 9.
            Assert.Equal(5, message.Links[0].Start);
            Assert.Equal(9, message.Links[0].Length);
            Assert.Equal("https://example.com/notes", message.Links[0].LinkData);
            Assert.Equal("Your file will be upgraded.", ((NotificationControl)Screen.Find(popup, "detailControl")).Content);

            ((Button)Screen.Find(popup, "BtnOk")).PerformClick();
            // The handler answered false on this first click, so the popup must still be showing.
            Assert.True(popup.Visible);
            okCloses = true;
            ((Button)Screen.Find(popup, "BtnOk")).PerformClick();
            Assert.False(popup.Visible);
            Assert.Equal(0, cancels);
            form.Close();
        }

        [Fact]
        public void Shape_takes_each_valid_direction_of_its_option_and_draws_it_and_refuses_the_others()
        {
            var straight = new[] { ShapeDirection.Up, ShapeDirection.Down, ShapeDirection.Left, ShapeDirection.Right };
            var valid = new Dictionary<ShapeOption, ShapeDirection[]>
            {
                { ShapeOption.Line, straight },
                { ShapeOption.UShape, straight },
                { ShapeOption.LShape, new[] { ShapeDirection.UpLeft, ShapeDirection.UpRight, ShapeDirection.DownLeft, ShapeDirection.DownRight } },
                { ShapeOption.Rectangle, new[] { ShapeDirection.Down } },
                { ShapeOption.RoundedRectangle, new[] { ShapeDirection.Down } }
            };

            // Every option is tried with every ShapeDirection value, each on a new control, so a
            // direction taken in one pass can't leak into the next.
            foreach (var option in valid.Keys)
            {
                foreach (ShapeDirection direction in Enum.GetValues(typeof(ShapeDirection)))
                {
                    var shape = new CusShapeControl { Size = new Size(60, 60), BackColor = Color.Black, ShapeOption = option };
                    // The default direction is kept so that a refused direction can be shown to
                    // leave it unchanged.
                    var before = shape.Direction;
                    shape.Direction = direction;
                    if (!valid[option].Contains(direction))
                    {
                        Assert.Equal(before, shape.Direction);
                        continue;
                    }

                    Assert.Equal(direction, shape.Direction);
                    using (var drawn = Screen.Draw(shape))
                    {
                        // The background is black, so any pixel of another colour counts as
                        // something drawn.
                        var marked = Enumerable.Range(0, 60).Any(x => Enumerable.Range(0, 60).Any(y => drawn.GetPixel(x, y).ToArgb() != Color.Black.ToArgb()));
                        Assert.True(marked, option + " " + direction + " draws nothing");
                    }
                }
            }
        }

        [Fact]
        public void Group_and_line_repaint_in_their_new_colours_and_stroke()
        {
            var group = new CusGroupControl { Size = new Size(120, 80) };
            using (var drawn = Screen.Draw(group))
            {
                // Before any colour is set, the centre of the group shows the default fill, RGB
                // 248, 248, 248.
                Assert.Equal(Color.FromArgb(248, 248, 248).ToArgb(), drawn.GetPixel(60, 40).ToArgb());
            }

            group.ControlFillColor = Color.Red;
            group.ControlStrokeColor = Color.Blue;
            group.StrokeWidth = 3;
            using (var drawn = Screen.Draw(group))
            {
                Assert.Equal(Color.Red.ToArgb(), drawn.GetPixel(60, 40).ToArgb());
                // With a stroke 3 wide, row 11 on the middle column falls on the blue stroke,
                // while near the corner at (11, 11) the red fill must not show.
                Assert.Equal(Color.Blue.ToArgb(), drawn.GetPixel(60, 11).ToArgb());
                Assert.NotEqual(Color.Red.ToArgb(), drawn.GetPixel(11, 11).ToArgb());
            }

            // Docked down to 20 pixels high, the group paints no shape.
            group.Height = 20;
            using (var drawn = Screen.Draw(group))
            {
                Assert.NotEqual(Color.Red.ToArgb(), drawn.GetPixel(60, 10).ToArgb());
            }

            var line = new CusLineControl { Size = new Size(50, 3), StartColor = Color.Red, EndColor = Color.Red };
            // Both colours are changed after construction, so the assert checks that a change
            // reaches the paint and not only the first value.
            line.StartColor = line.EndColor = Color.Lime;
            using (var drawn = Screen.Draw(line))
            {
                Assert.Equal(Color.Lime.ToArgb(), drawn.GetPixel(25, 1).ToArgb());
            }
        }

        [Fact]
        public void Rich_text_wraps_at_the_width_keeps_the_text_before_a_break_and_the_spaces()
        {
            // Every character is 10 wide and a line 10 high.
            Func<string, Font, SizeF> measure = (text, font) => new SizeF(text.Replace("\r\n", "").Length * 10, 10);
            var runs = new IRichText[] { new RichText("Status:", Color.Gray, FontStyle.Bold), new RichText(" Active\r\nEntity name: Ridge Landscaping") };
            var drawn = new List<(string, PointF)>();

            // Worked trace at width 200: "Status:" is 70 wide at x 0 and " Active" follows at 70.
            // The line break starts row 10 with "Entity" at 0, " name:" at 60 and " Ridge" at 120,
            // ending at 180. " Landscaping" would need 120 more and pass 200, so it wraps to row
            // 20 without its space. Three rows of 10 give the reported height 30.
            var size = RichTextMeasureExtensions.MeasureString(runs, measure, SystemFonts.DefaultFont, 200);
            RichTextMeasureExtensions.DrawString(runs, measure, (text, font, brush, at) => drawn.Add((text, at)), SystemFonts.DefaultFont, Color.Black, new RectangleF(0, 0, 200, 100));

            Assert.Equal(new SizeF(200, 30), size);
            Assert.Equal(new[]
            {
                ("Status:", new PointF(0, 0)), (" Active", new PointF(70, 0)),
                ("Entity", new PointF(0, 10)), (" name:", new PointF(60, 10)), (" Ridge", new PointF(120, 10)),
                ("Landscaping", new PointF(0, 20))
            }, drawn);
        }
    }
}
