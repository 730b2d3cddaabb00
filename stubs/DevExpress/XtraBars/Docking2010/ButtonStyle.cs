// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraBars.Docking2010
{
    /// <summary>How a panel button acts: the stand-in's buttons are push buttons.</summary>
    public enum ButtonStyle
    {
        PushButton
    }
}
