// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors
{
    /// <summary>
    /// How a label sizes itself to its text: Default and Horizontal widen it to one line,
    /// Vertical wraps the text in its width and grows its height, None leaves its size alone.
    /// </summary>
    public enum LabelAutoSizeMode
    {
        Default,
        None,
        Horizontal,
        Vertical
    }
}
