/*
 * A drop-down toolbar button with the same tag, QA and forced disabled or hidden support as the
 * plain toolbar button. It reports itself as a drop-down button control and, to QA tooling, as a
 * button. IsDropDownOpened tracks whether its drop-down is open and is set from the open and close
 * overrides. The force helpers live in a private container created in InitializeComponent and
 * released in Dispose.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using VALNEVIK.Huxley.UI.Framework.Skin;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public class StaToolStripDropDownButton : ToolStripDropDownButton, IStandardControl, IQAControl, ICanForceDisabled, ICanForceHidden, ISupportInitialize, IIconTypeControl
    {
        #region Component Designer variables
        private System.ComponentModel.IContainer components;
        #endregion

        public StaToolStripDropDownButton()
        {
            InitializeComponent();
        }

        public StandardControlType ControlType =>
            StandardControlType.DropDownButtonControl;

        /// <summary>
        /// Hoverhelp Control Tag
        /// </summary>
        /// <remarks>
        /// This is the data or tag that corresponds to the Hoverhelp message on the
        /// client
        /// </remarks>
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        /// <summary>
        /// The consumer-provided key for this particular configured control in the client.
        /// </summary>
        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(default(int))]
        public int BlinkyType { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        /// <summary>
        /// QA tooling sees this control as an ordinary button, not as a distinct drop-down type.
        /// </summary>
        public QAControlName QAControlType
        {
            get { return QAControlName.Button; }
        }

        /// <summary>
        /// Delegates to the helper bound in InitializeComponent; hidden so the forced state is not
        /// written into designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return _forceEnabledState.ForceDisabled; }
            set { _forceEnabledState.ForceDisabled = value; }
        }

        #region IForceHidden
        /// <summary>
        /// Same delegation, to the visibility helper.
        /// </summary>
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }

        #endregion
        #region IIconTypeControl

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public IconType IconType
        {
            get { return _iconType; }
            set
            {
                // Repeating the current value raises nothing; only a real change goes through
                // OnIconTypeChanged.
                if (_iconType != value)
                {
                    _iconType = value;
                    OnIconTypeChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler IconTypeChanged;

        /// <summary>
        /// Public and virtual, so outside code can raise the event and subclasses can intercept
        /// each change.
        /// </summary>
        public virtual void OnIconTypeChanged(EventArgs e)
        {
            if (IconTypeChanged != null)
                IconTypeChanged(this, e);
        }
        #endregion

        #region Base Class Property Exposure

        /// <summary>
        /// Hidden from the property grid and from serialization because it reflects run-time state;
        /// it has a public setter, so code outside these overrides can also change it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDropDownOpened { get; set; }

        protected override void OnDropDownOpened(EventArgs e)
        {
            // The flag is set before the base raises DropDownOpened, so handlers of that event
            // already read true.
            IsDropDownOpened = true;
            base.OnDropDownOpened(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            // The flag is cleared before DropDownClosed is raised, so its handlers read false.
            IsDropDownOpened = false;
            base.OnDropDownClosed(e);
        }
        #endregion

        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;
        /// <summary>
        /// Creates the owning container first, then each helper inside it, then binds the helpers
        /// to this item; the Force properties depend on these helpers existing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceEnabledState = new ForceEnabledState(this.components);
            this._forceVisibleState = new ForceVisibleState(this.components);
            this._forceEnabledState.AppliesTo = this;
            this._forceVisibleState.AppliesTo = this;
            this.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        }

        private string _hoverHelpControlTag = string.Empty;

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        /// <summary>
        /// Disposing the container releases both helpers along with the button.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IconType _iconType;
    }
}
