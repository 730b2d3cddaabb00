// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraSpellChecker
{
    /// <summary>What can be done about a misspelled word of a control, with the caption that offers it.</summary>
    public abstract class SpellCheckerCommand
    {
        protected SpellCheckerCommand(SpellChecker spellChecker, string word, int start)
        {
            SpellChecker = spellChecker;
            Word = word;
            Start = start;
        }

        public string Word { get; }

        public abstract string Caption { get; }

        internal SpellChecker SpellChecker { get; }

        /// <summary>Where the word starts in the checked control's text.</summary>
        internal int Start { get; }

        public abstract void DoCommand();
    }
}
