/*
 * Tests the extended bar manager and its items on a form that holds one text box and a single
 * Tools bar with a Save button and a Search edit item. The constructor sets the manager's form
 * before adding the bar, and calls DoEvents before any test looks for the dock control by type
 * name. Key and click tests go through the text box or the bar's dock control. Item positions come
 * from the non-public Bounds of each link, read by BoundsOf. Pixel checks draw the dock control to
 * a bitmap and compare colours.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public class BarTests : System.IDisposable
    {
        private readonly TextBox _field = new TextBox();
        private readonly Form _form;
        private readonly ExtBarManager _manager = new ExtBarManager();
        private readonly BarItemLink _save;
        private readonly BarItemLink _search;
        /// <summary>
        /// EditValue starts as an empty string, so the editor test can tell that the typed text was
        /// written back.
        /// </summary>
        private readonly ExtBarEditItem _searchItem = new ExtBarEditItem { Caption = "Search", EditValue = "" };

        public BarTests()
        {
            _form = UserInput.Host(_field);
            _manager.Form = _form;
            var bar = new Bar(_manager, "Tools");
            _save = bar.AddItem(new BarButtonItem(_manager, "Save"));
            _search = bar.AddItem(_searchItem);
            Application.DoEvents();
        }

        public void Dispose()
        {
            _manager.Dispose();
            _form.Close();
        }

        private const System.Reflection.BindingFlags NonPublic = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

        /// <summary>
        /// The dock control the manager added to the form; Single throws if there is none or more
        /// than one.
        /// </summary>
        private Control Bars => _form.Controls.Cast<Control>().Single(c => c.GetType().Name == "BarDockControl");

        [Fact]
        public void Bar_manager_raises_key_press_and_key_down_for_the_keys_typed_on_its_form()
        {
            var typed = new List<string>();
            // The handlers append in the order the events fire: the letter A gives a press and
            // then a down, while F5 gives only a down.
            _manager.KeyPress += (s, e) => typed.Add("press " + e.KeyChar);
            _manager.KeyDown += (s, e) => typed.Add("down " + e.KeyCode);
            UserInput.Focus(_field);
            UserInput.Key(_field, Keys.A);
            UserInput.Key(_field, Keys.F5);
            Assert.Equal(new[] { "press a", "down A", "down F5" }, typed);
        }

        [Fact]
        public void Selection_keys_move_along_the_bar_and_act_on_the_link()
        {
            var saved = 0;
            _save.Item.ItemClick += (s, e) => saved++;
            UserInput.Focus(_field);
            // Right moves the selection off Search onto Save, the bar's only other link, and Enter
            // then clicks Save once.
            _manager.SelectLink(_search);
            UserInput.Key(_field, Keys.Right);
            UserInput.Key(_field, Keys.Enter);
            Assert.Equal(1, saved);
            // A second Enter leaves the count at 1, so Save is not clicked again.
            UserInput.Key(_field, Keys.Enter);
            Assert.Equal(1, saved);
        }

        [Fact]
        public void Hovered_bar_item_gets_the_rounded_background_but_an_edit_item_does_not()
        {
            _manager.HoverBorderRadius = 6;
            _manager.HoverBackgroundColor = Color.Red;
            // The behaviour is created after the hover radius and colour are set, and the pixel
            // checks below expect the painting to use both.
            HuxleyBehaviorFactory.Instance.CreateBehaviorType(_manager);
            var save = BoundsOf(_save);
            UserInput.Hover(Bars, new Point(save.X + 5, save.Y + save.Height / 2));
            using (var picture = Screen.Draw(Bars))
            {
                // Six pixels in at mid-height falls inside the red fill. Two pixels in at
                // mid-height, and the point 4 in and 2 down near the top-left corner, stay
                // unfilled, because the fill is rounded with radius 6.
                Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(save.X + 6, save.Y + save.Height / 2).ToArgb());
                Assert.NotEqual(Color.Red.ToArgb(), picture.GetPixel(save.X + 4, save.Y + 2).ToArgb());
                Assert.NotEqual(Color.Red.ToArgb(), picture.GetPixel(save.X + 2, save.Y + save.Height / 2).ToArgb());
            }

            var search = BoundsOf(_search);
            UserInput.Hover(Bars, new Point(search.X + 5, search.Y + search.Height / 2));
            using (var picture = Screen.Draw(Bars))
            {
                // The same point on the edit item is not red, so edit items get no hover
                // background.
                Assert.NotEqual(Color.Red.ToArgb(), picture.GetPixel(search.X + 6, search.Y + search.Height / 2).ToArgb());
            }
        }

        [Fact]
        public void Edit_item_shows_its_editor_and_keeps_the_value_typed()
        {
            var shown = 0;
            _searchItem.ShownEditor += (s, e) => shown++;
            var search = BoundsOf(_search);
            // The click lands 10 pixels in from the item's right edge, and the test expects it to
            // open the editor exactly once.
            UserInput.Click(Bars, new Point(search.Right - 10, search.Y + search.Height / 2));
            Assert.Equal(1, shown);
            var editor = Bars.Controls.Cast<Control>().Single();
            // Text is set directly on the editor, which is the dock control's only child.
            editor.Text = "invoices";
            // A field in a container of its own, as on a page of a window.
            var field = new TextBox();
            _form.Controls.Add(new UserControl { Top = 200, Controls = { field } });
            // Moving focus to a field in another container closes the editor and writes its text
            // to EditValue, leaving the dock control with no children.
            UserInput.Focus(field);
            Assert.Equal("invoices", _searchItem.EditValue);
            Assert.Empty(Bars.Controls);
        }

        [Fact]
        public void Popup_menu_clears_the_selected_link_before_it_shows()
        {
            var menu = new ExtPopupMenu { Manager = _manager };
            var copy = menu.AddItem(new BarButtonItem(_manager, "Copy"));
            menu.AddItem(new BarButtonItem(_manager, "Paste"));
            // Copy is selected before the popup opens, so the test can see that showing the menu
            // clears the selection.
            _manager.SelectLink(copy);
            menu.ShowPopup(_form.PointToScreen(Point.Empty));
            Application.DoEvents();
            // PopupMenu keeps the strip it shows in a non-public Menu property, which is read by
            // reflection.
            var shown = (ContextMenuStrip)typeof(PopupMenu).GetProperty("Menu", NonPublic).GetValue(menu);
            Assert.True(shown.Visible);
            Assert.DoesNotContain(shown.Items.Cast<ToolStripItem>(), i => i.Selected);
            menu.HidePopup();
        }

        private static Rectangle BoundsOf(BarItemLink link)
        {
            // Bounds is non-public on BarItemLink, so it is read by reflection; the tests use the
            // result as a point inside the dock control.
            return (Rectangle)typeof(BarItemLink).GetProperty("Bounds", NonPublic).GetValue(link);
        }
    }
}
