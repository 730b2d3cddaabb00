using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;

namespace VALNEVIK.Huxley.UI.Framework.Skin.Definition.ComponentSkin
{
    /// <summary>
    /// The one component skin: under the original skins it leaves each control as its behaviour
    /// restored it; under the others it colours a control that has a state from the palette.
    /// </summary>
    public class PaletteComponentSkin : Skin.ComponentSkin
    {
        private readonly HuxleySkin _skin;
        private readonly SkinPalette _palette;

        public PaletteComponentSkin(HuxleySkin skin, SkinPalette palette)
        {
            _skin = skin;
            _palette = palette;
        }

        public override void Update(Component component)
        {
            // Nothing is changed under an original skin, or for any component that is not both a
            // Control and an IControlState.
            if (SkinPalette.IsOriginal(_skin) || !(component is IControlState stateful) || !(component is Control control))
            {
                return;
            }

            // Pressed and ReadOnly share colours. Any state not named here gets white on
            // NeutralStronger.
            switch (stateful.CurrentState)
            {
                case ControlState.Hover:
                    Paint(control, _palette.NeutralWeakestAlt, _palette.NeutralStronger);
                    break;
                case ControlState.Pressed:
                case ControlState.ReadOnly:
                    Paint(control, _palette.NeutralWeakest, _palette.NeutralStronger);
                    break;
                case ControlState.Disabled:
                    Paint(control, _palette.NeutralWeakest, _palette.NeutralStrongestDisabled);
                    break;
                default:
                    Paint(control, _palette.White, _palette.NeutralStronger);
                    break;
            }
        }

        /// <summary>
        /// Both colours are set every time, so each call replaces whatever the previous state
        /// applied.
        /// </summary>
        private static void Paint(Control control, Color backColor, Color foreColor)
        {
            control.BackColor = backColor;
            control.ForeColor = foreColor;
        }
    }
}
