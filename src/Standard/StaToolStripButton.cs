/*
 * A toolbar button that reports its control and QA types, carries help and QA tags, and can be
 * forced disabled or hidden. The forcing is done through two helper components created in
 * InitializeComponent and owned by a private container that Dispose releases. Each click runs
 * inside the operation trail logger. The logger receives the owning form's view type and the
 * button text, and the normal click handling runs inside the logged command.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using UiOperationTrailLogger = VALNEVIK.Huxley.UI.Framework.Utilities.UiOperationTrailLogger;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public class StaToolStripButton : ToolStripButton, IStandardControl, IQAControl, ICanForceDisabled, ICanForceHidden, ISupportInitialize, IIconTypeControl
    {
        #region Component Designer variables

        private System.ComponentModel.IContainer components;

        #endregion
        public StaToolStripButton()
        {
            InitializeComponent();
        }

        public StandardControlType ControlType =>
            StandardControlType.SingleButtonControl;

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

        
        public QAControlName QAControlType
        {
            get { return QAControlName.Button; }
        }

        /// <summary>
        /// Delegates to the helper bound to this button; the property is hidden so the forced state
        /// is not written into designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return _forceEnabledState.ForceDisabled; }
            set { _forceEnabledState.ForceDisabled = value; }
        }
        
        #region IForceHidden
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }

        #endregion

        #region IIconTypeControl

        /// <summary>
        /// Unlike the forced states, the icon type is written into designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public IconType IconType
        {
            get { return _iconType; }
            set
            {
                _iconType = value;

                // The event fires on every assignment, even when the value is unchanged, without
                // going through OnIconTypeChanged.
                if (IconTypeChanged != null)
                    IconTypeChanged(this, null);
            }
        }

        public event EventHandler IconTypeChanged;

        protected virtual void OnIconTypeChanged(EventArgs e)
        {
            if (IconTypeChanged != null)
                IconTypeChanged(this, e);
        }

        #endregion

        /// <summary>
        /// Handles the Click event of a <see cref="StaToolStripButton"/>
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the arguments</param>
        protected override void OnClick(EventArgs e)
        {
            // Falls back to UIViewType.Unknown when the button has no owner, the owner is not on a
            // form, or the form does not implement IViewForm.
            var uiViewType = (Owner?.FindForm() as IViewForm)?.UIViewType ?? UIViewType.Unknown;
            // Ampersands mark mnemonic keys, so "&Save" is logged as "Save"; base.OnClick, which
            // raises Click, runs inside the logger's callback.
            UiOperationTrailLogger.Default.ExecuteCommand(uiViewType, Text.Replace("&", string.Empty), () => { base.OnClick(e); });
        }

        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;
        /// <summary>
        /// Both helpers are added to components so Dispose releases them with the button, and
        /// AppliesTo binds each one to this button before any Force property is used.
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

        /// <summary>
        /// Empty ISupportInitialize hooks; subclasses may override them.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        /// <summary>
        /// On explicit disposal, releases the container and with it both force-state helpers.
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
