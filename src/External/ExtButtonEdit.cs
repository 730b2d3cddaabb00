/*
 * Wraps the DevExpress button edit with the project's standard-control, QA-tag and force-state
 * properties. InitializeComponent creates a components container, creates force-enabled and
 * force-visible state objects inside it, points both at this control, and sets the margin. Dispose
 * releases the container, and with it those state objects. Entering the control selects all its
 * text when it can take focus.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtButtonEdit : ButtonEdit, IStandardControl, IQAControl, ICanForceDisabled, ICanForceHidden
    {
        private IContainer components;
        /// <summary>
        /// Lives in the components container so Dispose releases it; ForceDisabled reads and writes
        /// through it.
        /// </summary>
        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;

        public ExtButtonEdit()
        {
            InitializeComponent();
        }

        public StandardControlType ControlType => StandardControlType.ButtonEdit;

        [Browsable(true)]
        [Description(
            "The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag { get; set; } = string.Empty;

        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType => QAControlName.LeftRightTextBox;

        /// <summary>
        /// Selecting all on entry lets typing replace the existing text, and CanFocus keeps this
        /// from running on a control that cannot take focus.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (CanFocus) SelectAll();
        }

        /// <summary>
        /// Hidden serialization keeps this forced state out of designer-generated code, so it is
        /// set only at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get { return _forceEnabledState.ForceDisabled; }
            set { _forceEnabledState.ForceDisabled = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The container must exist before the state objects are created in it, and AppliesTo is
        /// assigned only after both exist.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _forceEnabledState = new ForceEnabledState(components);
            _forceVisibleState = new ForceVisibleState(components);

            _forceEnabledState.AppliesTo = this;
            _forceVisibleState.AppliesTo = this;

            Margin = new Padding(3, 8, 0, 0);
        }

        #endregion
    }
}
