/*
 * Styles a DevExpress grid view by saving its selection, row-striping, row-height, colour and font
 * settings when it connects, and writing them back before each skin is applied. Connect takes the
 * snapshot into private fields and an appearance copy, and then runs the base connection.
 * ApplySkin calls Restore before base.ApplySkin, so each skin starts from the grid's saved
 * settings rather than from the last skin's changes. Restore also sets the grid's callbacks and
 * its filter-panel and footer overrides back to null.
 */
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.Skin.Definition.ComponentSkin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtGridViewStyleBehavior : BaseComponentBehavior<ExtGridView>
    {
        /// <summary>
        /// Used by Restore as the header font passed to SetFont. It is static, so it is created
        /// once and shared by every instance.
        /// </summary>
        private static readonly Font DefaultHeaderFont = new Font("Tahoma", 8.25F, FontStyle.Bold);
        private bool _originalEnableAppearanceFocusedRow;
        private bool _originalEnableAppearanceHideSelection;
        private bool _originalEnableAppearanceEvenRow;
        private bool _originalEnableAppearanceOddRow;
        private int _originalRowHeight;
        private bool _originalUseBackColor;
        private int _originalColumnPanelRowHeight;
        private Color _originalOddRowBackColor;
        private Color _originalEvenRowBackColor;
        private Color _originalFocusedRowBackColor;
        private Color _originalSelectedRowBackColor;
        private Color _originalSelectedRowForeColor;
        private Font _originalRowFont;
        private Font _originalHeaderPanelFont;
        private Font _originalFilterPanelFont;
        private bool _originalFilterOptionUseFont;
        private Color _originalFocusedRowForeColor;
        /// <summary>
        /// A full copy of the grid's appearance from the last Backup. Restore assigns it back as
        /// its final step.
        /// </summary>
        private GridViewAppearances _originalAppearance;

        public ExtGridViewStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

        public override void Connect(ExtGridView component)
        {
            // The snapshot is taken before base.Connect, so it records the grid as it was before
            // this behavior connected.
            var backup = Backup(component);
            if (backup != null)
            {
                _originalAppearance = backup;
            }
            base.Connect(component);
        }

        protected override void ApplySkin()
        {
            // Restoring first keeps skins from stacking: switching from skin A to skin B applies B
            // to the saved settings, not on top of A's changes.
            Restore();
            base.ApplySkin();
        }

        /// <summary>
        /// Fills the fields that Restore reads, and returns the appearance copy. The state lives on
        /// this instance, so each behavior holds one grid's snapshot, and a second call overwrites
        /// the first.
        /// </summary>
        protected GridViewAppearances Backup(ExtGridView component)
        {
            _originalEnableAppearanceFocusedRow = component.OptionsSelection.EnableAppearanceFocusedRow;
            _originalEnableAppearanceHideSelection = component.OptionsSelection.EnableAppearanceHideSelection;
            _originalEnableAppearanceEvenRow = component.OptionsView.EnableAppearanceEvenRow;
            _originalEnableAppearanceOddRow = component.OptionsView.EnableAppearanceOddRow;
            _originalRowHeight = component.RowHeight;
            _originalColumnPanelRowHeight = component.ColumnPanelRowHeight;
            _originalUseBackColor = component.Appearance.FocusedCell.Options.UseBackColor;
            _originalOddRowBackColor = component.Appearance.OddRow.BackColor;
            _originalEvenRowBackColor = component.Appearance.EvenRow.BackColor;
            _originalFocusedRowBackColor = component.Appearance.FocusedRow.BackColor;
            _originalFocusedRowForeColor = component.Appearance.FocusedRow.ForeColor;
            _originalSelectedRowBackColor = component.Appearance.SelectedRow.BackColor;
            _originalSelectedRowForeColor = component.Appearance.SelectedRow.ForeColor;
            _originalRowFont = component.Appearance.Row.Font;
            _originalHeaderPanelFont = component.Appearance.HeaderPanel.Font;
            _originalFilterPanelFont = component.Appearance.FilterPanel.Font;
            _originalFilterOptionUseFont = component.Appearance.FilterPanel.Options.UseFont;

            // This returns a copy of the appearance object, so it does not change with later
            // theming.
            var appearance = new GridViewAppearances();
            appearance.AssignInternal(component.Appearance);
            return appearance;
        }

        protected void Restore()
        {
            // Clearing the callbacks stops handlers set for one skin from still running under the
            // next.
            Parent.DrillDownReskinCallBack = null;
            Parent.CustomDrawCellCallBack = null;
            Parent.RenderSkinForCellEditing = null;

            Parent.OptionsSelection.EnableAppearanceFocusedRow = _originalEnableAppearanceFocusedRow;
            Parent.OptionsSelection.EnableAppearanceHideSelection = _originalEnableAppearanceHideSelection;
            Parent.OptionsView.EnableAppearanceEvenRow = _originalEnableAppearanceEvenRow;
            Parent.OptionsView.EnableAppearanceOddRow = _originalEnableAppearanceOddRow;
            Parent.RowHeight = _originalRowHeight;
            Parent.ColumnPanelRowHeight = _originalColumnPanelRowHeight;
            Parent.Appearance.FocusedCell.Options.UseBackColor = _originalUseBackColor;
            Parent.Appearance.OddRow.BackColor = _originalOddRowBackColor;
            Parent.Appearance.EvenRow.BackColor = _originalEvenRowBackColor;
            Parent.Appearance.FocusedRow.BackColor = _originalFocusedRowBackColor;
            Parent.Appearance.FocusedRow.ForeColor = _originalFocusedRowForeColor;
            Parent.Appearance.SelectedRow.BackColor = _originalSelectedRowBackColor;
            Parent.Appearance.SelectedRow.ForeColor = _originalSelectedRowForeColor;
            // The header panel font is written again just after this call, so the header panel
            // ends up with the saved header font, whatever SetFont does with DefaultHeaderFont.
            Parent.SetFont(_originalRowFont, DefaultHeaderFont);
            Parent.Appearance.HeaderPanel.Font = _originalHeaderPanelFont;
            Parent.Appearance.FilterPanel.Font = _originalFilterPanelFont;
            Parent.Appearance.FilterPanel.Options.UseFont = _originalFilterOptionUseFont;
            // These overrides have no saved value; every restore resets them to null.
            Parent.FilterPanelHeight = null;
            Parent.FilterPanelEditButtonDefaultForeColor = null;
            Parent.FilterPanelEditButtonHoveredForeColor = null;
            Parent.FilterPanelEditButtonPressedForeColor = null;
            Parent.FooterCellStringFont = null;
            Parent.FooterCellBackgroundColor = null;

            // The full appearance copy is assigned last, so for the properties it covers it
            // replaces the individual appearance writes above.
            Parent.Appearance.AssignInternal(_originalAppearance);
        }
    }

}
