/*
 * Drives an AbnInformation badge on a shown form the way a host wires it, with the field's text,
 * its warnings and their clearing routed to a CusBlinky through InjectAssociatedControl. Each test
 * builds the form with ShowForm, enters numbers through Leave and reads the tip's rows through
 * Hover. The first test runs against the register that AbnValidatorTests.StartRegister serves, and
 * the second runs without it, so its lookup fails. The third checks that RefreshInformation
 * requires InjectAssociatedControl first. Screen.PumpUntil waits for each result instead of
 * assuming it is there when Leave returns.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Abn;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Controls.External;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// The badge beside an ABN field, as a host sets it up: the field's warnings go to its blinky.
    /// AbnValidatorTests.StartRegister serves the register on the port tests/App.config names.
    /// </summary>
    public class AbnInformationTests
    {
        private Form _form;
        private ExtTextEdit _field;
        private TextBox _next;
        private AbnInformation _badge;
        private CusBlinky _blinky;

        private void ShowForm()
        {
            _form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), Size = new Size(420, 200) };
            _field = new ExtTextEdit { Name = "abn", Location = new Point(20, 20), Width = 120 };
            _badge = new AbnInformation { Location = new Point(150, 20) };
            _next = new TextBox { Location = new Point(20, 60) };
            _form.Controls.AddRange(new Control[] { _field, _badge, _next });
            _form.Show();
            // The pointer is parked well outside the form, which spans 100 to 520 across and 100
            // to 300 down, so no tip opens before Hover asks for one.
            Cursor.Position = new Point(1200, 1000);
            _blinky = new CusBlinky { ParentContainer = _form, BlinkStyle = ErrorBlinkStyle.NeverBlink };
            // The three delegates are how the badge reaches its host: one reads the number, one
            // hands a warning with its severity to the blinky, and one clears the field's warning.
            _badge.InjectAssociatedControl(_field, field => field.Text, (field, text, severity) => _blinky.SetMessage(field, severity, text), field => _blinky.Clear(field));
        }

        private void Close()
        {
            _blinky.Dispose();
            _form.Close();
        }

        private void Leave(string abn)
        {
            UserInput.Focus(_field);
            // Clearing first makes the typed number replace the one from the step before rather
            // than add to it.
            _field.Text = "";
            UserInput.Type(_field.MaskBox, abn);
            // Moving focus to the next box is what makes the field lose focus, so the badge looks
            // the number up.
            UserInput.Focus(_next);
        }

        /// <summary>The tip's rows as the pointer on the badge shows them.</summary>
        private string Hover()
        {
            // The point 18,10 in badge coordinates puts the pointer over the badge so its tip
            // opens.
            Cursor.Position = _badge.PointToScreen(new Point(18, 10));
            Assert.True(Screen.PumpUntil(() => _badge.TipWindow.Visible), "the tip shows");
            var text = string.Concat(_badge.TipWindow.ControlInfo.RichTexts.Select(row => row.Text));
            Cursor.Position = new Point(1200, 1000);
            // Hiding the tip and moving the pointer away means the next Hover waits for a fresh
            // tip instead of reading the one still open.
            _badge.TipWindow.Hide();
            return text;
        }

        [Fact]
        public void Leaving_the_field_shows_the_register_answer_as_a_badge_with_its_details_on_hover()
        {
            using (AbnValidatorTests.StartRegister())
            {
                ShowForm();
                Leave("12 856 015 628");
                Assert.True(Screen.PumpUntil(() => _badge.Visible));
                var details = Hover();
                Assert.Equal(SpecialColour.Green, _badge.TipWindow.ControlInfo.SpecialColour);
                Assert.Contains("12 856 015 628", details);
                Assert.Contains("Active", details);
                Assert.Contains("15 Mar 2004", details);
                Assert.Contains("HARBOUR LANE TRADING PTY LTD", details);

                Leave("34284389589");
                Assert.True(Screen.PumpUntil(() => _badge.Visible));
                Assert.Contains("Cancelled", Hover());
                Assert.Equal(SpecialColour.Amber, _badge.TipWindow.ControlInfo.SpecialColour);

                // Unknown to the register, and check digits that don't add up.
                foreach (var abn in new[] { "45123560235", "12856015629" })
                {
                    Leave(abn);
                    Assert.True(Screen.PumpUntil(() => _badge.Visible));
                    Assert.Equal("This ABN is invalid. Contact the supplier to confirm their details.", Hover());
                }

                // A number given while the one before is still looked up is looked up after it.
                _field.Text = "34284389589";
                _badge.RefreshInformation();
                _field.Text = "12856015628";
                _badge.RefreshInformation();
                Assert.True(Screen.PumpUntil(() => _badge.Visible));
                // Active rather than Cancelled shows the later number's answer is the one left on
                // the badge.
                Assert.Contains("Active", Hover());

                // Every lookup here got an answer from the register, so none of them should have
                // raised a warning on the field.
                Assert.False(_field.IsBlinkyVisible);
                Close();
            }
        }

        [Fact]
        public void With_the_register_down_the_field_gets_the_warning_instead_of_a_badge()
        {
            ShowForm();
            Leave("12856015628");
            Assert.True(Screen.PumpUntil(() => _field.IsBlinkyVisible));
            Assert.Equal("We couldn't check the ABN for you. Please try again later.", _blinky.GetMessage(_field));
            // A failed lookup shows as a warning on the field, and the badge stays hidden.
            Assert.False(_badge.Visible);

            // A short number asks nothing and leaves the badge hidden.
            Leave("1285601562");
            // There is nothing to wait for when no lookup is made, so a fixed pump gives any stray
            // update time to show before the badge is checked.
            Screen.Pump(300);
            Assert.False(_badge.Visible);

            // A disposed badge no longer hears the field.
            _badge.Dispose();
            Leave("12856015628");
            // After Dispose the badge has no tip window, and leaving the field again must not
            // bring one back.
            Assert.Null(_badge.TipWindow);
            Close();
        }

        [Fact]
        public void RefreshInformation_before_InjectAssociatedControl_throws()
        {
            var badge = new AbnInformation();
            // The badge is never given a field, so the call fails before any lookup.
            var error = Assert.Throws<Exception>(() => badge.RefreshInformation());
            Assert.Equal("Should call InjectAssociatedControl() before.", error.Message);
        }
    }
}
