// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraLayout
{
    /// <summary>How a layout control draws its items.</summary>
    public class OptionsView
    {
        public bool UseSkinIndents { get; set; } = true;
    }
}
