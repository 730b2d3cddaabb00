/*
 * Delegate type for handlers receiving DeleteClickedArgs.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{    
    public delegate void DeleteColumnClickedEventHandler(object sender, DeleteClickedArgs e);
}
