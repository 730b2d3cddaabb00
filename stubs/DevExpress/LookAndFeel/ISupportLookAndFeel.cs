// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.LookAndFeel
{
    /// <summary>A control or item with its own look-and-feel settings.</summary>
    public interface ISupportLookAndFeel
    {
        bool IgnoreChildren { get; }

        UserLookAndFeel LookAndFeel { get; }
    }
}
