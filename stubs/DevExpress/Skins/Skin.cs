// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;

namespace DevExpress.Skins
{
    /// <summary>A named set of skin elements, made plain on first use.</summary>
    public class Skin
    {
        private readonly Dictionary<string, SkinElement> _elements = new Dictionary<string, SkinElement>();

        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public SkinProperties Properties { get; } = new SkinProperties();

        public SkinElement this[string elementName]
        {
            get
            {
                if (!_elements.TryGetValue(elementName, out var element))
                {
                    element = new SkinElement(elementName);
                    _elements[elementName] = element;
                }

                return element;
            }
        }
    }
}
