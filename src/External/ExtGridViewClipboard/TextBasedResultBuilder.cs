/*
 * Accumulates clipboard text in one StringBuilder. Each Add call appends its configured string or
 * the given value, and Result returns everything appended so far. Initialize and EndIteration do
 * nothing here, but give subclasses hooks at the start and end of a copy.
 */
using System.Text;

namespace VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard
{
    public abstract class TextBasedResultBuilder : IResultBuilder
    {
        protected string NewLine { get; set; }

        protected string ColumnPostfix { get; set; }

        protected string ColumnPrefix { get; set; }

        private readonly StringBuilder _sb = new StringBuilder();

        protected TextBasedResultBuilder(string newLine, string colPrefix, string colPostfix)
        {
            NewLine = newLine;
            ColumnPostfix = colPostfix;
            ColumnPrefix = colPrefix;
        }

        protected StringBuilder Builder
        {
            get { return _sb; }
        }

        public virtual object Result
        {
            get { return _sb.ToString(); }
        }

        public virtual void AddColumnPrefix()
        {
            // A null prefix, as in the tab builder, appends nothing because StringBuilder.Append
            // ignores null.
            _sb.Append(ColumnPrefix);
        }

        public virtual void AddColumnValue(object value)
        {
            // A value that is not a string becomes null through the cast and adds nothing.
            _sb.Append(value as string);
        }

        public virtual void AddColumnPostfix()
        {
            _sb.Append(ColumnPostfix);
        }

        public virtual void AddNewRow()
        {
            _sb.Append(NewLine);
        }

        public virtual void Initialize(CellFormatterValue formatterValue)
        {
        }

        public virtual void EndIteration()
        {
        }
    }
}
