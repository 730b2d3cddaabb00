namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Tells which row's drill-down was clicked.
    /// </summary>
    public class DrilldownClickedArgs
    {
        public DrilldownClickedArgs(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }
}
