/*
 * Contract for a find control's label font, optional clear button size and tooltip reset.
 */
using System;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public interface IFindControl
    {
        Font LciFindLabelFont { get; set; }
        Nullable<Size> ClearButtonSize { get; set; }
        void ResetToolTip();
    }
}
