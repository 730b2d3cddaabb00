/*
 * Checks the validation blinky: the icon it paints beside a field, the tip window it pops or shows
 * on hover, and the state it writes into an IQAControl field. Also checks the threshold rules of
 * BlinkyTipBehavior. Each ValidationTipTests test builds its own form, field and blinky with
 * ShowForm, tears them down with Close, and reads results as screen pixels. Solid icon colours let
 * one pixel tell which icon shows, and the tip's gradient colour tells its severity. Short pumps
 * stay under the configured close delay, so a popped tip is still open when checked.
 */
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// tests/App.config: only Warning tips pop by themselves, and close after 400 ms.
    /// </summary>
    public class ValidationTipTests
    {
        /// <summary>
        /// A text box carrying the IQAControl properties, so tests can read what the blinky records
        /// about the field.
        /// </summary>
        private class QATextBox : TextBox, IQAControl
        {
            public string QAControlTag { get; set; }
            public bool QAUseNameAsTag { get; set; }
            public bool IsBlinkyVisible { get; set; }
            public int BlinkyType { get; set; }
            public string BlinkyMessage { get; set; }
            public QAControlName QAControlType => QAControlName.QAControlName_NONE;
        }

        private Form _form;
        private QATextBox _field;
        private CusBlinky _blinky;

        /// <summary>
        /// Called by each test, on its own thread: Mono's windows belong to the thread that made them.
        /// </summary>
        private void ShowForm()
        {
            _form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), Size = new Size(420, 200) };
            _field = new QATextBox { Name = "amount", Location = new Point(20, 20), Width = 100 };
            _form.Controls.Add(_field);
            _form.Show();
            // The pointer starts away from the icon, which it would keep showing, and from where
            // other tests' forms were.
            Cursor.Position = new Point(1200, 1000);
            // NeverBlink keeps the icon steadily drawn for pixel reads. The solid red and lime
            // icons let a single pixel tell the warning icon from the information icon.
            _blinky = new CusBlinky
            {
                ParentContainer = _form,
                BlinkStyle = ErrorBlinkStyle.NeverBlink,
                WarningIcon = Screen.Solid(Color.Red),
                InformationIcon = Screen.Solid(Color.Lime)
            };
        }

        /// <summary>
        /// The blinky goes before its form, as a form's components do: Mono would not tell the
        /// icon windows that the form took them along.
        /// </summary>
        private void Close()
        {
            _blinky.Dispose();
            _form.Close();
        }

        /// <summary>
        /// Screen point 12 pixels right of the field's right edge, at its vertical middle. With the
        /// field at x 20 and width 100, that is client point (132, 20 + height / 2) before
        /// conversion.
        /// </summary>
        private Point IconCentre => _form.PointToScreen(new Point(_field.Right + 5 + 7, _field.Top + _field.Height / 2));

        /// <summary>
        /// A point low in the tip's inner panel, where its gradient is strongest.
        /// </summary>
        private Color TipColour => Screen.Pixel(new Point(_blinky.TipWindow.Left + 60, _blinky.TipWindow.Bottom - 5));

        [Fact]
        public void SetMessage_shows_the_icon_and_pops_the_tip_and_Clear_takes_both_away()
        {
            ShowForm();
            _blinky.SetMessage(_field, Severity.Warning, "Too large");
            // 200 ms is shorter than the 400 ms auto-close, so the popped tip is still open for
            // the checks.
            Screen.Pump(200);

            Assert.Equal(Color.Red.ToArgb(), Screen.Pixel(IconCentre).ToArgb());
            Assert.True(_blinky.TipWindow.Visible);
            Assert.True(TipColour.R > 240 && TipColour.B < 120, "a yellow tip, not " + TipColour);
            Assert.True(_field.IsBlinkyVisible);
            // BlinkyType holds the severity as an int and goes back to -1 once the field is
            // cleared.
            Assert.Equal((int)Severity.Warning, _field.BlinkyType);
            Assert.Equal("Too large", _field.BlinkyMessage);

            _blinky.Clear(_field);
            Screen.Pump(200);

            Assert.False(_blinky.TipWindow.Visible);
            Assert.NotEqual(Color.Red.ToArgb(), Screen.Pixel(IconCentre).ToArgb());
            // After Clear the message is an empty string, not null.
            Assert.Equal("", _blinky.GetMessage(_field));
            Assert.False(_field.IsBlinkyVisible);
            Assert.Equal(-1, _field.BlinkyType);
            Assert.Equal("", _field.BlinkyMessage);
            Close();
        }

        [Fact]
        public void A_tip_below_the_threshold_waits_for_the_pointer_and_shows_in_its_colours()
        {
            ShowForm();
            // Information is below the Warning threshold, so the tip stays closed until the
            // pointer rests on the icon.
            _blinky.SetMessage(_field, Severity.Information, "Rounded to cents");
            Screen.Pump(200);
            Assert.False(_blinky.TipWindow.Visible);

            Cursor.Position = IconCentre;
            Assert.True(Screen.PumpUntil(() => _blinky.TipWindow.Visible));
            // A further pump lets the tip paint before its colour is read.
            Screen.Pump(100);

            Assert.Equal("Information", _blinky.TipWindow.ControlInfoSeverity);
            // The information tip is bluish, against the yellow of the warning tip.
            Assert.True(TipColour.B > 200 && TipColour.R < 200, "a blue tip, not " + TipColour);
            Close();
        }

        [Fact]
        public void A_popped_tip_closes_itself_after_the_delay()
        {
            ShowForm();
            _blinky.SetMessage(_field, Severity.Warning, "Too large");
            // SetMessage pops the tip at once, with no pump needed.
            Assert.True(_blinky.TipWindow.Visible);

            // Closing is awaited for up to 2000 ms; auto-closing hides only the tip, and the
            // message stays.
            Assert.True(Screen.PumpUntil(() => !_blinky.TipWindow.Visible, 2000));
            Assert.Equal("Too large", _blinky.GetMessage(_field));
            Close();
        }

        [Fact]
        public void An_invisible_field_or_a_blinky_without_container_changes_nothing()
        {
            ShowForm();
            var hidden = new QATextBox { Name = "hidden", Visible = false };
            _form.Controls.Add(hidden);
            // Neither a hidden field nor a blinky without a ParentContainer records a message or
            // shows anything.
            _blinky.SetMessage(hidden, Severity.Error, "Required");
            new CusBlinky().SetMessage(_field, Severity.Error, "Required");

            Assert.Equal("", _blinky.GetMessage(hidden));
            Assert.False(hidden.IsBlinkyVisible);
            Assert.False(_field.IsBlinkyVisible);
            Assert.False(_blinky.TipWindow.Visible);
            Close();
        }
    }

    public class BlinkyTipBehaviorTests
    {
        [Fact]
        public void The_defaults_come_from_the_app_settings()
        {
            // The defaults read from the app settings are a Warning threshold, a 400 ms delay, and
            // auto-pop turned on.
            var behavior = new BlinkyTipBehavior();
            Assert.Equal(Severity.Warning, behavior.Severity);
            Assert.Equal(400, behavior.AutoCloseDelayMilliseconds);
            Assert.True(behavior.AutoPop);
        }

        /// <summary>
        /// Each row pairs a threshold with a severity and whether it pops. All pops Error,
        /// Information pops Warning but not Error, and Error pops Error.
        /// </summary>
        [Theory]
        [InlineData(Severity.All, Severity.Error, true)]
        [InlineData(Severity.Warning, Severity.Information, false)]
        [InlineData(Severity.Information, Severity.Warning, true)]
        [InlineData(Severity.Information, Severity.Error, false)]
        [InlineData(Severity.Error, Severity.Error, true)]
        public void The_threshold_decides_which_severities_pop(Severity threshold, Severity severity, bool pops)
        {
            Assert.Equal(pops, new BlinkyTipBehavior { Severity = threshold }.IsSeveritySupported(severity));
        }
    }
}
