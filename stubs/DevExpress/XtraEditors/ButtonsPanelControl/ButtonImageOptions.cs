// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraEditors.ButtonsPanelControl
{
    /// <summary>The image of a button of a button panel.</summary>
    public class ButtonImageOptions : ImageOptions
    {
    }
}
