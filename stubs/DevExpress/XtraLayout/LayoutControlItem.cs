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

        /// <summary>The caption shown left of the control while TextVisible.</summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>The room the caption takes; empty measures the caption.</summary>
        public Size TextSize { get; set; }

        /// <summary>The gap between the caption and the control.</summary>
        public int TextToControlDistance { get; set; } = 5;

        public DevExpress.Utils.AppearanceObject AppearanceItemCaption { get; } = new DevExpress.Utils.AppearanceObject();

        /// <summary>The designer's size of the item; the group places the item itself.</summary>
        public Size Size { get; set; }

        /// <summary>The designer's location of the item; the group places the item itself.</summary>
        public Point Location { get; set; }

        /// <summary>Never hides the item's control and leaves the item no room.</summary>
        public Utils.LayoutVisibility Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                if (_control != null)
                {
                    _control.Visible = value != Utils.LayoutVisibility.Never;
                }

                Group?.LayoutItems();
            }
        }

        private Utils.LayoutVisibility _visibility;

        /// <summary>The width the caption takes (with its gap), or 0 without one.</summary>
        internal int CaptionWidth
        {
            get
            {
                if (!TextVisible || string.IsNullOrEmpty(Text))
                {
                    return 0;
                }

                var width = TextSize.Width > 0 ? TextSize.Width : TextRenderer.MeasureText(Text, AppearanceItemCaption.GetFont()).Width;
                return width + TextToControlDistance;
            }
        }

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
            var caption = CaptionWidth;
            var width = Math.Max(0, Bounds.Width - Padding.Left - Padding.Right - caption);
            if (Control.MaximumSize.Width > 0)
            {
                width = Math.Min(width, Control.MaximumSize.Width);
            }

            Control.Bounds = new Rectangle(origin.X + Bounds.X + Padding.Left + caption, origin.Y + Bounds.Y + Padding.Top,
                width, Math.Max(0, Bounds.Height - Padding.Top - Padding.Bottom));
            _placing = false;
        }

        private void OnControlSizeChanged(object sender, EventArgs e)
        {
            if (!_placing)
                Group?.LayoutItems();
        }
    }
}
