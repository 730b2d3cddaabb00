// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Skins
{
    /// <summary>Names the skin to draw with.</summary>
    public interface ISkinProvider
    {
        string SkinName { get; }
    }
}
