/*
 * Tests for the widgets: TilePanel binding a BindingList of widgets and running them, ErrorTile's
 * hover tip, MouseOverlay drawing what lies under it, and LoadingSkeleton's colour pulse.
 * CountingWidget counts its Execute calls and either waits 50 ms or fails with a TimeoutException,
 * so a test can check how often the panel ran each tile and that a failure is logged. The
 * asynchronous and timer-driven steps are waited for with Screen.PumpUntil and Screen.Pump while
 * the form is shown, and trace output is caught with the StringListener from the other test file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Widgets;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public class WidgetTests
    {
        /// <summary>
        /// Runs goes up on every Execute, so the count shows whether the panel ran a tile again.
        /// </summary>
        private class CountingWidget : Widget
        {
            private readonly bool _fails;

            public CountingWidget(bool fails = false)
            {
                _fails = fails;
            }

            public int Runs { get; private set; }

            public override Task Execute(CancellationToken cancellationToken = default)
            {
                Runs++;
                // A failing widget returns a faulted task and throws nothing, so the panel sees
                // the error only when it awaits the task.
                return _fails ? Task.FromException(new TimeoutException("feed down")) : Task.Delay(50);
            }
        }

        /// <summary>
        /// Opens the protected ChangeColor step so the pulse can be advanced by hand, with no
        /// timer.
        /// </summary>
        private class SteppedSkeleton : LoadingSkeleton
        {
            public void Step() => ChangeColor();
        }

        [Fact]
        public void Tile_panel_runs_each_widget_once_drops_a_failed_one_with_a_log_line_and_keeps_its_tiles_on_a_reset()
        {
            var listener = new StringListener();
            Trace.Listeners.Add(listener);
            try
            {
                var form = new Form();
                var panel = new TilePanel();
                form.Controls.Add(panel);
                var ok = new CountingWidget();
                var failing = new CountingWidget(fails: true);
                panel.DataSource = new BindingList<Widget> { ok, failing };
                form.Show();

                // Waits until the panel has finished updating and the failure text has reached the
                // listener, and fails if that never happens.
                Assert.True(Screen.PumpUntil(() => !panel.Updating && listener.Text.Contains("feed down")));
                Assert.Equal(1, ok.Runs);
                Assert.Equal(1, failing.Runs);
                Assert.Contains("An error occured when processing task for Widget", listener.Text);

                // A reset keeps the same tile controls in list order and does not run the working
                // widget again, since Runs stays 1.
                panel.DataSource.ResetBindings();
                Assert.Equal(new Control[] { ok, failing }, panel.Controls.Cast<Control>());
                Assert.Equal(1, ok.Runs);

                // A label before the tiles is passed over by a refresh and by a removal.
                var label = new Label();
                panel.Controls.Add(label);
                // Index 0 puts the foreign label ahead of both tiles.
                panel.Controls.SetChildIndex(label, 0);
                var refresh = panel.RefreshTiles();
                Assert.True(Screen.PumpUntil(() => refresh.IsCompleted));
                // RefreshTiles runs the tiles again, so the working widget's count goes from 1 to
                // 2.
                Assert.Equal(2, ok.Runs);
                panel.DataSource.Remove(ok);
                // Removing a widget takes away only its own tile, and the label stays first.
                Assert.Equal(new Control[] { label, failing }, panel.Controls.Cast<Control>());

                // Once the list is taken away, its changes reach the panel no more.
                var list = panel.DataSource;
                panel.DataSource = null;
                // Clearing the source empties the panel, label included.
                Assert.Empty(panel.Controls);
                list.Add(new CountingWidget());
                // The old list is no longer watched, so adding to it puts nothing in the panel.
                Assert.Empty(panel.Controls);
                form.Close();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void An_error_tile_in_the_panel_names_the_failed_item_on_hover()
        {
            // The window has a fixed screen position so that the pointer moves below land in known
            // places.
            var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), Size = new Size(420, 200) };
            var panel = new TilePanel { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            var error = new ErrorTile { Description = "Bank feed" };
            panel.DataSource = new BindingList<Widget> { new CountingWidget(), error };
            form.Show();
            Assert.True(Screen.PumpUntil(() => !panel.Updating));

            var icon = Screen.Find(error, "BlinkyControl");
            Screen.Pump(200);
            Cursor.Position = icon.PointToScreen(new Point(10, 10));
            // Moving the real pointer over the icon must bring up the tip, whose message is built
            // around the tile's Description.
            Assert.True(Screen.PumpUntil(() => error.TipWindow.Visible));
            Assert.Equal("Failed to load Bank feed. Try again later.", error.TipWindow.ControlInfo.Message);
            Assert.Equal("Error", error.TipWindow.ControlInfoSeverity);

            // Hiding the tile's icon takes its tip along.
            icon.Visible = false;
            Assert.False(error.TipWindow.Visible);
            // (1200, 1000) lies outside the form, which spans x 100 to 520 and y 100 to 300.
            Cursor.Position = new Point(1200, 1000);
            form.Close();
        }

        [Fact]
        public void A_mouse_overlay_shows_the_button_beneath_it()
        {
            var form = new Form();
            var button = new Button { Location = new Point(20, 20), Size = new Size(100, 30), BackColor = Color.Red };
            var overlay = new MouseOverlay { Location = new Point(10, 10), Size = new Size(200, 100) };
            // Added first, the overlay sits in front of the button in the z-order.
            form.Controls.AddRange(new Control[] { overlay, button });
            form.Show();

            using (var painted = new Bitmap(overlay.Width, overlay.Height))
            {
                overlay.DrawToBitmap(painted, new Rectangle(Point.Empty, overlay.Size));
                // Point (50, 25) on the overlay is (60, 35) on the form, inside the button's area
                // of 20 to 120 across and 20 to 50 down, so the red must show through.
                Assert.Equal(Color.Red.ToArgb(), painted.GetPixel(50, 25).ToArgb());
            }

            form.Close();
        }

        [Fact]
        public void Loading_skeleton_pulses_between_its_greys_and_stops_when_hidden()
        {
            var skeleton = new SteppedSkeleton { BackColor = Color.FromArgb(240, 240, 240) };
            // Sixty hand steps from 240 grey, recording the red channel, which stays equal to
            // green and blue for these greys.
            var greys = Enumerable.Range(0, 60).Select(_ => { skeleton.Step(); return (int)skeleton.BackColor.R; }).ToList();
            Assert.Equal(190, greys.Min());
            Assert.Equal(240, greys.Max());
            // The pulse has to reach 190 and then climb back to 240 again, not stop at the bottom.
            Assert.True(greys.LastIndexOf(240) > greys.IndexOf(190), "back up to 240 after 190");

            var form = new Form();
            form.Controls.Add(skeleton);
            form.Show();
            skeleton.Visible = false;
            // Hiding and showing again, while on a shown form, must leave the pulse running, so
            // the colour changes within 350 ms.
            skeleton.Visible = true;
            var shown = skeleton.BackColor;
            Screen.Pump(350);
            Assert.NotEqual(shown, skeleton.BackColor);

            skeleton.Visible = false;
            var hidden = skeleton.BackColor;
            Screen.Pump(350);
            Assert.False(skeleton.Visible);
            // While hidden, the colour stays still for the same 350 ms.
            Assert.Equal(hidden, skeleton.BackColor);
            form.Close();
        }
    }
}
