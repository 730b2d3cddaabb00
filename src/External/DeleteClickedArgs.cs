namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Tells which row's delete cell was clicked.
    /// </summary>
    public class DeleteClickedArgs
    {
        public DeleteClickedArgs(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }
}
