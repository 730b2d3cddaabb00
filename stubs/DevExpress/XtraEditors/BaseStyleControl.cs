// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A control drawn from an appearance and a view info. The view info is made by
    /// CreateViewInfo when the control is first painted, and again after a look-and-feel change.
    /// </summary>
    public class BaseStyleControl : BaseControl
    {
        private BaseStyleControlViewInfo _viewInfo;
        private BorderStyles _borderStyle;

        public BaseStyleControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => OnAppearanceChanged();
        }

        public AppearanceObject Appearance { get; }

        public BorderStyles BorderStyle
        {
            get => _borderStyle;
            set
            {
                _borderStyle = value;
                OnAppearanceChanged();
            }
        }

        internal BaseStyleControlViewInfo ViewInfo => _viewInfo ?? (_viewInfo = CreateViewInfo());

        /// <summary>The size the control needs for its content.</summary>
        public virtual Size CalcBestSize()
        {
            return Size;
        }

        protected virtual BaseStyleControlViewInfo CreateViewInfo()
        {
            return new BaseStyleControlViewInfo(this);
        }

        internal virtual ObjectState GetObjectState()
        {
            return Enabled ? ObjectState.Normal : ObjectState.Disabled;
        }

        internal override void OnLookAndFeelChanged()
        {
            _viewInfo = null;
            base.OnLookAndFeelChanged();
        }

        internal virtual void OnAppearanceChanged()
        {
            Invalidate();
        }

        internal Color AppearanceForeColor(AppearanceObject state)
        {
            return (state ?? Appearance).GetForeColor(Appearance.GetForeColor(ForeColor));
        }

        internal Font AppearanceFont(AppearanceObject state)
        {
            return (state ?? Appearance).GetFont(Appearance.GetFont(Font));
        }

        internal void DrawBorder(Graphics graphics, Color color)
        {
            if (_borderStyle == BorderStyles.NoBorder)
            {
                return;
            }

            using (var pen = new Pen(color))
            {
                graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
