/*
 * Contract exposing a ComponentCollection through a Components property.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public interface IComponentCollection
    {
        ComponentCollection Components { get; }
    }
}
