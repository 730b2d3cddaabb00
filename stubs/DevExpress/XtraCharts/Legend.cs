// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// The legend on the right of the diagram, unless its Visibility is False: a marker and a name
    /// per series, or per point of a pie. Margins keep it from the chart's edge, Padding keeps its
    /// items from its own border, VerticalIndent separates the items. Direction lines the items up
    /// in a column or in a row.
    /// </summary>
    public class Legend
    {
        private DefaultBoolean _visibility;
        private LegendDirection _direction;

        internal Legend(ChartControl owner)
        {
            Owner = owner;
        }

        public DefaultBoolean Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                Owner.Invalidate();
            }
        }

        public LegendDirection Direction
        {
            get => _direction;
            set
            {
                _direction = value;
                Owner.Invalidate();
            }
        }

        public Font Font { get; set; } = new Font("Tahoma", 8.25f);

        public Size MarkerSize { get; set; } = new Size(12, 12);

        public int VerticalIndent { get; set; } = 2;

        public RectangleIndents Margins { get; } = new RectangleIndents(5);

        public RectangleIndents Padding { get; } = new RectangleIndents(2);

        internal ChartControl Owner { get; }
    }
}
