// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A button drawn at the right end of a button editor.</summary>
    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Combo)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance,
            AppearanceObject appearanceHovered, AppearanceObject appearancePressed, AppearanceObject appearanceDisabled,
            string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind)
        {
            Caption = caption;
            Width = width;
            Enabled = enabled;
            Visible = visible;
            IsLeft = isLeft;
            ImageOptions.Location = imageLocation;
            ImageOptions.Image = image;
            Shortcut = shortcut;
            Appearance.Assign(appearance);
            AppearanceHovered.Assign(appearanceHovered);
            AppearancePressed.Assign(appearancePressed);
            AppearanceDisabled.Assign(appearanceDisabled);
            ToolTip = toolTip;
            Tag = tag;
            SuperTip = superTip;
        }

        /// <summary>
        /// In this stub Kind is fixed when the button is built, unlike DevExpress, where Kind can
        /// also be set afterwards.
        /// </summary>
        public ButtonPredefines Kind { get; }

        public string Caption { get; set; } = string.Empty;

        /// <summary>The width of the button; -1 for the default width.</summary>
        public int Width { get; set; } = -1;

        public bool Enabled { get; set; } = true;

        /// <summary>A hidden button takes no room and cannot be pressed.</summary>
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                Changed?.Invoke(this, System.EventArgs.Empty);
            }
        }

        internal event System.EventHandler Changed;

        private bool _visible = true;

        public bool IsLeft { get; set; }

        public EditorButtonImageOptions ImageOptions { get; } = new EditorButtonImageOptions();

        public KeyShortcut Shortcut { get; set; } = KeyShortcut.Empty;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();

        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();

        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();

        public string ToolTip { get; set; } = string.Empty;

        public object Tag { get; set; }

        public SuperToolTip SuperTip { get; set; }
    }
}
