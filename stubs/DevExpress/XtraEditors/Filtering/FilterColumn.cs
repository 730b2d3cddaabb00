// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>A field a filter editor's conditions can test: its name, caption and type.</summary>
    public abstract class FilterColumn
    {
        public abstract string FieldName { get; }

        public abstract string ColumnCaption { get; }

        public abstract Type ColumnType { get; }
    }
}
