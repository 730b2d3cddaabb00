// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The choices of a radio group, in display order.</summary>
    public class RadioGroupItemCollection : ObservableCollection<RadioGroupItem>
    {
    }
}
