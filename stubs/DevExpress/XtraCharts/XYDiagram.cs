// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// A diagram with an argument axis (X) and a value axis (Y). Rotated puts the arguments down
    /// the left side and the values along the bottom, so bars lie horizontally.
    /// </summary>
    public class XYDiagram : Diagram, ISupportInitialize
    {
        public Axis AxisX { get; } = new Axis();

        public Axis AxisY { get; } = new Axis();

        public XYDiagramPane DefaultPane { get; } = new XYDiagramPane();

        public bool Rotated { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
