// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>A title, drawn centred above the diagram unless its Visibility is False.</summary>
    public class ChartTitle
    {
        private string _text = string.Empty;
        private DefaultBoolean _visibility;

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                Owner?.Invalidate();
            }
        }

        public DefaultBoolean Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                Owner?.Invalidate();
            }
        }

        internal ChartControl Owner { get; set; }
    }
}
