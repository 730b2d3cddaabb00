// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>What the user may do with a column and its cells.</summary>
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;

        public bool AllowFocus { get; set; } = true;

        public bool AllowMove { get; set; } = true;

        public bool AllowSize { get; set; } = true;

        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowMerge { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;

        public bool AllowShowHide { get; set; } = true;

        /// <summary>The column keeps its Width when the others share the view's width.</summary>
        public bool FixedWidth { get; set; }

        public bool ShowCaption { get; set; } = true;

        public bool ShowInCustomizationForm { get; set; } = true;
    }
}
