// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// The columns and rows of a group in table mode.
    /// </summary>
    public class OptionsTableLayoutGroup
    {
        public Collection<ColumnDefinition> ColumnDefinitions { get; } = new Collection<ColumnDefinition>();

        public Collection<RowDefinition> RowDefinitions { get; } = new Collection<RowDefinition>();

        public ColumnDefinition AddColumn()
        {
            var column = new ColumnDefinition();
            ColumnDefinitions.Add(column);
            return column;
        }

        public RowDefinition AddRow()
        {
            var row = new RowDefinition();
            RowDefinitions.Add(row);
            return row;
        }
    }
}
