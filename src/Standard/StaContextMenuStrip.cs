/*
 * A context menu strip that will not open from a control on an IViewForm unless that form reports
 * itself active. It also disposes an optional rounded background painter when the strip is
 * disposed, and both constructors hook the Disposed event for this.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.Standard {
    public class StaContextMenuStrip : ContextMenuStrip, IStandardControl, IStandardContextMenu, IQAControl, ISupportInitialize {
        /// <summary>
        /// Whatever painter is assigned here is disposed together with the strip by
        /// StaContextMenuStripDisposed.
        /// </summary>
        public CachedRoundedBackgroundPainter RoundedBackgroundPainter { get; set; }

        public StaContextMenuStrip() {
            Disposed += StaContextMenuStripDisposed;
        }

        public StaContextMenuStrip(IContainer container) : base(container) {
            Disposed += StaContextMenuStripDisposed;

        }


        /// <summary>
        /// base.OnOpening runs first, so Opening handlers have already set e.Cancel. For an
        /// IViewForm owner that value is then overwritten: a handler's Cancel = true becomes false
        /// when the form is active.
        /// </summary>
        protected override void OnOpening(CancelEventArgs e) {
            base.OnOpening(e);

            var sourceControl = SourceControl;
            // When there is no SourceControl, no form, or the form is not an IViewForm, e.Cancel
            // is left as the handlers set it.
            if (sourceControl != null) {
                var ownerForm = sourceControl.FindForm();
                if (ownerForm != null && ownerForm is IViewForm) {
                    e.Cancel = !((IViewForm)ownerForm).IsActiveForm;
                }
            }
        }

        #region ISupportInitialize Implementation

        /// <summary>
        /// Empty but virtual, so subclasses can react to designer initialization.
        /// </summary>
        public virtual void BeginInit() { }

        public virtual void EndInit() { }

        #endregion

        /// <summary>
        /// The null-conditional call makes a strip without a painter dispose nothing extra.
        /// </summary>
        void StaContextMenuStripDisposed(object sender, EventArgs e) {
            RoundedBackgroundPainter?.Dispose();
        }

        #region IStandardControl implementation
        public StandardControlType ControlType {
            get { return StandardControlType.Menu; }
        }
        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        #endregion

        #region IQAControl Implementation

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

        public QAControlName QAControlType { get { return QAControlName.Menu; } }

        #endregion



        #region Component Designer code
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code



        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion

    }
}
