// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a progress bar: its range and step.</summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int _maximum = 100;
        private int _minimum;
        private int _step = 10;

        public override string EditorTypeName => "ProgressBarControl";

        public int Maximum { get => _maximum; set => Set(ref _maximum, value, nameof(Maximum)); }

        public int Minimum { get => _minimum; set => Set(ref _minimum, value, nameof(Minimum)); }

        public int Step { get => _step; set => Set(ref _step, value, nameof(Step)); }
    }
}
