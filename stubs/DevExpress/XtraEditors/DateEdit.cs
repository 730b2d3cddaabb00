// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Globalization;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A date editor: typed text becomes the value through ParseEditValue and ExtractParsedValue,
    /// and the popup is a calendar whose picked day becomes the value.
    /// </summary>
    public class DateEdit : PopupBaseEdit
    {
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        public override string EditorTypeName => "DateEdit";

        /// <summary>The value as a date; DateTime.MinValue when there is none.</summary>
        public DateTime DateTime
        {
            get => EditValue is DateTime date ? date : DateTime.MinValue;
            set => EditValue = value;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemDateEdit();
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            return new PopupDateEditForm(this);
        }

        /// <summary>
        /// Turns the text (or value) of the arguments into a date: null stays null, a date is
        /// itself, a text that is no date gives DateTime.MinValue.
        /// </summary>
        protected virtual object ExtractParsedValue(ConvertEditValueEventArgs e)
        {
            if (e.Value == null || e.Value is DBNull)
            {
                return null;
            }

            if (e.Value is DateTime date)
            {
                return date;
            }

            var culture = Properties.Mask.Culture ?? CultureInfo.CurrentCulture;
            return DateTime.TryParse(Convert.ToString(e.Value, culture), culture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }

        /// <summary>Every text gives a value: ParseEditValue's when handled, else ExtractParsedValue's; a blank text with no date gives null.</summary>
        internal override bool TryParseText(string text, out object value)
        {
            var e = RaiseParseEditValue(text);
            value = e.Handled ? e.Value : ExtractParsedValue(e);
            if (value is DateTime date && date == DateTime.MinValue && string.IsNullOrWhiteSpace(text))
            {
                value = null;
            }

            return true;
        }
    }
}
