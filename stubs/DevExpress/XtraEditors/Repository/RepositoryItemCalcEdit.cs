// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a calculator editor: a numeric mask and the decimals the calculator keeps (Precision).</summary>
    public class RepositoryItemCalcEdit : RepositoryItemPopupBase
    {
        private int _precision = 6;

        public RepositoryItemCalcEdit()
        {
            Mask.MaskType = MaskType.Numeric;
            CreateLookAndFeel();
        }

        public override string EditorTypeName => "CalcEdit";

        /// <summary>The decimals the calculator rounds its results to.</summary>
        public int Precision { get => _precision; set => Set(ref _precision, value < 0 ? 0 : value, nameof(Precision)); }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemCalcEdit source && source != this)
            {
                Precision = source.Precision;
            }
        }

        /// <summary>Sets up the look-and-feel of the settings; called once, when they are made.</summary>
        protected virtual void CreateLookAndFeel()
        {
        }
    }
}
