// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        Skin
    }
}
