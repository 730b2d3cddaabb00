// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils.Drawing
{
    /// <summary>The named colours of the Office 2003 palette.</summary>
    public enum Office2003Color
    {
        Button1,
        Button2,
        Button1Hot,
        Button2Hot,
        Button2Pressed,
        Text,
        TextDisabled,
        Border,
        NavPaneBorderColor
    }
}
