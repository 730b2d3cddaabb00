// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraSpellChecker.Native;

namespace DevExpress.XtraSpellChecker
{
    /// <summary>
    /// Checks the words of text controls against the shared Hunspell dictionary of its culture
    /// (the current UI culture until LoadDictionaries names another). Check shows each misspelled
    /// word of a control in a dialog with its suggestions, and changes it on request. Once given a
    /// ParentContainer, each text control entered in it is handed to CheckAsYouType, which makes
    /// it EditControl; where ShouldUseCheckAsYouTypeMode says EditControl is checked as the user
    /// types, GetCommandsByPoint offers commands for its misspelled word under a point.
    /// </summary>
    public class SpellChecker : Component, ISpellChecker
    {
        private static readonly Regex Words = new Regex(@"[\p{L}']+");
        private readonly HashSet<string> _ignored = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private CultureInfo _culture;
        private Control _parentContainer;

        public Control EditControl { get; private set; }

        /// <summary>The container whose text controls are checked as the user types.</summary>
        public Control ParentContainer
        {
            get => _parentContainer;
            set
            {
                _parentContainer = value;
                if (value != null)
                {
                    Watch(value);
                }
            }
        }

        internal CultureInfo Culture => _culture ?? CultureInfo.CurrentUICulture;

        public virtual void Check(Control editControl)
        {
            var textBox = SpellCheckTextControllersManager.TextBoxOf(editControl);
            if (textBox == null)
            {
                return;
            }

            LoadDictionaries(Culture);
            var from = 0;
            Match word;
            while ((word = Misspelled(textBox.Text, from)) != null)
            {
                using (var dialog = new SpellingForm(word.Value, Suggest(word.Value)))
                {
                    var answer = dialog.ShowDialog(editControl.FindForm());
                    if (answer == DialogResult.Cancel)
                    {
                        return;
                    }

                    var replacement = word.Value;
                    if (answer == DialogResult.OK && dialog.Change != null)
                    {
                        replacement = dialog.Change;
                        ReplaceWord(word.Index, word.Value, replacement, editControl);
                    }
                    else if (dialog.IgnoreAll)
                    {
                        IgnoreAll(word.Value);
                    }

                    from = word.Index + replacement.Length;
                }
            }
        }

        /// <summary>The commands for the misspelled word under the point of EditControl: its suggestions, Ignore All and Add to Dictionary.</summary>
        public List<SpellCheckerCommand> GetCommandsByPoint(Point point)
        {
            var commands = new List<SpellCheckerCommand>();
            var textBox = SpellCheckTextControllersManager.TextBoxOf(EditControl);
            if (textBox == null || textBox.TextLength == 0 || !ShouldUseCheckAsYouTypeMode(EditControl))
            {
                return commands;
            }

            LoadDictionaries(Culture);
            var index = textBox.GetCharIndexFromPosition(point);
            var word = Words.Matches(textBox.Text).Cast<Match>().FirstOrDefault(w => index >= w.Index && index <= w.Index + w.Length);
            if (word == null || !IsMisspelled(word.Value))
            {
                return commands;
            }

            commands.AddRange(Suggest(word.Value).Select(s => (SpellCheckerCommand)new WinSpellCheckerChangeCommand(this, word.Value, word.Index, s)));
            commands.Add(new WinSpellCheckerIgnoreAllCommand(this, word.Value, word.Index));
            commands.Add(new WinSpellCheckerAddToDictionaryCommand(this, word.Value, word.Index));
            return commands;
        }

        protected virtual bool ShouldUseCheckAsYouTypeMode(Control fControl)
        {
            return true;
        }

        /// <summary>Attaches the checker to the control, which becomes EditControl.</summary>
        protected virtual void CheckAsYouType(Control fEditControl)
        {
            if (EditControl != fEditControl)
            {
                DisposeManager();
                EditControl = fEditControl;
            }
        }

        /// <summary>Whether LoadDictionaries reads the dictionary: when none is loaded for the culture yet.</summary>
        protected virtual bool ShouldLoadDictionaries()
        {
            return SharedDictionaryStorage.Find(Culture) == null;
        }

        /// <summary>Checks with the culture's dictionary from now on, reading it where ShouldLoadDictionaries says so.</summary>
        protected void LoadDictionaries(CultureInfo culture)
        {
            _culture = culture;
            if (ShouldLoadDictionaries())
            {
                SharedDictionaryStorage.Load(culture);
            }
        }

        /// <summary>Detaches the checker from EditControl.</summary>
        protected void DisposeManager()
        {
            EditControl = null;
        }

        internal bool IsMisspelled(string word)
        {
            var words = SharedDictionaryStorage.Find(Culture);
            return words != null && !_ignored.Contains(word) && !SharedDictionaryStorage.IsAdded(word) && !words.Check(word);
        }

        internal void IgnoreAll(string word)
        {
            _ignored.Add(word);
        }

        internal void ReplaceWord(int start, string word, string replacement, Control control = null)
        {
            var textBox = SpellCheckTextControllersManager.TextBoxOf(control ?? EditControl);
            var text = textBox?.Text ?? string.Empty;
            if (start + word.Length <= text.Length && string.CompareOrdinal(text, start, word, 0, word.Length) == 0)
            {
                textBox.Text = text.Substring(0, start) + replacement + text.Substring(start + word.Length);
            }
        }

        private Match Misspelled(string text, int from)
        {
            return Words.Matches(text).Cast<Match>().FirstOrDefault(w => w.Index >= from && IsMisspelled(w.Value));
        }

        private List<string> Suggest(string word)
        {
            return SharedDictionaryStorage.Find(Culture)?.Suggest(word).Take(5).ToList() ?? new List<string>();
        }

        private void Watch(Control container)
        {
            container.ControlAdded += (s, e) => Watch(e.Control);
            if (SpellCheckTextControllersManager.Default.IsClassRegistered(container.GetType()))
            {
                container.Enter += (s, e) => CheckAsYouType(container);
                return;
            }

            foreach (Control child in container.Controls)
            {
                Watch(child);
            }
        }

        /// <summary>The dialog that shows a misspelled word with its suggestions.</summary>
        private class SpellingForm : Form
        {
            private readonly ListBox _suggestions = new ListBox { Name = "lstSuggestions", Bounds = new Rectangle(10, 34, 200, 100) };

            public SpellingForm(string word, List<string> suggestions)
            {
                Name = "SpellingForm";
                Text = "Spelling";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(320, 150);
                Controls.Add(new Label { Name = "lblWord", Text = "Not in dictionary: " + word, Bounds = new Rectangle(10, 10, 300, 20) });
                _suggestions.Items.AddRange(suggestions.Cast<object>().ToArray());
                if (_suggestions.Items.Count > 0)
                {
                    _suggestions.SelectedIndex = 0;
                }

                Controls.Add(_suggestions);
                AddButton("btnChange", "&Change", 34, DialogResult.OK);
                AddButton("btnIgnore", "&Ignore", 62, DialogResult.Ignore);
                AddButton("btnIgnoreAll", "Ignore &All", 90, DialogResult.Ignore).Click += (s, e) => IgnoreAll = true;
                CancelButton = AddButton("btnCancel", "Cancel", 118, DialogResult.Cancel);
            }

            /// <summary>The suggestion chosen to change the word into.</summary>
            public string Change => _suggestions.SelectedItem as string;

            public bool IgnoreAll { get; private set; }

            private Button AddButton(string name, string text, int top, DialogResult result)
            {
                var button = new Button { Name = name, Text = text, Bounds = new Rectangle(220, top, 90, 24), DialogResult = result };
                Controls.Add(button);
                return button;
            }
        }
    }
}
