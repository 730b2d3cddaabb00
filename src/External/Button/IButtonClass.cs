/*
 * Contract for controls with a readable and writable ButtonClass style.
 */
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.External.Button
{
    public interface IButtonClass
    {
        ButtonClass ButtonClass { get; set; }
    }
}
