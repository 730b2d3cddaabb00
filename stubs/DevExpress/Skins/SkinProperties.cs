// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Skins
{
    /// <summary>Named values a skin carries besides its elements; a name it lacks gives an empty colour.</summary>
    public class SkinProperties
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Color GetColor(string name)
        {
            return _colors.TryGetValue(name, out var color) ? color : Color.Empty;
        }
    }
}
