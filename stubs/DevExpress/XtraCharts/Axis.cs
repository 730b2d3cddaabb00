// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>
    /// An axis of an XY diagram. On the value axis the labels show the tick values through the
    /// label's TextPattern and, when Logarithmic, the ticks are the powers of LogarithmicBase; on
    /// the argument axis the labels are the arguments, or the custom labels when there are any.
    /// Alignment puts the argument axis, its labels and its title on the near or far side of the pane.
    /// VisibleInPanesSerializable is kept; there is only the default pane.
    /// </summary>
    public class Axis
    {
        public AxisLabel Label { get; } = new AxisLabel();

        public CustomAxisLabelCollection CustomLabels { get; } = new CustomAxisLabelCollection();

        public Tickmarks Tickmarks { get; } = new Tickmarks();

        public GridLines GridLines { get; } = new GridLines();

        public WholeRange WholeRange { get; } = new WholeRange();

        public AxisTitle Title { get; } = new AxisTitle();

        public AxisAlignment Alignment { get; set; }

        public string VisibleInPanesSerializable { get; set; }

        public bool Logarithmic { get; set; }

        public double LogarithmicBase { get; set; } = 10;
    }
}
