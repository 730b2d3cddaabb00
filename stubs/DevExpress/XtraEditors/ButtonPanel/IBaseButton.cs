// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraEditors.ButtonPanel
{
    /// <summary>A button of a button panel: its caption, image and whether it shows.</summary>
    public interface IBaseButton
    {
        string Caption { get; }

        ImageOptions ImageOptions { get; }

        bool Visible { get; }
    }
}
