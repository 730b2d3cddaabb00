// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// A control that shows the items of its root group over its client area and hosts their controls.
    /// </summary>
    public class LayoutControl : Control
    {
        public LayoutControl()
        {
            Root = new LayoutControlGroup { Owner = this };
        }

        public LayoutControlGroup Root { get; }

        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();

        /// <summary>
        /// Whether the user may rearrange the items; the stand-in offers no way to, so it is only kept.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public OptionsView OptionsView { get; } = new OptionsView();

        public Control GetControlByName(string name)
        {
            return Controls.Find(name, true).FirstOrDefault();
        }

        public LayoutControlItem GetItemByControl(Control control)
        {
            return Root.Items.FirstOrDefault(i => i.Control == control);
        }

        /// <summary>Draws the captions of the items that show one, left of their controls.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var item in Root.Items.Where(i => i.Control != null && i.Control.Visible && i.CaptionWidth > 0))
            {
                var bounds = new Rectangle(item.Control.Left - item.CaptionWidth, item.Control.Top, item.CaptionWidth - item.TextToControlDistance, item.Control.Height);
                TextRenderer.DrawText(e.Graphics, item.Text, item.AppearanceItemCaption.GetFont(), bounds,
                    item.AppearanceItemCaption.GetForeColor(ForeColor), TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Root.Bounds = ClientRectangle;
            Root.LayoutItems();
            Invalidate();
        }
    }
}
