// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Data
{
    /// <summary>
    /// A column of data, known by the field it shows.
    /// </summary>
    public interface IDataColumnInfo
    {
        string FieldName { get; }
    }
}
