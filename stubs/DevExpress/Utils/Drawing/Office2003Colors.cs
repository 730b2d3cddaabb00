// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    /// <summary>The Office 2003 palette, taken from the system colours.</summary>
    public class Office2003Colors
    {
        private readonly Dictionary<Office2003Color, Color> _colors = new Dictionary<Office2003Color, Color>
        {
            { Office2003Color.Button1, SystemColors.ControlLightLight },
            { Office2003Color.Button2, SystemColors.Control },
            { Office2003Color.Button1Hot, Color.FromArgb(255, 244, 204) },
            { Office2003Color.Button2Hot, Color.FromArgb(255, 214, 154) },
            { Office2003Color.Button2Pressed, Color.FromArgb(254, 145, 78) },
            { Office2003Color.Text, SystemColors.ControlText },
            { Office2003Color.TextDisabled, SystemColors.GrayText },
            { Office2003Color.Border, SystemColors.ControlDark },
            { Office2003Color.NavPaneBorderColor, SystemColors.Highlight }
        };

        public static Office2003Colors Default { get; } = new Office2003Colors();

        public Color this[Office2003Color color] => _colors[color];
    }
}
