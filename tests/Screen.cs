/*
 * Helpers the UI tests use to keep the Windows Forms message loop running while they wait, to read
 * screen pixels and control renderings, and to build solid test images. PumpUntil is built on
 * Pump, polling its condition between 20 ms slices of message pumping.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// What the tests see of the screen, and the message loop they run meanwhile.
    /// </summary>
    internal static class Screen
    {
        public static void Pump(int milliseconds)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                // The 10 ms sleep keeps the wait from spinning a core, so the loop can overrun the
                // deadline by one sleep plus message handling; Pump(0) handles no messages.
                Thread.Sleep(10);
            }
        }

        public static bool PumpUntil(Func<bool> done, int milliseconds = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Pump(20);
            }

            // The condition is checked once more after the loop, so a result that turns true in
            // the last slice still counts; false means the time ran out.
            return done();
        }

        public static Color Pixel(Point screenPoint)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // Copies whatever is on top of the screen at that point, not necessarily the
                // tested control.
                graphics.CopyFromScreen(screenPoint, Point.Empty, new Size(1, 1));
                return bitmap.GetPixel(0, 0);
            }
        }

        public static Bitmap Draw(Control control)
        {
            // The caller owns and must dispose the bitmap; a zero-sized control makes the Bitmap
            // constructor throw.
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        public static Bitmap Solid(Color color, int size = 14)
        {
            var bitmap = new Bitmap(size, size);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }

            return bitmap;
        }

        public static Control Find(Control parent, string name)
        {
            // Searches all descendants and takes the first match; indexing throws when no control
            // has the name.
            return parent.Controls.Find(name, true)[0];
        }
    }
}
