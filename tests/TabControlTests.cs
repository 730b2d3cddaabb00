/*
 * Exercises the extended tab control through simulated input, with each test getting a fresh
 * control that holds three pages: First, Second and Third. UserInput hosts the control on a shown
 * form, and Dispose closes that form again. Keys and clicks go straight to the control's window
 * procedure, so selection, hot tracking and forced page state are checked without a real user. The
 * checkable paint style takes its tick states from a tuple in the control's Tag, and its painter
 * leaves each page's glyph rectangle in the page's Tag, which Glyph reads pixel by pixel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public class TabControlTests : IDisposable
    {
        private readonly ExtXtraTabControl _tabs = new ExtXtraTabControl { Size = new Size(400, 200) };
        private readonly Form _form;
        private readonly ExtXtraTabPage _first;
        private readonly ExtXtraTabPage _second;
        private readonly ExtXtraTabPage _third;

        public TabControlTests()
        {
            _first = (ExtXtraTabPage)_tabs.TabPages.Add("First");
            _second = (ExtXtraTabPage)_tabs.TabPages.Add("Second");
            _third = (ExtXtraTabPage)_tabs.TabPages.Add("Third");
            // Host adds the control, shows the form and pumps messages, so the control has a
            // handle and laid-out headers before a test sends it any message.
            _form = UserInput.Host(_tabs);
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so closing the form here leaves no window
        /// behind for the next test.
        /// </summary>
        public void Dispose() => _form.Close();

        [Fact]
        public void Tab_control_indents_headers_selects_by_space_and_clamps_the_index()
        {
            // The default style starts with a 4-pixel header indent and follows HeaderIndent once
            // it is set.
            Assert.Equal(4, _tabs.PageHeaderSize.X);
            _tabs.HeaderIndent = 20;
            Assert.Equal(20, _tabs.PageHeaderSize.X);

            var keysUp = new List<Keys>();
            _tabs.KeyUp += (s, e) => keysUp.Add(e.KeyCode);
            UserInput.Focus(_tabs);
            // Space selects the hot-tracked page, so the third page is highlighted while the
            // control has focus.
            _tabs.HighlightTabPage(_third);
            UserInput.Key(_tabs, Keys.Space);
            Assert.Same(_third, _tabs.SelectedTabPage);
            Assert.True(_third.IsActiveState);
            // KeyUp is still raised once for Space, so selecting a page does not swallow the key.
            Assert.Equal(new List<Keys> { Keys.Space }, keysUp);

            // The safe setter clamps out-of-range values: 7 becomes 2, the last index of three
            // pages, and -1 becomes 0, the first page.
            _tabs.SelectedTabPageIndexSafe = 7;
            Assert.Equal(2, _tabs.SelectedTabPageIndex);
            _tabs.SelectedTabPageIndexSafe = -1;
            Assert.Same(_first, _tabs.SelectedTabPage);
        }

        [Fact]
        public void Space_selects_nothing_without_a_hot_tracked_page_or_focus()
        {
            UserInput.Focus(_tabs);
            UserInput.Key(_tabs, Keys.Space);
            Assert.Same(_first, _tabs.SelectedTabPage);

            // A page is hot-tracked here, but focus moves to a text box placed right of the
            // 400-pixel-wide tabs; Space sent to the tabs then still selects nothing.
            _tabs.HighlightTabPage(_second);
            var other = new TextBox { Left = 420 };
            _form.Controls.Add(other);
            UserInput.Focus(other);
            UserInput.Key(_tabs, Keys.Space);
            Assert.Same(_first, _tabs.SelectedTabPage);
        }

        [Fact]
        public void Header_indent_applies_only_to_the_default_paint_style()
        {
            _tabs.PaintStyleName = "ExtExtraTabPageCheckable";
            _tabs.HeaderIndent = 30;
            // Under the checkable style the header width does not follow the indent.
            Assert.NotEqual(30, _tabs.PageHeaderSize.X);
        }

        [Fact]
        public void Hovered_and_clicked_headers_select_only_enabled_pages()
        {
            var header = _second.PageViewInfo.Bounds;
            // Centre of the second page's header in control coordinates, taken while the page is
            // still enabled.
            var centre = new Point(header.X + header.Width / 2, header.Y + header.Height / 2);
            _second.PageEnabled = false;
            UserInput.Click(_tabs, centre);
            Assert.Same(_first, _tabs.SelectedTabPage);

            _second.PageEnabled = true;
            UserInput.Click(_tabs, centre);
            Assert.Same(_second, _tabs.SelectedTabPage);
        }

        [Fact]
        public void Forced_disabled_page_holds_and_restores_its_state()
        {
            _second.ForceDisabled = true;
            Assert.False(_second.PageEnabled);
            _second.SetPageEnabled(true);
            Assert.False(_second.PageEnabled);
            _second.ForceDisabled = false;
            Assert.True(_second.PageEnabled);

            // A page that was disabled before being forced stays disabled after release, so
            // releasing restores the earlier state rather than enabling the page.
            _third.PageEnabled = false;
            _third.ForceDisabled = true;
            _third.ForceDisabled = false;
            Assert.False(_third.PageEnabled);
        }

        [Fact]
        public void Forced_hidden_page_holds_and_restores_its_state()
        {
            _second.ForceHidden = true;
            // A forced-hidden page loses its view info, and setting PageVisible while it is forced
            // does not show it.
            Assert.Null(_second.PageViewInfo);
            _second.PageVisible = true;
            Assert.False(_second.PageVisible);
            _second.ForceHidden = false;
            Assert.True(_second.PageVisible);
            Assert.NotNull(_second.PageViewInfo);

            // Hiding the selected page moves the selection back to the first page.
            _tabs.SelectedTabPage = _third;
            _third.ForceHidden = true;
            Assert.Same(_first, _tabs.SelectedTabPage);
            _third.ForceHidden = false;
            Assert.True(_third.PageVisible);
        }

        [Fact]
        public void Checkable_headers_draw_their_tick_state_from_the_control_tag()
        {
            // First is ticked and Third is indeterminate (null), while Second is missing from the
            // dictionary and is expected to draw unticked.
            var states = new Dictionary<ExtXtraTabPage, bool?> { { _first, true }, { _third, null } };
            _tabs.Tag = Tuple.Create(states, (Func<bool>)(() => false));
            _tabs.PaintStyleName = "ExtExtraTabPageCheckable";

            using (var picture = Screen.Draw(_tabs))
            {
                var ticked = Glyph(picture, _first);
                var unticked = Glyph(picture, _second);
                var indeterminate = Glyph(picture, _third);
                // Each slot is 16 by 16, so each glyph string holds 256 ARGB values.
                Assert.Equal(new Size(16, 16), ((Rectangle)_first.Tag).Size);
                // Any two of the three states must differ in at least one pixel.
                Assert.NotEqual(ticked, unticked);
                Assert.NotEqual(indeterminate, unticked);
                Assert.NotEqual(indeterminate, ticked);
            }
        }

        /// <summary>The pixels of the page's header image slot, which the painter leaves in the page's Tag.</summary>
        private static string Glyph(Bitmap picture, ExtXtraTabPage page)
        {
            var slot = (Rectangle)page.Tag;
            // Walks the slot row by row, with index i mapping to column i % Width and row i /
            // Width. In a 16-wide slot, i = 17 reads the pixel one right of and one below the
            // slot's corner. Joining the ARGB values lets glyphs be compared as strings.
            return string.Join(",", Enumerable.Range(0, slot.Width * slot.Height)
                .Select(i => picture.GetPixel(slot.X + i % slot.Width, slot.Y + i / slot.Width).ToArgb()));
        }
    }
}
