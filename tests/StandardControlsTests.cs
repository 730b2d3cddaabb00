/*
 * Tests for the standard controls: binding through Observable and ApplyBindingAndFormatting, the
 * ForceDisabled and ForceHidden locks, click tracing, context-menu gating by view-form activity,
 * flow-panel centring, the extender store, Border equality and the embedded images. Person and
 * Bill are the binding sources: Person raises PropertyChanged only for Name, and Bill is
 * serializable so it can go through BinaryFormatter. Tests that need window handles put their
 * controls on a form that is created or shown first. Trace output is caught by adding a
 * StringListener and removing it in a finally block, so it does not stay registered.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Controls.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public class Person : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as "Ann", which the label binding test expects to see before any change.
        /// </summary>
        private string _name = "Ann";
        public event PropertyChangedEventHandler PropertyChanged;
        public string Name { get => _name; set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); } }
        /// <summary>
        /// Raises no change event, so the radio test shows that the binding writes Checked to the
        /// source without being told of changes.
        /// </summary>
        public bool Active { get; set; } = true;
    }

    /// <summary>
    /// Serializable so the bound-model test can run BinaryFormatter over it.
    /// </summary>
    [Serializable]
    public class Bill : Observable<Bill>
    {
        public decimal Total { get; set; }
    }

    public class StandardControlsTests
    {
        [Fact]
        public void Observable_shows_a_member_through_a_converter_takes_the_typed_value_back_and_serializes_while_bound()
        {
            var bill = new Bill { Total = 12.5m };
            var box = new TextBox();
            // Host places the box on a shown form, and the using disposes that form at the end.
            using (UserInput.Host(box))
            {
                // The last lambda formats the Total for display, so 12.5m is shown as "12.50" with
                // two invariant decimals.
                bill.Bind(box, c => c.Text, m => m.Total, m => m.Total.ToString("0.00", CultureInfo.InvariantCulture));
                Assert.Equal("12.50", box.Text);

                box.Text = "20.25";
                // Pushes the edited text back through the binding, and the test expects the model
                // to get the decimal 20.25 and not the string.
                box.DataBindings[0].WriteValue();
                Assert.Equal(20.25m, bill.Total);

                // A control listening to the model, as the bindings do on Windows, stays out of it.
                bill.PropertyChanged += (sender, e) => box.Refresh();
                using (var stream = new MemoryStream())
                {
                    // Nothing is asserted afterwards: the test passes when Serialize returns
                    // without throwing, even with a handler that refers to the box.
                    new BinaryFormatter().Serialize(stream, bill);
                }
            }
        }

        [Fact]
        public void ApplyBindingAndFormatting_binds_once_and_rebinds_to_a_new_object()
        {
            var form = new Form();
            var label = new StaLabel();
            form.Controls.Add(label);
            // The form is created but not shown before the binding is applied.
            form.CreateControl();
            var ann = new Person();
            label.ApplyBindingAndFormatting(ann, nameof(Person.Name));
            var first = label.DataBindings["Text"];
            Assert.Equal("Ann", label.Text);

            // Binding the same object and member again must keep the same Binding instance and not
            // add a second one.
            label.ApplyBindingAndFormatting(ann, nameof(Person.Name));
            Assert.Same(first, label.DataBindings["Text"]);

            var bob = new Person { Name = "Bob" };
            // A different object takes the place of the old binding, so exactly one binding is
            // left and it shows the new name.
            label.ApplyBindingAndFormatting(bob, nameof(Person.Name));
            Assert.Single(label.DataBindings);
            Assert.Equal("Bob", label.Text);

            // A null source removes the binding and adds none.
            label.ApplyBindingAndFormatting(null, nameof(Person.Name));
            Assert.Empty(label.DataBindings);
        }

        [Fact]
        public void Radio_button_pushes_Checked_to_its_source_at_once()
        {
            var form = new Form();
            var radio = new StaRadioButton();
            form.Controls.Add(radio);
            // The form is shown before binding, unlike the label test, where it is only created.
            form.Show();
            var person = new Person();
            radio.ApplyBindingAndFormatting(person, nameof(Person.Active));
            Assert.True(radio.Checked);
            // Active raises no event, so the false read on the next line can come only from the
            // binding writing at once.
            radio.Checked = false;
            Assert.False(person.Active);
            form.Close();
        }

        [Fact]
        public void Forced_disabled_holds_against_outside_changes_and_restores_the_recorded_value()
        {
            var button = new StaButton { Enabled = false };
            // Forcing while Enabled is false: the later Enabled = true is recorded, but the
            // control stays disabled.
            button.ForceDisabled = true;
            button.Enabled = true;
            Assert.False(button.Enabled);
            // Releasing the force applies the recorded true.
            button.ForceDisabled = false;
            Assert.True(button.Enabled);

            // A force and release with no change in between gives back the value held before,
            // which is still true.
            button.ForceDisabled = true;
            button.ForceDisabled = false;
            Assert.True(button.Enabled);
        }

        [Fact]
        public void Forced_hidden_holds_against_outside_changes_and_restores_the_recorded_value()
        {
            var label = new StaLabel();
            // Visible = true set while hidden by force is held back, and the release brings it in.
            label.ForceHidden = true;
            label.Visible = true;
            Assert.False(label.Visible);
            label.ForceHidden = false;
            Assert.True(label.Visible);

            // The tool strip item keeps the same rule, using Available in place of Visible.
            var item = new StaToolStripItem();
            item.ForceHidden = true;
            item.Available = true;
            Assert.False(item.Available);
            item.ForceHidden = false;
            Assert.True(item.Available);
        }

        [Fact]
        public void Button_click_runs_through_the_operation_trail_logger()
        {
            var listener = new StringListener();
            Trace.Listeners.Add(listener);
            try
            {
                var clicked = false;
                // The ampersand marks a mnemonic, and the trace line asserted below has only
                // "Save".
                var button = new StaButton { Text = "&Save" };
                button.Click += (s, e) => clicked = true;
                button.PerformClick();
                Assert.True(clicked);
                // Checks that the trail logger wrote the button text after "Invalid: " to the
                // trace listeners during the click.
                Assert.Contains("Invalid: Save", listener.Text);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Stands in as a view form whose IsActiveForm the test can switch, to drive the menu's
        /// check.
        /// </summary>
        private class ViewForm : Form, IViewForm
        {
            public UIViewType UIViewType => UIViewType.Unknown;
            public bool IsActiveForm { get; set; }
        }

        [Fact]
        public void Context_menu_does_not_open_over_an_inactive_view_form()
        {
            var form = new ViewForm();
            var field = new TextBox();
            form.Controls.Add(field);
            form.Show();
            var menu = new StaContextMenuStrip();
            menu.Items.Add("Refresh");
            // Mono's Show sets the source control only after Opening; a right click sets it first.
            typeof(ContextMenuStrip).GetMethod("SetSourceControl", BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(menu, new object[] { field });
            // IsActiveForm is still false, so the menu must not open.
            menu.Show(field, Point.Empty);
            Assert.False(menu.Visible);
            form.IsActiveForm = true;
            // Once the form reports itself active, the same Show opens the menu.
            menu.Show(field, Point.Empty);
            Assert.True(menu.Visible);
            menu.Close();
            form.Close();
        }

        [Fact]
        public void Flow_panel_centres_its_visible_children()
        {
            var panel = new StaFlowLayoutPanel { Size = new Size(300, 60), ContentAlignment = ContentAlignment.MiddleCenter };
            panel.Controls.Add(new Button { Size = new Size(100, 20) });
            panel.Controls.Add(new Button { Size = new Size(100, 30) });
            // This button is hidden, so the asserted padding and margin come from the two visible
            // buttons only.
            panel.Controls.Add(new Button { Size = new Size(500, 30), Visible = false });
            // The layout is checked after EndInit, and the result lands in the panel's Padding and
            // the first child's Margin.
            panel.EndInit();
            Assert.Equal(new Padding(42, 17, 0, 0), panel.Padding);
            Assert.Equal(new Padding(0, 0, 16, 0), panel.Controls[0].Margin);
        }

        [Fact]
        public void Extender_store_gets_sets_and_removes_per_control()
        {
            // The factory creates the per-control TableCell. Get before any Set returns null, so
            // reading alone does not create an entry.
            var store = new ExtenderProviderStore<TableCell>(c => new TableCell());
            var control = new Control();
            Assert.Null(store.Get(control));
            // Set runs the action on the control's entry, which then exists, so the selector
            // overload of Get reads back 3.
            store.Set(control, c => c.ColumnIndex = 3);
            Assert.Equal(3, store.Get(control, c => c.ColumnIndex));
            store.Remove(control);
            Assert.Null(store.Get(control));
            // Null control, null action and null factory are each refused with
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => store.Get(null));
            Assert.Throws<ArgumentNullException>(() => store.Set(control, (Action<TableCell>)null));
            Assert.Throws<ArgumentNullException>(() => new ExtenderProviderStore<TableCell>(null));
        }

        [Fact]
        public void Borders_are_equal_by_width_colour_and_radius()
        {
            Assert.True(new Border(1, Color.Red) == new Border(1, Color.Red));
            // The same width and colour with a different radius makes the borders unequal.
            Assert.False(new Border(1, Color.Red) == new Border(1, Color.Red, new BorderRadius(4)));
            Assert.NotEqual(new Border(2, Color.Red), new Border(1, Color.Red));
            Assert.Equal(Border.Default(), Border.Empty);
            // Comparing with null through == gives false, not an exception.
            Assert.False(Border.Empty == null);
        }

        [Fact]
        public void Resources_hold_the_placeholder_images()
        {
            // Sizes only: the test checks that the images load from the resources with the
            // expected pixel dimensions.
            Assert.Equal(new Size(20, 20), Properties.Resources.hux_error_20x20.Size);
            Assert.Equal(new Size(16, 16), Properties.Resources.StatusBtn_LocalNormal.Size);
        }
    }

    /// <summary>
    /// Gathers all trace output into Text so tests can search it for logged lines.
    /// </summary>
    internal class StringListener : TraceListener
    {
        public string Text = "";
        public override void Write(string message) => Text += message;
        /// <summary>
        /// Ends each WriteLine with a bare newline, whatever the platform.
        /// </summary>
        public override void WriteLine(string message) => Text += message + "\n";
    }
}
