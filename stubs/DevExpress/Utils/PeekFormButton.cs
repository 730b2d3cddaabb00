// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.Utils
{
    /// <summary>A push button of a flyout panel's button panel, showing its image (or caption).</summary>
    public class PeekFormButton : IBaseButton
    {
        public PeekFormButton(string caption, bool visible, ImageOptions imageOptions, ButtonStyle style, string toolTip, int width,
            bool enabled, SuperToolTip superTip, bool useCaption, bool isChecked, bool useImage, object tag, int groupIndex, bool isLeft)
        {
            Caption = caption;
            Visible = visible;
            ImageOptions = imageOptions ?? new ImageOptions();
            Style = style;
            ToolTip = toolTip;
            Width = width;
            Enabled = enabled;
            Tag = tag;
        }

        public string Caption { get; }

        public bool Visible { get; }

        public ImageOptions ImageOptions { get; }

        public ButtonStyle Style { get; }

        public string ToolTip { get; }

        /// <summary>The width of the button; -1 for its image's width.</summary>
        public int Width { get; }

        public bool Enabled { get; }

        public object Tag { get; }
    }
}
