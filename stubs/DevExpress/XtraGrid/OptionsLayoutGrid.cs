// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid
{
    /// <summary>
    /// What a saved layout holds besides the columns (their order, widths, visibility, sorting
    /// and grouping, which it always holds): the data settings (the filter) and the view's
    /// options.
    /// </summary>
    public class OptionsLayoutGrid
    {
        public bool StoreDataSettings { get; set; } = true;

        public bool StoreVisualOptions { get; set; } = true;

        public void Assign(OptionsLayoutGrid options)
        {
            StoreDataSettings = options.StoreDataSettings;
            StoreVisualOptions = options.StoreVisualOptions;
        }
    }
}
