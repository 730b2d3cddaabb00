// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Filtering
{
    public delegate void FilterControlEventHandler(object sender, FilterControlEventArgs e);
}
