namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A row a grid's check-box column can tick; a read-only row keeps its state.
    /// </summary>
    public interface IUICheckable
    {
        bool Checked { get; set; }

        bool ReadOnly { get; }
    }
}
