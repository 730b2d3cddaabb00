// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Skins
{
    /// <summary>The frames of a skin image, by index.</summary>
    public class SkinImageFrames
    {
        internal SkinImageFrames(List<Image> images)
        {
            Images = images.AsReadOnly();
        }

        public IReadOnlyList<Image> Images { get; }
    }
}
