// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>
    /// Draws a button from the frames of the skin's Button element and its drop-down arrow from
    /// the frames of the DropDownButton2 glyph. The frame for a state comes from
    /// CalcImageIndexCore; an index outside the strip falls back to the plain state frame.
    /// </summary>
    public class SkinEditorButtonPainter : EditorButtonPainter
    {
        public SkinEditorButtonPainter(ISkinProvider provider)
        {
            Provider = provider;
        }

        public ISkinProvider Provider { get; }

        public override void DrawObject(EditorButtonObjectInfoArgs e)
        {
            var images = CommonSkins.GetSkin(Provider)[CommonSkins.SkinButton].Image.GetImages().Images;
            var index = CalcImageIndexCore(e.State);
            if (index < 0 || index >= images.Count)
            {
                index = StateIndex(e.State);
            }

            e.Graphics.DrawImage(images[index], e.Bounds);
        }

        /// <summary>The frame of the Button element for a state.</summary>
        protected virtual int CalcImageIndexCore(ObjectState state)
        {
            return StateIndex(state);
        }

        protected virtual void DrawDropDownArrow(EditorButtonObjectInfoArgs e, Rectangle dropDownArrowRect)
        {
            var glyph = CommonSkins.GetSkin(Provider)[CommonSkins.SkinDropDownButton2].Glyph.GetImages().Images[CalcDropDownArrowGlyphIndex(e.State)];
            var size = glyph.Size;
            var target = new Rectangle(dropDownArrowRect.X + (dropDownArrowRect.Width - size.Width) / 2, dropDownArrowRect.Y + (dropDownArrowRect.Height - size.Height) / 2, size.Width, size.Height);
            e.Graphics.DrawImage(glyph, target);
        }

        protected virtual Size CalcDropDownArrowSize(EditorButtonObjectInfoArgs e)
        {
            return new Size(16, 16);
        }

        /// <summary>The frame of the drop-down glyph for a state.</summary>
        protected int CalcDropDownArrowGlyphIndex(ObjectState state)
        {
            return StateIndex(state);
        }

        internal override Size GetDropDownArrowSize(EditorButtonObjectInfoArgs e)
        {
            return CalcDropDownArrowSize(e);
        }

        internal override void DrawArrow(EditorButtonObjectInfoArgs e, Rectangle arrowRect)
        {
            DrawDropDownArrow(e, arrowRect);
        }

        /// <summary>Frames: 0 normal, 1 hot, 2 pressed, 3 disabled, 4 selected.</summary>
        private static int StateIndex(ObjectState state)
        {
            if ((state & ObjectState.Disabled) != 0) return 3;
            if ((state & ObjectState.Pressed) != 0) return 2;
            if ((state & ObjectState.Hot) != 0) return 1;
            if ((state & ObjectState.Selected) != 0) return 4;
            return 0;
        }
    }
}
