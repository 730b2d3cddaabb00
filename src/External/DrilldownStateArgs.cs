namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Asks how a row's drill-down shows; it is Enabled unless a handler says otherwise.
    /// </summary>
    public class DrilldownStateArgs
    {
        public DrilldownStateArgs(object row)
        {
            Row = row;
        }

        public object Row { get; }

        public DrillDownState DrillDownState { get; set; } = DrillDownState.Enabled;
    }
}
