// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraTab.Registrator
{
    /// <summary>
    /// The paint styles tab controls look up by their PaintStyleName. A style added under a name
    /// already held replaces the one held.
    /// </summary>
    public class PaintStyleCollection
    {
        private readonly List<BaseViewInfoRegistrator> _styles = new List<BaseViewInfoRegistrator>();

        public static PaintStyleCollection DefaultPaintStyles { get; } = CreateDefault();

        /// <summary>The style of that name, or null.</summary>
        public BaseViewInfoRegistrator this[string name] =>
            _styles.FirstOrDefault(s => string.Equals(s.ViewName, name, StringComparison.OrdinalIgnoreCase));

        public void Add(BaseViewInfoRegistrator style)
        {
            _styles.RemoveAll(s => string.Equals(s.ViewName, style.ViewName, StringComparison.OrdinalIgnoreCase));
            _styles.Add(style);
        }

        private static PaintStyleCollection CreateDefault()
        {
            var styles = new PaintStyleCollection();
            styles.Add(new SkinViewInfoRegistrator());
            return styles;
        }
    }
}
