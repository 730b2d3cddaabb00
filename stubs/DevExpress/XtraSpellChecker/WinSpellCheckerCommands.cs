// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraSpellChecker
{
    /// <summary>Changes the misspelled word into a suggestion.</summary>
    public class WinSpellCheckerChangeCommand : SpellCheckerCommand
    {
        internal WinSpellCheckerChangeCommand(SpellChecker spellChecker, string word, int start, string suggestion)
            : base(spellChecker, word, start)
        {
            Suggestion = suggestion;
        }

        public string Suggestion { get; }

        public override string Caption => Suggestion;

        public override void DoCommand()
        {
            SpellChecker.ReplaceWord(Start, Word, Suggestion);
        }
    }

    /// <summary>Leaves the word, and every other use of it, alone from now on.</summary>
    public class WinSpellCheckerIgnoreAllCommand : SpellCheckerCommand
    {
        internal WinSpellCheckerIgnoreAllCommand(SpellChecker spellChecker, string word, int start)
            : base(spellChecker, word, start)
        {
        }

        public override string Caption => "Ignore All";

        public override void DoCommand()
        {
            SpellChecker.IgnoreAll(Word);
        }
    }

    /// <summary>Adds the word to the shared dictionaries.</summary>
    public class WinSpellCheckerAddToDictionaryCommand : SpellCheckerCommand
    {
        internal WinSpellCheckerAddToDictionaryCommand(SpellChecker spellChecker, string word, int start)
            : base(spellChecker, word, start)
        {
        }

        public override string Caption => "Add to Dictionary";

        public override void DoCommand()
        {
            SharedDictionaryStorage.AddWord(Word);
        }
    }
}
