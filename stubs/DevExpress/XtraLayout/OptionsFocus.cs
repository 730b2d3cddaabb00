// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraLayout
{
    /// <summary>
    /// Focus settings of a layout control.
    /// </summary>
    public class OptionsFocus
    {
        /// <summary>
        /// When set, the controls' tab order follows the order of their items.
        /// </summary>
        public bool EnableAutoTabOrder { get; set; } = true;
    }
}
