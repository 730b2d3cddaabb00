/*
 * Grid behaviors that add one style format condition to an ExtGridView when enabled and remove it
 * when disabled. Enabling adds the condition to the grid's FormatConditions. The subclass then
 * chooses the column, sets the condition and sets the cell appearance, in that order. The two
 * subclasses here only set appearance: dark red or black text in the row font with regular style.
 * They leave the column and condition as the freshly created StyleFormatCondition has them.
 */
using System.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public abstract class ExtGridCellTextColorFormatBehavior : ExtControlBehavior<ExtGridView>,
                                                               IStyleFormatConditionBehavior
    {
        public StyleFormatCondition StyleCondition { get; set; }

        protected ExtGridCellTextColorFormatBehavior(ExtGridView grid) : base(grid)
        {
            StyleCondition = new StyleFormatCondition();
        }
  
        /// <summary>
        /// The condition is added before the subclass configures it, so those settings apply to an
        /// instance the grid already holds.
        /// </summary>
        public void SetStyleFormatCondition()
        {
            Control.FormatConditions.Add(StyleCondition);

            SetColumnToCheckCondition();
            SetCondition();
            SetCellModification();
        }

        /// <summary>
        /// The Contains check makes Disable without a prior Enable do nothing.
        /// </summary>
        public void RemoveStyleFormatCondition()
        {
            if (Control.FormatConditions.Contains(StyleCondition))
            {
                Control.FormatConditions.Remove(StyleCondition);
            }
        }

        public override void Enable()
        {
            SetStyleFormatCondition();
        }

        public override void Disable()
        {
            RemoveStyleFormatCondition();
        }

        public abstract void SetCellModification();
        public abstract void SetCondition();
        public abstract void SetColumnToCheckCondition();  
    }

    public class ExtGridCellToRedRegularFontBehavior : ExtGridCellTextColorFormatBehavior
    {
        public ExtGridCellToRedRegularFontBehavior(ExtGridView grid) : base(grid)
        {
        }
        
        public override void SetCellModification()
        {
            // Red 200 out of 255, with green and blue zero. The font is built from the row font
            // with only the regular style, so bold or italic in the row appearance is dropped.
            StyleCondition.Appearance.ForeColor = Color.FromArgb(200, 0, 0);
            StyleCondition.Appearance.Font = new System.Drawing.Font(Control.Appearance.Row.Font, FontStyle.Regular);
        }

        public override void SetCondition() { }
        public override void SetColumnToCheckCondition() { }
    }

    public class ExtGridCellToBlackRegularFontBehavior : ExtGridCellTextColorFormatBehavior
    {
        public ExtGridCellToBlackRegularFontBehavior(ExtGridView grid)
            : base(grid)
        {
        }

        public override void SetCellModification()
        {
            StyleCondition.Appearance.ForeColor = Color.Black;
            // Same font handling as the red variant; only the colour differs.
            StyleCondition.Appearance.Font = new System.Drawing.Font(Control.Appearance.Row.Font, FontStyle.Regular);
        }

        public override void SetCondition() { }
        public override void SetColumnToCheckCondition() { }
    }
}
