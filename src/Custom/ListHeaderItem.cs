/*
 * Holds a list header's caption and width as a component hidden from the designer surface and
 * toolbox. Assigning either property a different value stores it and raises ItemChanged with event
 * data carrying this item. Assigning an equal value, or setting values through a constructor,
 * raises nothing.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom
{
  [System.ComponentModel.DesignTimeVisible(false)]
  [System.ComponentModel.ToolboxItem(false)]
  public class ListHeaderItem : System.ComponentModel.Component
  {

    //=========
    // Members
    //=========

    private string _text;
    private int _width;


    //========
    // Events
    //========

    // ItemChanged event
    public event ListHeaderEventHandler ItemChanged;

    // OnItemChanged
    protected void OnItemChanged(ListHeaderEventArgs e)
    {
      // With no subscribers, nothing is raised.
      if (ItemChanged != null)
        ItemChanged(this, e);
    }


    //==============
    // Constructors
    //==============

    // Default
    public ListHeaderItem()
    {
      _text = "Header";
      _width = 50;
    }

    // Text-Width
    public ListHeaderItem(string text, int width)
    {
      _text = text;
      _width = width;
    }


    //============
    // Properties
    //============

    // Text
    [System.ComponentModel.Category("Appearance"),
    System.ComponentModel.Browsable(true)]
    public string Text
    {
      get { return _text; }
      set
      {
        // Strings compare by value here, so re-assigning equal text raises no event.
        if (_text != value)
        {
          _text = value;
          ListHeaderEventArgs e = new ListHeaderEventArgs(this);
          OnItemChanged(e);
        }
      }
    }

    // Width
    [System.ComponentModel.Category("Appearance"),
    System.ComponentModel.Browsable(true)]
    public int Width
    {
      get { return _width; }
      set
      {
        if (_width != value)
        {
          _width = value;
          ListHeaderEventArgs e = new ListHeaderEventArgs(this);
          OnItemChanged(e);
        }
      }
    }
  }
}
