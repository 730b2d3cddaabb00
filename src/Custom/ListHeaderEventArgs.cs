/*
 * Event data carrying the ListHeaderItem whose change is reported; the item is set once in the
 * constructor and only read afterwards.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom
{
	public class ListHeaderEventArgs : System.EventArgs
	{

		//=========
    // Members
    //=========

    private ListHeaderItem _item;


    //==============
    // Constructors
    //==============

    public ListHeaderEventArgs(ListHeaderItem item)
    {
      _item = item;
    }


    //============
    // Properties
    //============

    public ListHeaderItem Item
    {
      get { return _item; }
    }
	}
}
