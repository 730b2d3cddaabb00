// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Drawing
{
    /// <summary>
    /// Draws a tab control from its view info: the headers (the selected one in the window
    /// colour, the hot-tracked one highlighted, disabled ones greyed), each header's image slot
    /// through DrawHeaderPageImage, and a border round the page area.
    /// </summary>
    public class BaseTabPainter
    {
        private static readonly Color HeaderBackColor = Color.FromArgb(232, 232, 232);
        private static readonly Color HotBackColor = Color.FromArgb(213, 230, 247);

        public BaseTabPainter(IXtraTab tabControl)
        {
        }

        public virtual void Draw(TabDrawArgs e)
        {
            var viewInfo = e.ViewInfo;
            var owner = viewInfo.Owner;
            foreach (var page in viewInfo.HeaderInfo.AllPages)
            {
                DrawHeaderPage(e, page);
            }

            var pageBounds = viewInfo.PageBounds;
            e.Graphics.DrawRectangle(e.Cache.GetPen(SystemColors.ControlDark), pageBounds.X, pageBounds.Y, pageBounds.Width - 1, pageBounds.Height - 1);
            var active = viewInfo.HeaderInfo.AllPages[owner.SelectedTabPage];
            if (active != null)
            {
                // The selected header opens into its page.
                e.Graphics.DrawLine(e.Cache.GetPen(active.IsActiveState ? SystemColors.Window : HeaderBackColor), active.Bounds.X + 1, pageBounds.Y, active.Bounds.Right - 2, pageBounds.Y);
            }
        }

        /// <summary>
        /// This stub leaves the header's image slot blank, while the DevExpress painter draws the
        /// page's header image here.
        /// </summary>
        protected virtual void DrawHeaderPageImage(TabDrawArgs e, BaseTabPageViewInfo pInfo)
        {
        }

        private void DrawHeaderPage(TabDrawArgs e, BaseTabPageViewInfo pInfo)
        {
            var page = (XtraTabPage)pInfo.Page;
            var owner = e.ViewInfo.Owner;
            var bounds = pInfo.Bounds;
            var appearance = page.Appearance;
            AppearanceObject state;
            Color back;
            Color fore;
            if (!page.PageEnabled)
            {
                state = appearance.HeaderDisabled;
                back = appearance.Header.GetBackColor(HeaderBackColor);
                fore = state.GetForeColor(SystemColors.GrayText);
            }
            else if (pInfo.IsActiveState)
            {
                state = appearance.HeaderActive;
                back = state.GetBackColor(SystemColors.Window);
                fore = state.GetForeColor(appearance.Header.GetForeColor(SystemColors.ControlText));
            }
            else
            {
                state = appearance.Header;
                back = e.ViewInfo.HotTrackedTabPage == page ? HotBackColor : state.GetBackColor(HeaderBackColor);
                fore = state.GetForeColor(SystemColors.ControlText);
            }

            var body = pInfo.IsActiveState ? bounds : Rectangle.FromLTRB(bounds.X, bounds.Y + 2, bounds.Right, bounds.Bottom);
            e.Graphics.FillRectangle(e.Cache.GetSolidBrush(back), body);
            e.Graphics.DrawRectangle(e.Cache.GetPen(SystemColors.ControlDark), body.X, body.Y, body.Width - 1, body.Height - 1);
            DrawHeaderPageImage(e, pInfo);
            TextRenderer.DrawText(e.Graphics, page.Text, state.GetFont(owner.HeaderFont), pInfo.TextBounds, fore,
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine);
            if (pInfo.IsActiveState && owner.Focused && owner.ShowHeaderFocus != DefaultBoolean.False)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(body, -3, -3));
            }
        }
    }
}
