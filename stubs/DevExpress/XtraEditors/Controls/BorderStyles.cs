// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>How a control's border is drawn; every style but NoBorder draws a one-pixel line.</summary>
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple,
        Flat,
        UltraFlat,
        Style3D
    }
}
