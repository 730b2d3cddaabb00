// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraLayout
{
    /// <summary>How a group's items show their captions.</summary>
    public class OptionsItemText
    {
        public int TextToControlDistance { get; set; } = 5;
    }
}
