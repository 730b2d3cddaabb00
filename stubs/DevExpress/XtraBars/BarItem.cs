// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>A command of a bar manager, shown by links on bars and menus; a click raises ItemClick.</summary>
    public class BarItem : Component
    {
        private string _caption = string.Empty;

        public event ItemClickEventHandler ItemClick;

        public BarManager Manager { get; set; }

        public string Caption
        {
            get => _caption;
            set
            {
                _caption = value ?? string.Empty;
                Manager?.Refresh();
            }
        }

        internal virtual int CalcWidth(Font font)
        {
            return TextRenderer.MeasureText(_caption, font).Width + 12;
        }

        internal virtual void OnClick(BarItemLink link)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }
    }
}
