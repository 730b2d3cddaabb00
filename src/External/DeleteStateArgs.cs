namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Asks how a row's delete cell shows; it is Enabled unless a handler says otherwise. The
    /// state is named DrillDownState, as the grid reads it.
    /// </summary>
    public class DeleteStateArgs
    {
        public DeleteStateArgs(object row)
        {
            Row = row;
        }

        public object Row { get; }

        public DeleteState DrillDownState { get; set; } = DeleteState.Enabled;
    }
}
