/*
 * Skinned button painter that picks skin images by button class. The skin's button image strip is
 * read as consecutive groups of six state images, one group per ButtonClass value, and the owner's
 * class selects the group.
 */
using System;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.External.Button
{
    public class ExtSimpleButtonPainter : SkinEditorButtonPainter
    {
        #region Helpers

        private const Int32 ButtonStates = 6;

        #endregion
        #region Ctor

        public ExtSimpleButtonPainter(ISkinProvider provider) : base(provider)
        {
        }

        /// <summary>
        /// _imageCount is set only here; the one-argument constructor leaves it zero, so the base
        /// index is used.
        /// </summary>
        public ExtSimpleButtonPainter(ISkinProvider provider, object owner) : this(provider)
        {
            _owner = owner as IButtonClass;
            SkinElement element = CommonSkins.GetSkin(Provider)[CommonSkins.SkinButton];
            _imageCount = element.Image.ImageCount;
        }

        #endregion

        #region Implementation
        protected override int CalcImageIndexCore(ObjectState state)
        {

            //Get the Button type
            int imageIndex = (int)GetClass() * (ButtonStates) + base.CalcImageIndexCore(state);

            // Example: class value 2 and base index 3 give 2*6+3 = 15; if the strip has 15 or
            // fewer images, the plain base index is returned instead.
            if (imageIndex < _imageCount)
            {
                return (imageIndex);
            }

            return base.CalcImageIndexCore(state);
        }

        #region Members
        private IButtonClass _owner;
        private int _imageCount;
        #endregion

        private ButtonClass GetClass()
        {
            // An owner that is null or not an IButtonClass counts as Primary.
            return _owner?.ButtonClass ?? ButtonClass.Primary;
        }

        #endregion

    }
}
