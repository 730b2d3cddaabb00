// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>A label shown on the argument axis at the argument AxisValue, in place of the argument.</summary>
    public class CustomAxisLabel
    {
        public CustomAxisLabel(string name, object axisValue)
        {
            Name = name;
            AxisValue = axisValue;
        }

        public string Name { get; set; }

        public object AxisValue { get; set; }
    }
}
