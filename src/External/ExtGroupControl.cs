using DevExpress.XtraEditors;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// The suite's group box (a panel with a caption bar) as a distinct type, so that its style
    /// behaviour can target it.
    /// </summary>
    public class ExtGroupControl : GroupControl
    {
    }
}
