/*
 * Public enum of two drop-down button styles: Primary and ToolStrip.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public enum DropDownButtonClass
    {
        Primary,
        ToolStrip
    }
}
