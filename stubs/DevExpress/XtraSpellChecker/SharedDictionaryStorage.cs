// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using WeCantSpell.Hunspell;

namespace DevExpress.XtraSpellChecker
{
    /// <summary>
    /// The dictionaries all spell checkers of the application share: a Hunspell dictionary per
    /// culture, read from the system's hunspell folder (en_AU.dic with en_AU.aff for en-AU, or
    /// else one of the same language), and the words added to them.
    /// </summary>
    public class SharedDictionaryStorage : Component
    {
        private static readonly Dictionary<string, WordList> Loaded = new Dictionary<string, WordList>();
        private static readonly HashSet<string> AddedWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The folder the dictionaries are read from.</summary>
        internal static string DictionaryFolder { get; set; } = "/usr/share/hunspell";

        /// <summary>Reads the culture's dictionary again; null when the folder has none for its language.</summary>
        internal static WordList Load(CultureInfo culture)
        {
            var name = culture.Name.Replace('-', '_');
            var files = Directory.Exists(DictionaryFolder) ? Directory.GetFiles(DictionaryFolder, "*.dic") : new string[0];
            var file = files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                       ?? files.OrderBy(f => f).FirstOrDefault(f => Path.GetFileName(f).StartsWith(culture.TwoLetterISOLanguageName + "_", StringComparison.OrdinalIgnoreCase));
            var words = file == null ? null : WordList.CreateFromFiles(file);
            Loaded[culture.Name] = words;
            return words;
        }

        internal static WordList Find(CultureInfo culture)
        {
            return Loaded.TryGetValue(culture.Name, out var words) ? words : null;
        }

        internal static void AddWord(string word)
        {
            AddedWords.Add(word);
        }

        internal static bool IsAdded(string word)
        {
            return AddedWords.Contains(word);
        }
    }
}
