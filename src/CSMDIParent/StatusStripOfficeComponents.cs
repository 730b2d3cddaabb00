using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.Properties;
using VALNEVIK.Huxley.UI.Controls.Standard;

namespace VALNEVIK.Huxley.UI.Controls.CSMDIParent
{
    /// <summary>
    /// Status bar drop-down whose images and visibility follow the company file type, and which can
    /// take simple data bindings.
    /// </summary>
    public sealed class CusCompanyFileStatusStripDropDownButton
        : StaToolStripDropDownButton, IBindableComponent
    {
        #region Fields

        private CompanyFileType _companyFileType;
        private Image _imageNormal = Resources.StatusBtn_LocalNormal;
        private int _textOffset;
        private string _text;

        #endregion

        #region Interface

        /// <summary>
        /// Constructor
        /// </summary>
        public CusCompanyFileStatusStripDropDownButton()
        {
            // The bindings and context are created here, because a tool strip item does not
            // provide them the way a control does.
            DataBindings = new ControlBindingsCollection(this);
            BindingContext = new BindingContext();
            Image = ImageNormal;
            TextOffset = 10;
        }

        /// <summary>
        /// Set the company file type to change the images of this button and determine if it should be visible.
        /// </summary>
        public CompanyFileType CompanyFileType
        {
            get { return _companyFileType; }
            set
            {
                // Setting the same value does nothing, so images are not reset and the change
                // event is not raised.
                if (_companyFileType == value)
                {
                    return;
                }
                _companyFileType = value;
                ResetBackgroundImages();
                // The button is hidden only for Unknown; every other type shows it.
                Visible = _companyFileType != CompanyFileType.Unknown;
            }
        }

        private void ResetBackgroundImages()
        {
            // Types with no case keep the images they already had, but the change event is still
            // raised.
            switch (_companyFileType)
            {
                case CompanyFileType.V1Local:
                case CompanyFileType.Local:
                    ImageNormal = Resources.StatusBtn_LocalNormal;
                    ImagePressed = Resources.StatusBtn_LocalOnPress;
                    ImageRollover = Resources.StatusBtn_LocalRollover;
                    break;
                case CompanyFileType.Network:
                    ImageNormal = Resources.StatusBtn_NetwokNormal;
                    ImagePressed = Resources.StatusBtn_NetwokOnPress;
                    ImageRollover = Resources.StatusBtn_NetwokRollover;
                    break;
                case CompanyFileType.CloudLive:
                    ImageNormal = Resources.StatusBtn_OnlineNormal;
                    ImagePressed = Resources.StatusBtn_OnlineOnPress;
                    ImageRollover = Resources.StatusBtn_OnlineRollover;
                    break;
                case CompanyFileType.CloudTest:
                    ImageNormal = Resources.StatusBtn_OfflineNormal;
                    ImagePressed = Resources.StatusBtn_OfflineOnPress;
                    ImageRollover = Resources.StatusBtn_OfflineRollover;
                    break;
            }
            OnIconTypeChanged(EventArgs.Empty);
        }
        
        /// <summary>
        /// An image to display when there is no pointer hover.
        /// </summary>
        public Image ImageNormal
        {
            get { return _imageNormal; }
            set
            {
                _imageNormal = value;
                // Replaces the image on screen immediately, even while the pointer is over or
                // pressing the button.
                Image = ImageNormal;
            }
        }

        /// <summary>
        /// An image to display when the pointer hovers over the control.
        /// </summary>
        public Image ImageRollover { get; set; }

        /// <summary>
        /// An image to display when the control is pressed.
        /// </summary>
        public Image ImagePressed { get; set; }

        /// <summary>
        /// A text offset to use With the Drop Down Text.
        /// </summary>
        public int TextOffset
        {
            get { return _textOffset; }
            set
            {
                // Negative offsets are ignored and the previous offset is kept.
                if (value >= 0)
                {
                    _textOffset = value;
                    SetText();
                }
            }
        }

        /// <summary>
        /// Text To Display on the item.
        /// </summary>
        public new string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                SetText();
            }
        }

        private void SetText()
        {
            // Leading spaces push the text right; with offset 10 and text " Sales " the shown text
            // is ten spaces followed by "Sales". Null text clears the base text.
            base.Text = _text != null ? $"{new string(' ', TextOffset)}{_text.Trim()}" : null;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raises the <see cref="E:MouseEnter"/> event.
        /// </summary>
        /// <param name="e"/>
        protected override void OnMouseEnter(EventArgs e)
        {
            // Each mouse handler keeps the current image when the image for the new state is null.
            if(ImageRollover!=null)
            Image = ImageRollover;
            base.OnMouseEnter(e);
        }
        /// <summary>
        /// Raises the <see cref="E:MouseLeave"/> event.
        /// </summary>
        /// <param name="e"/>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (ImageNormal != null)
            {
                Image = ImageNormal;
            }
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// Raises the <see cref="E:MouseDown"/> event.
        /// </summary>
        /// <param name="e"/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (ImagePressed != null)
            {
                Image = ImagePressed;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Raises the <see cref="E:MouseUp"/> event.
        /// </summary>
        /// <param name="e"/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // After release the pointer is still over the button, so the rollover image is shown
            // rather than the normal one.
            if (ImageRollover != null)
            {
                Image = ImageRollover;
            }
            base.OnMouseUp(e);
        }

        #endregion
        #region Implementation of IBindableComponent

        /// <summary>
        /// Gets the collection of simple data-bindings for this component.
        /// </summary>
        /// <returns>The <see cref="T:System.Windows.Forms.ControlBindingsCollection"/> for this <see cref="T:System.Windows.Forms.IBindableComponent"/>.</returns>
        [Category("Data"), Description("Control Bindings"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         RefreshProperties(RefreshProperties.All), ParenthesizePropertyName(true)]
        public ControlBindingsCollection DataBindings { get; private set; }

        /// <summary>
        /// Gets or sets the collection of currency managers for the bindable components.
        /// </summary>
        /// <returns>The <see cref="T:System.Windows.Forms.BindingContext"/> for this <see cref="T:System.Windows.Forms.IBindableComponent"/>.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
        public BindingContext BindingContext { get; set; }
        #endregion
    }

    /// <summary>
    /// Status strip whose back colour follows the company file type.
    /// </summary>
    public class CusStatusStrip 
        : StatusStrip, ICompanyFileTypeControl
    {
        private CompanyFileType _companyFileType;
        private readonly static Color StatusBarColorPurple = Color.FromArgb(234, 211, 251);
      
        private readonly static Color StatusBarColorGreen = Color.FromArgb(218, 235, 183);
        private readonly static Color StatusBarColorOrange = Color.FromArgb(249, 217, 171);

        public CachedRoundedBackgroundPainter RoundedBackgroundPainter { get; set; }

        /// <summary>
        /// Set the Company File Type so we can adapt the color of the status bar. This should be done before 
        /// adding it to the controls.
        /// </summary>
        public CompanyFileType CompanyFileType
        {
            get { return _companyFileType; }
            set
            {
                // Unlike the button, every set raises the change event, even when the value is the
                // same.
                _companyFileType = value;
                OnCompanyFileTypeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the company file type changes.
        /// </summary>
        public event EventHandler CompanyFileTypeChanged;

        public virtual void OnCompanyFileTypeChanged(EventArgs e)
        {
            // The colour is applied before listeners run, so handlers see the new BackColor.
            BackColor = StatusBarColor;
            CompanyFileTypeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Retrieves the appropriate backcolor for the status bar.
        /// </summary>
        public Color StatusBarColor
        {
            get
            {
                switch (CompanyFileType)
                {
                    case CompanyFileType.V1Local:
                    case CompanyFileType.Local:
                    case CompanyFileType.Network:
                        return StatusBarColorPurple;
                    case CompanyFileType.CloudLive:
                        return StatusBarColorGreen;
                    case CompanyFileType.CloudTest:
                        return StatusBarColorOrange;
                    default:
                        // Unknown and any unlisted type fall back to the standard system control
                        // colour.
                        return SystemColors.Control;
                }
            }
        }

        /// <summary>
        /// Paints the background and, when enabled, the sizing grip.
        /// </summary>
        /// <param name="e"/>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // The grip is drawn over the painted background, and only once a window handle exists.
            if (SizingGrip && IsHandleCreated)
            {
                Renderer.DrawStatusStripSizingGrip(new ToolStripGripRenderEventArgs(e.Graphics, this));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The strip owns the painter and disposes it together with itself.
                RoundedBackgroundPainter?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
