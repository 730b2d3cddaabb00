/*
 * Tests how the behaviour factory attaches style behaviours to controls and how switching the
 * shared skin manager's current skin restyles them and puts stored values back. Each test builds
 * controls, calls CreateBehaviorType on a form, strip or single control, changes properties
 * afterwards, then switches CurrentSkin and checks which values were replaced or restored. The
 * factory is built per test instance over the singleton skin manager, and Dispose sets the skin
 * back to Standard so each test starts from the same skin.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.CSMDIParent;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Controls.Widgets;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using VALNEVIK.Huxley.UI.API.Enums;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// The skin manager is one for the application: tests that switch it run one at a time.
    /// </summary>
    [Collection("Skin")]
    public class SkinFrameworkTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh factory, while the
        /// skin manager it wraps stays shared.
        /// </summary>
        private readonly HuxleyBehaviorFactory _factory = new HuxleyBehaviorFactory(
            HuxleySkinManager.Instance, new HuxleySkinFactory(HuxleySkinManager.Instance.SkinPalette), new SkinConfiguration());

        public void Dispose()
        {
            // Without this reset the last skin a test switched to would be the next test's
            // starting skin.
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Standard;
        }

        [Fact]
        public void One_call_on_a_form_gives_each_control_its_behaviour()
        {
            var form = new Form();
            var panel = new StaFlowLayoutPanel();
            var label = new StaLabel();
            var tiles = new TilePanel();
            panel.Controls.Add(label);
            form.Controls.Add(panel);
            form.Controls.Add(tiles);

            // The form itself gets no behaviour, and a TilePanel gets an empty behaviour typed for
            // it rather than null.
            Assert.Null(_factory.CreateBehaviorType(form));
            Assert.IsType<StaFlowLayoutPanelStyleBehavior>(_factory.CreateBehaviorType(panel));
            Assert.IsType<StaLabelStyleBehavior>(_factory.CreateBehaviorType(label));
            Assert.IsType<EmptyStyleBehaviour<TilePanel>>(_factory.CreateBehaviorType(tiles));
        }

        /// <summary>
        /// Reports IgnoreChildren as true; LookAndFeel is null because only the flag matters here.
        /// </summary>
        private class Aloof : Panel, DevExpress.LookAndFeel.ISupportLookAndFeel
        {
            public bool IgnoreChildren => true;
            public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel => null;
        }

        [Fact]
        public void The_walk_stops_below_a_component_that_ignores_its_children()
        {
            var form = new Form();
            var aloof = new Aloof();
            var hidden = new StaLabel();
            var shown = new StaLabel();
            aloof.Controls.Add(hidden);
            form.Controls.Add(aloof);
            form.Controls.Add(shown);
            _factory.CreateBehaviorType(form);

            var font = new Font(FontFamily.GenericSerif, 20);
            // Both labels hold the same font object, so after the reskin a replaced font shows
            // which label got a behaviour: only the one outside Aloof does.
            hidden.Font = shown.Font = font;
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Normal;

            Assert.Same(font, hidden.Font);
            Assert.NotSame(font, shown.Font);
        }

        [Fact]
        public void A_type_that_inherits_several_declarations_gets_the_behaviour_declared_for_it()
        {
            // Each of these types inherits more than one declared behaviour; the expected types
            // are the ones declared for these exact classes.
            Assert.IsType<SharedStaToolStripItemBehavior<StaToolStripButton>>(_factory.CreateBehaviorType(new StaToolStripButton()));
            Assert.IsType<ExtComboBoxBehavior>(_factory.CreateBehaviorType(new External.ExtComboBox()));
        }

        [Fact]
        public void Strips_hand_their_items_to_the_factory_and_a_reskin_restores_them()
        {
            var form = new Form();
            var save = new StaToolStripButton { Text = "Save", Padding = new Padding(3), ForeColor = Color.Navy };
            var strip = new StaToolStrip();
            strip.Items.Add(save);
            form.Controls.Add(strip);
            // The button is a ToolStripItem, not a Control, so it is reached only through the
            // strip during the walk from the form.
            _factory.CreateBehaviorType(form);

            save.Padding = new Padding(9);
            save.ForeColor = Color.Red;
            strip.ForeColor = Color.Red;
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Normal;

            // The reskin brings the item back to the values it had when the behaviour was
            // attached, Padding 3 and Navy, while the strip's red is replaced by the skin.
            Assert.Equal(new Padding(3), save.Padding);
            Assert.Equal(Color.Navy, save.ForeColor);
            Assert.NotEqual(Color.Red, strip.ForeColor);
        }

        [Fact]
        public void Company_file_button_swaps_its_images_hides_for_Unknown_and_a_reskin_puts_its_offset_back()
        {
            var button = new CusCompanyFileStatusStripDropDownButton { Text = "File" };
            var strip = new CusStatusStrip();
            strip.Items.Add(button);
            _factory.CreateBehaviorType(strip);
            // Kept to show that a file type change swaps the image.
            var local = button.ImageNormal;

            button.CompanyFileType = CompanyFileType.Network;
            Assert.NotSame(local, button.ImageNormal);
            Assert.Same(button.ImageNormal, button.Image);
            // Set to 2 so the Skinned reskin can be seen putting it back to 10.
            button.TextOffset = 2;
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Skinned;
            Assert.Equal(10, button.TextOffset);

            Assert.True(button.Available);
            button.CompanyFileType = CompanyFileType.Unknown;
            // Unknown hides the button through Available rather than removing it.
            Assert.False(button.Available);
        }

        [Fact]
        public void Editors_restyle_on_hover_focus_and_disabled_and_a_reskin_puts_their_look_back()
        {
            var palette = HuxleySkinManager.Instance.SkinPalette;
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Normal;
            // Linen is set before the behaviour is attached, so it is the stored original that the
            // Standard reskin brings back after the factory paints White.
            var edit = new External.ExtTextEdit { BackColor = Color.Linen };
            var other = new TextBox();
            using (UserInput.Host(edit, other))
            {
                // Focus starts on the other box so the editor begins in the Default state.
                UserInput.Focus(other);
                _factory.CreateBehaviorType(edit.FindForm());
                Assert.Equal(palette.White, edit.BackColor);

                // Mono raises MouseEnter from the X server's crossing events, not from a moved pointer message.
                typeof(Control).GetMethod("OnMouseEnter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(edit.MaskBox, new object[] { EventArgs.Empty });
                Assert.Equal(ControlState.Hover, edit.CurrentState);
                Assert.Equal(palette.NeutralWeakestAlt, edit.BackColor);

                // Focus goes to the inner MaskBox, and the editor's state follows it.
                UserInput.Focus(edit.MaskBox);
                Assert.Equal(ControlState.Focus, edit.CurrentState);
                UserInput.Focus(other);
                // Losing focus gives Default rather than Hover, though no MouseLeave was raised.
                Assert.Equal(ControlState.Default, edit.CurrentState);

                edit.Enabled = false;
                Assert.Equal(ControlState.Disabled, edit.CurrentState);
                // Disabled state uses the palette's disabled fore colour.
                Assert.Equal(palette.NeutralStrongestDisabled, edit.ForeColor);

                HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Standard;
                Assert.Equal(Color.Linen, edit.BackColor);
            }
        }

        [Fact]
        public void A_null_component_does_nothing()
        {
            // A null component returns null without throwing.
            Assert.Null(_factory.CreateBehaviorType(null));
        }

        [Fact]
        public void Switching_back_to_an_original_skin_restores_the_stored_originals()
        {
            var label = new StaLabel { AutoSize = false, MaximumSize = new Size(90, 20) };
            var font = label.Font;
            _factory.CreateBehaviorType(label);

            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Normal;
            label.Font = new Font(FontFamily.GenericSerif, 20);
            label.AutoSize = true;
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.v1;

            // Changes made under Normal are dropped on switching to v1, and the very font object
            // captured at attach time comes back, not an equal copy.
            Assert.Same(font, label.Font);
            Assert.False(label.AutoSize);
            Assert.Equal(new Size(90, 20), label.MaximumSize);
        }

        [Fact]
        public void Company_file_type_recolours_the_status_strip_and_survives_a_reskin()
        {
            var strip = new CusStatusStrip();
            _factory.CreateBehaviorType(strip);
            strip.CompanyFileType = CompanyFileType.CloudLive;
            // CloudLive sets a fixed back colour of 218, 235, 183.
            Assert.Equal(Color.FromArgb(218, 235, 183), strip.BackColor);

            strip.BackColor = Color.Red;
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Skinned;
            // The red set afterwards is overwritten on reskin, so the colour follows the file type
            // rather than the last value set.
            Assert.Equal(Color.FromArgb(218, 235, 183), strip.BackColor);
        }

        [Fact]
        public void A_blinky_made_under_a_skin_gets_its_tip_window_restored_on_each_reskin()
        {
            // The blinky is made while a skin other than Standard is active.
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Normal;
            var blinky = new CusBlinky(250);
            var font = blinky.TipWindow.TextFont;
            blinky.TipWindow.Width = 400;
            blinky.TipWindow.TextFont = new Font(FontFamily.GenericSerif, 20);

            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Skinned;
            // The test expects the width passed to the constructor, 250, to be what each reskin
            // restores.
            Assert.Equal(250, blinky.TipWindow.Width);
            Assert.Same(font, blinky.TipWindow.TextFont);
            blinky.Dispose();
        }

        [Fact]
        public void Component_state_restores_in_the_order_it_stored()
        {
            var order = "";
            var state = new ComponentState<Label>(new Label { Text = "a", Tag = "b" });
            // Store takes a getter and a setter and returns the state so calls chain; each setter
            // here appends the value it is given to order.
            state.Store(c => c.Text, (c, v) => order += v)
                 .Store(c => c.Tag, (c, v) => order += v);
            state.Restore();
            // Setters run in the order they were stored: Text "a" then Tag "b" give "ab".
            Assert.Equal("ab", order);
        }
    }
}
