/*
 * Public enum of eight button styles, from Primary to the CommandCentre variants.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public enum ButtonClass
    {
        Primary,
        Secondary,
        Brand,
        Danger,
        Ghost,
        Link,
        CommandCentre,
        CommandCentreSecondary        
    }
}
