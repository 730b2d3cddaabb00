// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of a date editor: a DateTime mask ("d"), the value shown as empty (NullDate)
    /// and whether its calendar offers Clear.
    /// </summary>
    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        private object _nullDate;
        private bool _showClear = true;

        public RepositoryItemDateEdit()
        {
            Mask.MaskType = MaskType.DateTime;
            Mask.EditMask = "d";
            DisplayFormat.FormatType = FormatType.DateTime;
            DisplayFormat.FormatString = "d";
        }

        public override string EditorTypeName => "DateEdit";

        /// <summary>A value shown as empty text, besides null.</summary>
        public object NullDate { get => _nullDate; set => Set(ref _nullDate, value, nameof(NullDate)); }

        /// <summary>The calendar offers Clear, which sets the value to null.</summary>
        public bool ShowClear { get => _showClear; set => Set(ref _showClear, value, nameof(ShowClear)); }

        public DefaultBoolean VistaDisplayMode { get; set; }

        /// <summary>The settings of the time part of the Vista calendar.</summary>
        public RepositoryItemButtonEdit VistaTimeProperties { get; } = new RepositoryItemButtonEdit();

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemDateEdit source && source != this)
            {
                NullDate = source.NullDate;
                ShowClear = source.ShowClear;
                VistaDisplayMode = source.VistaDisplayMode;
            }
        }

        internal override string GetDisplayText(object value)
        {
            return value != null && Equals(value, _nullDate) ? string.Empty : base.GetDisplayText(value);
        }
    }
}
