namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Tells that a row's check box changed, or that every row was checked or unchecked at once
    /// (then Row is null and IsAllRows is true).
    /// </summary>
    public class CheckedChangedArgs
    {
        public CheckedChangedArgs(object row)
        {
            Row = row;
        }

        public CheckedChangedArgs(object row, bool isAllRows, bool isChecked)
            : this(row)
        {
            IsAllRows = isAllRows;
            IsChecked = isChecked;
        }

        public object Row { get; }

        public bool IsAllRows { get; }

        public bool IsChecked { get; }
    }
}
