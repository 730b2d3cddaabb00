// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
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

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Root.Bounds = ClientRectangle;
            Root.LayoutItems();
        }
    }
}
