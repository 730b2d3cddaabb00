// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The kind of glyph an editor button shows.</summary>
    public enum ButtonPredefines
    {
        Combo
    }
}
