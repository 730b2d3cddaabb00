// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>The looks of the parts of a grid view; a value that is not set is left to the view's plain look.</summary>
    public class GridViewAppearances
    {
        public GridViewAppearances()
        {
            foreach (var appearance in All)
            {
                appearance.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        internal event EventHandler Changed;

        public AppearanceObject Row { get; } = new AppearanceObject();

        public AppearanceObject EvenRow { get; } = new AppearanceObject();

        public AppearanceObject OddRow { get; } = new AppearanceObject();

        public AppearanceObject FocusedRow { get; } = new AppearanceObject();

        public AppearanceObject FocusedCell { get; } = new AppearanceObject();

        public AppearanceObject SelectedRow { get; } = new AppearanceObject();

        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();

        public AppearanceObject GroupRow { get; } = new AppearanceObject();

        public AppearanceObject GroupPanel { get; } = new AppearanceObject();

        public AppearanceObject GroupFooter { get; } = new AppearanceObject();

        public AppearanceObject FooterPanel { get; } = new AppearanceObject();

        public AppearanceObject FilterPanel { get; } = new AppearanceObject();

        public AppearanceObject Empty { get; } = new AppearanceObject();

        private AppearanceObject[] All => new[] { Row, EvenRow, OddRow, FocusedRow, FocusedCell, SelectedRow, HeaderPanel, GroupRow, GroupPanel, GroupFooter, FooterPanel, FilterPanel, Empty };

        /// <summary>Takes every look from another set.</summary>
        public void AssignInternal(GridViewAppearances source)
        {
            if (source == null || source == this)
            {
                return;
            }

            var mine = All;
            var theirs = source.All;
            for (var i = 0; i < mine.Length; i++)
            {
                mine[i].Assign(theirs[i]);
            }
        }
    }
}
