/*
 * Tests a spell checker tied to a host form that loads its dictionary when built. The test class
 * adds two note boxes, one checked as you type and one not, and shows the host under the en-AU UI
 * culture, restoring the caller's culture in Dispose. The tests answer the modal spelling dialog
 * from the Idle event, check which control the checker follows as focus moves, read the commands
 * offered at a point and in an editor's context menu, and check a culture that finds nothing
 * misspelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraSpellChecker;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>A text box that says whether it is checked as the user types.</summary>
    public class NoteBox : TextBox, IStandardSpellCheckerOptions
    {
        /// <summary>
        /// On by default; the second box turns it off to show the checker passing it over.
        /// </summary>
        public bool CheckSpellingAsYouType { get; set; } = true;
    }

    /// <summary>A host window that checks spelling, as the library asks its host for.</summary>
    public class SpellingHost : Form, ISpellCheckerForm
    {
        public readonly ExtSpellChecker Checker = new ExtSpellChecker();

        public SpellingHost()
        {
            Checker.ParentContainer = this;
            // The host is ready to check as soon as it is constructed, so the UI culture must be
            // set before construction.
            Checker.LoadDictionary();
        }

        public void CheckSpelling(Control container) => Checker.Check(container);

        public List<SpellCheckerCommand> GetSpellCheckRulesAtPoint(Point pos) => Checker.GetCommandsByPoint(pos);

        public string CheckSpelling(string textToCheck, out bool checkingComplete)
        {
            // Checks a string by placing it in a throwaway box and returning the box's text
            // afterwards; checkingComplete is always set true.
            var box = new NoteBox { Text = textToCheck };
            Checker.Check(box);
            checkingComplete = true;
            return box.Text;
        }

        public void ShowOptions()
        {
        }
    }

    public class SpellCheckerTests : IDisposable
    {
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentUICulture;
        private readonly SpellingHost _host;
        private readonly NoteBox _notes = new NoteBox { Text = "We recieve the colour samples", Width = 300 };
        private readonly NoteBox _plain = new NoteBox { Text = "Teh end", CheckSpellingAsYouType = false, Top = 40 };

        public SpellCheckerTests()
        {
            // Set before the host is built, since its constructor loads the dictionary; under
            // en-AU "colour" passes and "recieve" does not.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-AU");
            _host = new SpellingHost();
            _host.Controls.AddRange(new Control[] { _notes, _plain });
            _host.Show();
            // Lets the shown form handle its pending messages before a test runs.
            Application.DoEvents();
        }

        public void Dispose()
        {
            _host.Close();
            Thread.CurrentThread.CurrentUICulture = _culture;
        }

        [Fact]
        public void Spell_checker_shows_a_misspelled_word_with_suggestions_and_changes_it()
        {
            var seen = new List<string>();
            // Check shows a modal dialog and blocks, so the test acts on the dialog from Idle
            // while that dialog's loop runs; Idle also fires when no dialog is open, hence the
            // early return.
            void Answer(object sender, EventArgs e)
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "SpellingForm");
                if (dialog == null)
                {
                    return;
                }

                seen.Add(dialog.Controls["lblWord"].Text);
                var suggestions = (ListBox)dialog.Controls["lstSuggestions"];
                suggestions.SelectedItem = "receive";
                ((Button)dialog.Controls["btnChange"]).PerformClick();
            }

            Application.Idle += Answer;
            try
            {
                _host.CheckSpelling(_notes);
            }
            finally
            {
                // Unhooked in finally so a failing check does not leave the handler running in
                // later tests.
                Application.Idle -= Answer;
            }

            // Exactly one dialog is answered, for "recieve", and "colour" is accepted.
            Assert.Equal(new[] { "Not in dictionary: recieve" }, seen);
            Assert.Equal("We receive the colour samples", _notes.Text);
        }

        [Fact]
        public void Spell_checker_follows_each_control_check_as_you_type_and_offers_commands_at_a_point()
        {
            UserInput.Focus(_plain);
            // The second box has checking as you type off, so focusing it leaves EditControl null.
            Assert.Null(_host.Checker.EditControl);
            UserInput.Focus(_notes);
            Assert.Same(_notes, _host.Checker.EditControl);

            // Index 5 falls inside "recieve" (characters 3 to 9), and index 17 falls inside
            // "colour" (15 to 20), which offers no commands.
            var commands = _host.GetSpellCheckRulesAtPoint(_notes.GetPositionFromCharIndex(5));
            Assert.Contains(commands.OfType<WinSpellCheckerChangeCommand>(), c => c.Suggestion == "receive" && c.Word == "recieve");
            Assert.Single(commands.OfType<WinSpellCheckerIgnoreAllCommand>());
            Assert.Empty(_host.GetSpellCheckRulesAtPoint(_notes.GetPositionFromCharIndex(17)));

            commands.OfType<WinSpellCheckerIgnoreAllCommand>().Single().DoCommand();
            // After Ignore All the misspelled word offers no commands.
            Assert.Empty(_host.GetSpellCheckRulesAtPoint(_notes.GetPositionFromCharIndex(5)));
        }

        [Fact]
        public void Editor_menu_offers_the_suggestions_for_the_word_under_the_pointer_and_Spelling()
        {
            var edit = new ExtTextEdit { Text = "We recieve it", Top = 80, Width = 200, CheckSpellingAsYouType = true };
            var menus = new MenuRecorder(HuxleyMenuManager.Default);
            edit.MenuManager = menus;
            _host.Controls.Add(edit);
            UserInput.Focus(edit.MaskBox);

            // Index 5 again falls inside "recieve" (3 to 9) in "We recieve it".
            UserInput.RightClick(edit.MaskBox, edit.MaskBox.GetPositionFromCharIndex(5));
            var captions = menus.Menu.Items.Select(i => i.Caption).ToList();
            Assert.Contains("receive", captions);
            Assert.Equal("Spelling", captions.Last());
            // Suggestions come before the editing commands such as Cut, and Spelling is last.
            Assert.True(captions.IndexOf("receive") < captions.IndexOf("Cut"));

            var receive = menus.Menu.Items.Single(i => i.Caption == "receive");
            UserInput.Choose(receive);
            Assert.Equal("We receive it", edit.Text);
        }

        [Fact]
        public void Culture_without_a_dictionary_finds_no_misspelled_words()
        {
            // A new host is built after the culture change so it loads for ja-JP; the misspelled
            // text comes back unchanged with complete true.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("ja-JP");
            var host = new SpellingHost();
            Assert.Equal("Teh end", host.CheckSpelling("Teh end", out var complete));
            Assert.True(complete);
        }
    }
}
