// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column of a tree list: the record field it shows, under its caption.</summary>
    public class TreeListColumn : Component
    {
        private string _caption;

        public string FieldName { get; set; }

        public string Caption
        {
            get => _caption ?? FieldName;
            set => _caption = value;
        }

        public int Width { get; set; } = 120;

        public bool Visible { get; set; } = true;

        public TreeList TreeList { get; internal set; }
    }
}
