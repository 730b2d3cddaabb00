/*
 * Draws the drop-down arrow for ToolStrip-class buttons that have a custom background. It picks a
 * glyph from the DropDownButton2 skin element's sprite strip by button class and state, and sizes
 * the arrow from the owner's DropDownArrowSize. ExtDropDownButtonViewInfo constructs it with the
 * owning button.
 */
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Skins;
using DevExpress.Utils;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Overridden buttonpainter for the ExtDropDownButton - to provide simple styling functionality
    /// </summary>
    /// <remarks>
    /// This drawing logic only affects the rendering of the dropdown arrow. 
    /// </remarks>
    internal class ExtDropDownButtonPainter : SkinEditorButtonPainter
    {
        /// <summary>
        /// Glyphs per button class in the sprite strip, so a class with value N starts at index
        /// N*6.
        /// </summary>
        private const int ButtonStates = 6;
        private ExtDropDownButton _owner;
        /// <summary>
        /// Image count of the skin glyph, read once at construction and used to keep the computed
        /// arrow index inside the strip.
        /// </summary>
        private int _spriteCount;

        public ExtDropDownButtonPainter(ISkinProvider provider)
            : base(provider)
        {
        }

        public ExtDropDownButtonPainter(ISkinProvider provider, object owner)
            : this(provider)
        {
            _owner = (owner as ExtDropDownButton);
            _spriteCount = CommonSkins.GetSkin(Provider)[CommonSkins.SkinDropDownButton2].Glyph.ImageCount;
        }

        protected override int CalcImageIndexCore(ObjectState state)
        {
            // Every class other than ToolStrip gets the fixed index 36 (6*6); ToolStrip uses the
            // base calculation.
            if (_owner.ButtonClass != DropDownButtonClass.ToolStrip)
            {
                return 6 * 6;
            }

            return base.CalcImageIndexCore(state);
        }

        protected override void DrawDropDownArrow(EditorButtonObjectInfoArgs ee, Rectangle dropDownArrowRect)
        {
            // Only the exact combination of hot, pressed and selected draws no arrow; each state
            // on its own still draws one.
            if (ee.State == (ObjectState.Hot | ObjectState.Pressed | ObjectState.Selected))
            {
                return;
            }

            SkinElement skinElement = CommonSkins.GetSkin(Provider)[CommonSkins.SkinDropDownButton2];
            int imageIndex = (int)_owner.ButtonClass * ButtonStates + CalcDropDownArrowGlyphIndex(ee.State);
            // For example, a class value of 2 and a state glyph index of 1 give 13. If the strip
            // holds only 12 images, the state-only index 1 is used instead.
            imageIndex = imageIndex >= _spriteCount ? CalcDropDownArrowGlyphIndex(ee.State) : imageIndex;

            ee.Graphics.DrawImage(skinElement.Glyph.GetImages().Images[imageIndex], dropDownArrowRect);
        }


        protected override Size CalcDropDownArrowSize(EditorButtonObjectInfoArgs e)
        {
            // The arrow always takes the owner's configured size, 22x22 unless changed.
            return _owner.DropDownArrowSize;
        }
    }
}
