using DevExpress.XtraEditors;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// The suite's label as a distinct type, so that its style behaviour can target it.
    /// </summary>
    public class ExtLabelControl : LabelControl
    {
    }
}
