// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of a spin editor. Spinning stays within MinValue..MaxValue; when both are
    /// 0 there is no limit.
    /// </summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal _maxValue;
        private decimal _minValue;

        public RepositoryItemSpinEdit()
        {
            Mask.MaskType = MaskType.Numeric;
        }

        public override string EditorTypeName => "SpinEdit";

        public decimal MaxValue { get => _maxValue; set => Set(ref _maxValue, value, nameof(MaxValue)); }

        public decimal MinValue { get => _minValue; set => Set(ref _minValue, value, nameof(MinValue)); }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemSpinEdit source && source != this)
            {
                MaxValue = source.MaxValue;
                MinValue = source.MinValue;
            }
        }

        internal decimal Increment => 1m;

        internal decimal Clamp(decimal value)
        {
            if (_maxValue == 0m && _minValue == 0m)
            {
                return value;
            }

            return value > _maxValue ? _maxValue : value < _minValue ? _minValue : value;
        }
    }
}
