/*
 * Contract that builds a Result piecewise from column prefixes, values, postfixes and new rows.
 */
namespace VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard
{
    public interface IResultBuilder
    {
        object Result { get; }
        void Initialize(CellFormatterValue formatterValue);
        void EndIteration();
        void AddColumnPrefix();
        void AddColumnValue(object value);
        void AddColumnPostfix();
        void AddNewRow();
    }
}
