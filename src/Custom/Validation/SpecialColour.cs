/*
 * Public enum of special colours: None, Green and Amber.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom.Validation
{
    public enum SpecialColour
    {
        None,
        Green,
        Amber
    }
}
