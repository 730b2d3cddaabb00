namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A text control whose selection and undo state the clipboard commands read.
    /// </summary>
    public interface ICanCutCopyPasteUndo
    {
        int SelectionLength { get; set; }

        bool CanUndo { get; }
    }
}
