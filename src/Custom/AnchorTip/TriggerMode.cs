/*
 * Public enum with two trigger modes, Enter and Click.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom.AnchorTip
{
    public enum TriggerMode
    {
        Enter,
        Click,
    }
}
