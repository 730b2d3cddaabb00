// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>A named list of colours; an index past its end gives no entry (null).</summary>
    public class Palette
    {
        private readonly List<PaletteEntry> _entries;

        public Palette(string name, params PaletteEntry[] entries)
        {
            Name = name;
            _entries = new List<PaletteEntry>(entries);
        }

        public string Name { get; }

        public int Count => _entries.Count;

        public PaletteEntry this[int index] => index >= 0 && index < _entries.Count ? _entries[index] : null;

        /// <summary>The colour for the index-th item, going round the palette.</summary>
        internal Color ColorAt(int index)
        {
            return Count == 0 ? Color.SteelBlue : _entries[index % Count].Color;
        }
    }
}
