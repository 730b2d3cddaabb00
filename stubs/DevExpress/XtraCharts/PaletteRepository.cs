// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// The palettes a chart can draw with, by name; a name never added throws. It starts with the
    /// one built-in palette the project names, "Concourse", in plain colours.
    /// </summary>
    public class PaletteRepository : Dictionary<string, Palette>
    {
        internal const string Concourse = "Concourse";

        internal PaletteRepository()
        {
            Add(Concourse, new Palette(Concourse,
                new PaletteEntry(Color.FromArgb(91, 155, 213)), new PaletteEntry(Color.FromArgb(237, 125, 49)),
                new PaletteEntry(Color.FromArgb(165, 165, 165)), new PaletteEntry(Color.FromArgb(255, 192, 0)),
                new PaletteEntry(Color.FromArgb(68, 114, 196)), new PaletteEntry(Color.FromArgb(112, 173, 71))));
        }
    }
}
