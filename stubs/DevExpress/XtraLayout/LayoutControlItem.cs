// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// One place in a group: it holds a control and puts it in its bounds, less its padding.
    /// </summary>
    public class LayoutControlItem : Component
    {
        private Control _control;
        private bool _placing;

        public string Name { get; set; }

        public bool TextVisible { get; set; } = true;

        public Utils.Padding Padding { get; set; }

        public OptionsTableLayoutItem OptionsTableLayoutItem { get; } = new OptionsTableLayoutItem();

        public int Width => Bounds.Width;

        public int Height => Bounds.Height;

        internal Rectangle Bounds { get; set; }

        internal LayoutControlGroup Group { get; set; }

        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control == value)
                    return;
                if (_control != null)
                    UnSubscribeControlEvents();
                _control = value;
                if (_control == null)
                    return;
                SubscribeControlEvents();
                Group?.Attach(this);
            }
        }

        /// <summary>
        /// Watches the control's size, so that a control resized from outside goes back to its place.
        /// </summary>
        protected virtual void SubscribeControlEvents()
        {
            Control.SizeChanged += OnControlSizeChanged;
        }

        protected virtual void UnSubscribeControlEvents()
        {
            Control.SizeChanged -= OnControlSizeChanged;
        }

        internal void PlaceControl(Point origin)
        {
            if (Control == null)
                return;
            _placing = true;
            Control.Bounds = new Rectangle(origin.X + Bounds.X + Padding.Left, origin.Y + Bounds.Y + Padding.Top,
                Math.Max(0, Bounds.Width - Padding.Left - Padding.Right), Math.Max(0, Bounds.Height - Padding.Top - Padding.Bottom));
            _placing = false;
        }

        private void OnControlSizeChanged(object sender, EventArgs e)
        {
            if (!_placing)
                Group?.LayoutItems();
        }
    }
}
