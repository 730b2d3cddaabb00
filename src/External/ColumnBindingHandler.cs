/*
 * Delegate type for handlers receiving ColumnBindingArgs.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public delegate void ColumnBindingHandler(object sender, ColumnBindingArgs e);
}
