/*
 * Checks the project's wrapped editors and custom controls one at a time. It covers two-way
 * binding of check, picture and MRU editors to a Record, the clipping, gradient and border
 * painting of icons and panels, a progress bar fed from a worker thread, the search for a view
 * container among a control's parents, and the clicks of drill-down, close and toggle buttons.
 * Most tests put the control on a form through UserInput.Host, drive it with simulated input, then
 * read back either the bound object or the pixels that Screen.Draw captures.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.External;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// A business object of the tests. Mono's bindings follow a single object through its
    /// {Property}Changed events (not INotifyPropertyChanged), so it raises both.
    /// </summary>
    public class Record : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, so a freshly bound check box must be ticked and the Space key then has a
        /// value to clear.
        /// </summary>
        private bool _preferred = true;
        private Image _logo;
        /// <summary>
        /// The city that the MRU editor must show as soon as it is bound.
        /// </summary>
        private string _city = "Hobart";

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler PreferredChanged;

        public event EventHandler LogoChanged;

        public event EventHandler CityChanged;

        public bool Preferred { get => _preferred; set => Set(ref _preferred, value, PreferredChanged); }

        public Image Logo { get => _logo; set => Set(ref _logo, value, LogoChanged); }

        public string City { get => _city; set => Set(ref _city, value, CityChanged); }

        /// <summary>
        /// Stores the value and then raises the property's own event followed by PropertyChanged
        /// with the caller's name. Both events fire on every set, even when the value is unchanged,
        /// so listeners of either kind hear each assignment.
        /// </summary>
        private void Set<T>(ref T field, T value, EventHandler changed, [CallerMemberName] string name = null)
        {
            field = value;
            changed?.Invoke(this, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class ExternalControlsTests
    {
        [Fact]
        public void Check_edit_is_bound_both_ways()
        {
            var record = new Record();
            var check = new ExtCheckEdit { Text = "&Preferred" };
            // Host returns the form it puts the check box on, and leaving the using block disposes
            // that form and the box with it.
            using (UserInput.Host(check))
            {
                // Binds Checked to Preferred. The record starts true, so the box must be ticked
                // straight away, before any input.
                check.ApplyBindingAndFormatting(record, nameof(Record.Preferred));
                Assert.True(check.Checked);
                // Space toggles the focused box, and the binding must write false to the record at
                // once, without the focus leaving the control.
                UserInput.Key(check, Keys.Space);
                Assert.False(record.Preferred);
                // The reverse direction: setting the property raises PreferredChanged, and the box
                // must follow it back to ticked.
                record.Preferred = true;
                Assert.True(check.Checked);
            }
        }

        [Fact]
        public void Picture_edit_shows_the_bound_image_and_writes_a_new_one_back_on_leaving()
        {
            // The record starts with a logo, so binding must show that very instance, not a copy.
            var record = new Record { Logo = new Bitmap(4, 4) };
            var picture = new ExtPictureEdit();
            var next = new TextBox();
            using (UserInput.Host(picture, next))
            {
                picture.ApplyBindingAndFormatting(record, nameof(Record.Logo));
                Assert.Same(record.Logo, picture.Image);
                // Counts ImageChanged from here on. The record's new logo and the bitmap set while
                // focused make the two changes the test expects.
                var changes = 0;
                picture.ImageChanged += (s, e) => changes++;
                var other = new Bitmap(8, 8);
                record.Logo = other;
                Assert.Same(other, picture.Image);

                // The image set while the editor has focus must reach the record only once focus
                // moves on to the TextBox.
                UserInput.Focus(picture);
                var drawn = new Bitmap(2, 2);
                picture.Image = drawn;
                UserInput.Focus(next);
                Assert.Same(drawn, record.Logo);
                Assert.Equal(2, changes);
                // The editor's context menu must be left with no items.
                Assert.Empty(picture.Properties.ContextMenu.MenuItems);
            }
        }

        [Fact]
        public void Picture_icon_clips_itself_to_its_rounded_border()
        {
            // A 40×40 icon with a 10-pixel corner radius. The corner pixel (0, 0) lies outside the
            // rounded outline and the centre (20, 20) lies inside it.
            var icon = new ExtPictureIcon { Size = new Size(40, 40), Border = new Border(2, Color.Green, new BorderRadius(10)) };
            using (UserInput.Host(icon))
            {
                // A synchronous Refresh paints the icon first, because the Region is expected to
                // exist only after a paint.
                icon.Refresh();
                Assert.NotNull(icon.Region);
                // Region.IsVisible needs a Graphics to map its coordinates, so the icon's own
                // Graphics is used.
                using (var g = icon.CreateGraphics())
                {
                    Assert.False(icon.Region.IsVisible(0, 0, g));
                    Assert.True(icon.Region.IsVisible(20, 20, g));
                }
            }
        }

        [Fact]
        public void Mru_edit_is_bound_both_ways()
        {
            var record = new Record();
            var mru = new ExtMRUEdit();
            using (UserInput.Host(mru))
            {
                // Binding must copy Hobart, the record's starting city, into the editor's text.
                mru.ApplyBindingAndFormatting(record, nameof(Record.City));
                Assert.Equal("Hobart", mru.Text);
                // The old text is selected and replaced key by key in the mask box, and the record
                // must read Perth without the editor losing focus.
                UserInput.Focus(mru);
                mru.SelectAll();
                UserInput.Type(mru.MaskBox, "Perth");
                Assert.Equal("Perth", record.City);
                // EditValue, not only Text, must follow a change made on the record.
                record.City = "Darwin";
                Assert.Equal("Darwin", mru.EditValue);
            }
        }

        [Fact]
        public void Progress_bar_control_takes_updates_from_a_worker_thread()
        {
            var progress = new cusProgressBar();
            using (UserInput.Host(progress))
            {
                // The worker sets Maximum to 3 and then steps five times, so two steps run past
                // the end and the value must stop at 3.
                var work = Task.Run(() =>
                {
                    progress.Maximum = 3;
                    progress.Step = 1;
                    for (var i = 0; i < 5; i++)
                    {
                        progress.PerformStep();
                    }

                    progress.DisplayText = "Done";
                });
                // Messages are pumped until the worker ends, rather than blocking on Wait, so
                // anything the bar posts back to its own thread can run meanwhile.
                while (!work.IsCompleted)
                {
                    Application.DoEvents();
                }

                // Wait after the loop rethrows any exception thrown on the worker, so a failed
                // update fails the test.
                work.Wait();
                Assert.Equal(3, progress.Value);
                // 999 is above Maximum, so the value must stay clamped at 3.
                progress.Value = 999;
                Assert.Equal(3, progress.Value);
                Assert.Equal("Done", progress.DisplayText);
            }
        }

        [Fact]
        public void Gradient_panel_paints_its_stops_from_top_to_bottom()
        {
            // Two stops, red at position 0 and blue at 1, on a 60×100 panel. A pixel near the top
            // (y 4) must be mostly red and one near the bottom (y 95) mostly blue, and each
            // assertion prints the colour it read.
            var panel = new ExtGradientPanel { Size = new Size(60, 100) };
            panel.BackColors.Add(new GradientInfo { Color = Color.Red, Position = 0f });
            panel.BackColors.Add(new GradientInfo { Color = Color.Blue, Position = 1f });
            using (UserInput.Host(panel))
            using (var bitmap = Screen.Draw(panel))
            {
                var top = bitmap.GetPixel(30, 4);
                var bottom = bitmap.GetPixel(30, 95);
                Assert.True(top.R > 200 && top.B < 50, top.ToString());
                Assert.True(bottom.B > 200 && bottom.R < 50, bottom.ToString());
            }
        }

        [Fact]
        public void Border_panel_paints_its_border()
        {
            // A 3-pixel red border on a 60×40 panel. Pixel (30, 1) lies inside the top edge, while
            // (30, 20), in the middle of the panel, must not be red.
            var panel = new ExtBorderPanelControl { Size = new Size(60, 40), Border = new Border(3, Color.Red) };
            using (UserInput.Host(panel))
            using (var bitmap = Screen.Draw(panel))
            {
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 1).ToArgb());
                Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(30, 20).ToArgb());
            }
        }

        /// <summary>
        /// Exposes the protected container lookup so the test can call it from outside.
        /// </summary>
        private class Part : ExtUserControl
        {
            public IViewContainer Container => GetViewContainerForForm();
        }

        [Fact]
        public void User_control_finds_the_view_container_among_its_parents()
        {
            // Inside a plain panel that is on no form, the lookup finds nothing. Once the panel
            // joins a ViewWindow, the search must climb past the panel to the window.
            var part = new Part();
            var panel = new ExtPanelControlSimple();
            panel.Controls.Add(part);
            Assert.Null(part.Container);
            // Disposing the window also disposes the panel and the part it holds.
            using (var host = new ViewWindow())
            {
                host.Controls.Add(panel);
                Assert.Same(host, part.Container);
            }
        }

        [Fact]
        public void Drill_down_label_raises_its_click_only_while_the_button_is_enabled()
        {
            var label = new CusDrillDownLabel { Text = "Balance", Size = new Size(200, 24), DrillDownImageSize = new SizeF(16, 16) };
            using (UserInput.Host(label))
            {
                var clicks = 0;
                // The sender must be the label itself, not its inner button, and each raise of the
                // event is counted.
                label.DrillDownClicked += (s, e) => { Assert.Same(label, s); clicks++; };
                UserInput.Click(label.DrillDownButton);
                Assert.Equal(1, clicks);

                // While the button is disabled a click must raise nothing, so the count stays at
                // one.
                label.DrillDownEnabled = false;
                UserInput.Click(label.DrillDownButton);
                Assert.Equal(1, clicks);

                // Hiding the drill-down must hide the inner button.
                label.DrillDownVisible = false;
                Assert.False(label.DrillDownButton.Visible);
            }
        }

        [Fact]
        public void Close_button_closes_its_form()
        {
            var close = new CusCloseButton();
            // The hosting form is kept undisposed, since closing it is the very thing the test
            // waits for.
            var form = UserInput.Host(close);
            var closed = false;
            form.FormClosed += (s, e) => closed = true;
            close.PerformClick();
            Assert.True(closed);
        }

        [Fact]
        public void Toggle_image_button_shows_the_image_of_its_state()
        {
            Image on = new Bitmap(3, 3), off = new Bitmap(5, 5);
            var toggle = new CusToggleImageButton { ImageChecked = on, ImageUnChecked = off };
            // Checked starts false, so the unchecked image shows before any change, and setting
            // Checked swaps in the other image.
            Assert.Same(off, toggle.Image);
            toggle.Checked = true;
            Assert.Same(on, toggle.Image);
        }
    }
}
