/*
 * Contract for a control holding an IconType, with a change event.
 */
using System;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public interface IIconTypeControl
    {
        IconType IconType { get; set; }
        event EventHandler IconTypeChanged;
    }
}
