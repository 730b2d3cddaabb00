/*
 * Extends the DevExpress tab page with forced-disabled and forced-hidden modes built on
 * PageEnabled and PageVisible, plus a null-guarded view of the page's active state. Each mode has
 * a flag and a saved value. Setting the flag saves the current value and turns the page off.
 * Changes made while forced, through SetPageEnabled or the change handlers, are recorded as the
 * value to restore, and clearing the flag writes the saved value back.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;

using System.Windows.Forms;
using DevExpress.XtraTab;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

using TabControl = System.Windows.Forms.TabControl;
using TabPage = DevExpress.XtraTab.XtraTabPage;
using Control = System.Windows.Forms.Control;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Enables for and controls to the Tab Pages of a Tab Control
    /// </summary>
    public class ExtXtraTabPage : TabPage, ICanForceDisabled, ICanForceHidden, ISupportInitialize
    {
        #region constructor

        public ExtXtraTabPage()
        {
            InitializeComponent();
        }
        #endregion

        #region Public


        /// <summary>
        /// Reports false when the page has no view info yet, instead of throwing.
        /// </summary>
        public bool IsActiveState
        {
            get
            {
                if (PageViewInfo == null)
                {
                    return false;
                }
                return PageViewInfo.IsActiveState;
            }
        }
        #endregion

        #region ICanForceDisabled Members

        #region IsForceDisabled Property

        private bool _forceDisabled = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get => _forceDisabled;

            set
            {
                // Assigning the current value returns early, so the saved state is captured only
                // on the transition into the force.
                if (_forceDisabled == value)
                {
                    return;
                }
                _forceDisabled = value;
                if (_forceDisabled)
                {
                    // The saved state is taken from PageEnabled, the same property it is restored into,
                    // so the restore is correct.
                    bool enabled = PageEnabled;
                    PageEnabled = false;
                    _savedEnabledState = enabled;
                }
                else
                {
                    PageEnabled = _savedEnabledState;
                }
            }
        }


        /// <summary>
        /// Lets outside code change PageEnabled while a force may be on. When forced, the request
        /// is only remembered and applied on release; otherwise it takes effect at once. Example:
        /// while forced, SetPageEnabled(true) keeps the page disabled and stores true, and clearing
        /// ForceDisabled then enables the page.
        /// </summary>
        public void SetPageEnabled(bool enabled)
        {
            if (_forceDisabled)
            {
                PageEnabled = false;
                _savedEnabledState = enabled;
            }
            else
            {
                PageEnabled = enabled;
            }
        }

        private bool _savedEnabledState { get; set; }

        /// <summary>
        /// While forced, records PageEnabled as the value to restore and turns PageEnabled off
        /// again whenever Enabled reads true.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (_forceDisabled)
            {
                _savedEnabledState = PageEnabled;
            }

            if (_forceDisabled && Enabled)
            {
                PageEnabled = false;
                // Disabling again records false above; the outside change is what to restore.
                _savedEnabledState = true;
            }

            base.OnEnabledChanged(e);
        }

        #endregion

        #region ForceDisabled Property

        #region ForceHidden Property
        /// <summary>
        /// Mirrors the forced-disabled logic for PageVisible, with _savedVisibleState as the value
        /// restored when the flag is cleared.
        /// </summary>
        private bool _forceHidden = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get { return _forceHidden; }
            set
            {
                if (_forceHidden == value)
                {
                    return;
                }
                _forceHidden = value;
                if (_forceHidden)
                {
                    // The visibility is read before hiding and stored after it, so any value
                    // OnVisibleChanged records during the hide is replaced by the pre-force state.
                    bool visible = PageVisible;
                    PageVisible = false;
                    _savedVisibleState = visible;
                }
                else
                {
                    PageVisible = _savedVisibleState;
                }
            }
        }

        private bool _savedVisibleState { get; set; }

        /// <summary>
        /// While forced hidden, records PageVisible as the value to restore and hides the page
        /// again if it has become visible.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (_forceHidden)
            {
                _savedVisibleState = PageVisible;
            }

            if (_forceHidden && PageVisible)
            {
                PageVisible = false;
                // Hiding again records false above; the outside change is what to restore.
                _savedVisibleState = true;
            }

            base.OnVisibleChanged(e);
        }

        #endregion
        #endregion
        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Empty; no initialization is deferred between BeginInit and EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
