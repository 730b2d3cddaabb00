/*
 * Exercises AnchorTip on a text box hosted in a form. Registering content on the field and then
 * faking a mouse enter opens a tip form, which the tests find by its type name. The constructor
 * places and activates the form before registering. Each test raises OnMouseEnter through
 * reflection and pumps messages with DoEvents so the tip can open or close before the asserts. The
 * link action only increments a counter, so the counter's value shows whether a click ran the
 * link.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Controls.Custom.AnchorTip;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public class AnchorTipTests : IDisposable
    {
        private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;
        private readonly TextBox _field = new TextBox { Left = 200 };
        private readonly Form _form;
        private int _guideOpened;

        public AnchorTipTests()
        {
            _form = UserInput.Host(_field);
            _form.Location = new Point(100, 200);
            _form.Activate();
            Application.DoEvents();
            // The link's text is matched to the word in the content, and the first test expects
            // that word to be wrapped in an href tag.
            AnchorTip.Register(_field, new AnchorTipContent("New feature", "Read the guide first.", new AnchorTipLinkItem("guide", () => _guideOpened++)));
        }

        public void Dispose() => _form.Close();

        /// <summary>
        /// Null while no tip is open; SingleOrDefault throws if two tips are open at once.
        /// </summary>
        private static Form Tip => Application.OpenForms.Cast<Form>().SingleOrDefault(f => f.GetType().Name == "BeakForm");

        private void Enter()
        {
            // OnMouseEnter is protected, so it is invoked through reflection instead of moving the
            // real pointer.
            typeof(Control).GetMethod("OnMouseEnter", NonPublic).Invoke(_field, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        [Fact]
        public void Anchored_tip_shows_title_and_text_and_its_link_runs_the_action()
        {
            Enter();
            Assert.NotNull(Tip);
            var labels = Tip.Controls[0].Controls.OfType<LabelControl>().ToList();
            Assert.Contains(labels, l => l.Text == "New feature");
            var content = labels.Single(l => l.AllowHtmlString);
            Assert.Equal("Read the <href>guide</href> first.", content.Text);

            // The label is drawn before its private _links list is read. The single entry's Item1
            // is taken as the link's rectangle, and the test clicks its centre.
            Screen.Draw(content).Dispose();
            var link = ((IEnumerable)typeof(LabelControl).GetField("_links", NonPublic).GetValue(content)).Cast<object>().Single();
            var bounds = (Rectangle)link.GetType().GetField("Item1").GetValue(link);
            UserInput.Click(content, new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
            Assert.Equal(1, _guideOpened);
            // Running the link also closes the tip.
            Assert.Null(Tip);
        }

        [Fact]
        public void Anchored_tip_closes_on_its_close_button_and_when_its_form_moves()
        {
            Enter();
            var panel = (FlyoutPanel)Tip.Controls[0];
            // ButtonBounds returns an array of tuple-like entries. Item2 of the first entry is
            // taken as the close button's rectangle, and the click lands 4 pixels inside its
            // top-left corner.
            var buttons = (Array)typeof(FlyoutPanel).GetMethod("ButtonBounds", NonPublic).Invoke(panel, null);
            var close = (Rectangle)buttons.GetValue(0).GetType().GetField("Item2").GetValue(buttons.GetValue(0));
            UserInput.Click(panel, new Point(close.X + 4, close.Y + 4));
            Assert.Null(Tip);

            Enter();
            Assert.NotNull(Tip);
            // Moving the host form 20 pixels closes the open tip once messages are pumped.
            _form.Left += 20;
            Application.DoEvents();
            Assert.Null(Tip);
        }

        [Fact]
        public void Anchored_tip_refuses_a_click_trigger_on_a_tool_strip_item_and_ignores_other_objects()
        {
            var item = new ToolStripButton("Help");
            // A click trigger on a ToolStripButton is refused with this exact message. Registering
            // a plain object raises no exception.
            var error = Assert.Throws<ArgumentException>(() => AnchorTip.Register(item, new AnchorTipContent("t", "c"), TriggerMode.Click));
            Assert.Equal("This component does not support click events.", error.Message);
            AnchorTip.Register(new object(), new AnchorTipContent("t", "c"), TriggerMode.Click);
        }
    }
}
