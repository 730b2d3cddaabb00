// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors
{
    /// <summary>
    /// How a drop-down button shows its arrow: SplitButton (also Default) has a separate arrow
    /// part that opens the menu, Show opens the menu from the whole button, Hide has no arrow.
    /// </summary>
    public enum DropDownArrowStyle
    {
        Default,
        SplitButton,
        Show,
        Hide
    }
}
