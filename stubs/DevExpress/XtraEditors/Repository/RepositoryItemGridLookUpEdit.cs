// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of a look-up editor whose list is a grid view: the list (DataSource), the
    /// field shown (DisplayMember) and the field the editor's value is (ValueMember).
    /// </summary>
    public class RepositoryItemGridLookUpEdit : RepositoryItemPopupBase
    {
        private GridView _view;

        public override string EditorTypeName => "GridLookUpEdit";

        /// <summary>The view the popup shows the list in.</summary>
        public GridView View
        {
            get => _view ?? (_view = CreateViewInstance());
            set => _view = value;
        }

        public object DataSource { get; set; }

        public string DisplayMember { get; set; } = string.Empty;

        public string ValueMember { get; set; } = string.Empty;

        public string NullText { get; set; } = string.Empty;

        /// <summary>The room around the text box inside the editor.</summary>
        public Padding MaskBoxPadding { get; set; }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemGridLookUpEdit source)
            {
                DataSource = source.DataSource;
                DisplayMember = source.DisplayMember;
                ValueMember = source.ValueMember;
                NullText = source.NullText;
                MaskBoxPadding = source.MaskBoxPadding;
                _view = source.View;
            }
        }

        /// <summary>The row of the list whose value field holds the value, or null.</summary>
        internal object FindRow(object value)
        {
            if (value == null || !(DataSource is System.Collections.IList list))
            {
                return null;
            }

            foreach (var row in list)
            {
                if (Equals(ReadField(row, ValueMember), value))
                {
                    return row;
                }
            }

            return null;
        }

        internal static object ReadField(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field))
            {
                return row;
            }

            return TypeDescriptor.GetProperties(row).Find(field, false)?.GetValue(row);
        }

        /// <summary>The text shown for a value: the display field of its row, or NullText.</summary>
        internal override string GetDisplayText(object value)
        {
            if (value == null)
            {
                return NullText;
            }

            var row = FindRow(value);
            return row == null ? Convert.ToString(value) : Convert.ToString(ReadField(row, DisplayMember));
        }

        protected virtual GridView CreateViewInstance()
        {
            return new GridView();
        }
    }
}
