/*
 * Extends the DevExpress bar manager so that key strokes it handles through its selection info are
 * also raised as KeyPress and KeyDown events on the manager itself. CreateSelectionInfo builds a
 * nested selection-info object that holds the manager's two raise methods as delegates. Its
 * ProcessKeyDown turns the key code into a character, raises KeyPress when a character results,
 * then raises KeyDown, and finally lets the base process the key. The class also carries hover and
 * help-tag properties, and owns a components container that Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.ViewInfo;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtBarManager : BarManager, IStandardControl
    {
        #region Designer generated code

        private IContainer components = null;

        #endregion Designer generated code

        /// <summary>
        /// These events are raised from the selection info's key handling, not from a focused
        /// control, and KeyPress fires before KeyDown for the same key.
        /// </summary>
        public event KeyPressEventHandler KeyPress;
        public event KeyEventHandler KeyDown;

        public ExtBarManager()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Adds the manager to the given container so that it is disposed along with it; the
        /// container must not be null because Add is called on it directly.
        /// </summary>
        public ExtBarManager(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public int? HoverBorderRadius { set; get; }

        public Color HoverBackgroundColor { set; get; }

        public StandardControlType ControlType => StandardControlType.ExtBarManager;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag { get; set; } = string.Empty;

        /// <summary>
        /// The base calls this to build its selection info, and returning the nested type is what
        /// routes key handling into the KeyPress and KeyDown events.
        /// </summary>
        protected override BarSelectionInfo CreateSelectionInfo()
        {
            return new ExtBarSelectionInfo(this, OnKeyPress, OnKeyDown);
        }


        protected void OnKeyPress(KeyPressEventArgs e)
        {
            KeyPress?.Invoke(this, e);
        }

        protected void OnKeyDown(KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        class ExtBarSelectionInfo : BarSelectionInfo
        {
            readonly Action<KeyPressEventArgs> _keyPressAction;
            readonly Action<KeyEventArgs> _keyDownAction;

            protected internal ExtBarSelectionInfo(BarManager barManager, Action<KeyPressEventArgs> keyPressAction, Action<KeyEventArgs> keyDownAction) : base(barManager)
            {
                _keyPressAction = keyPressAction;
                _keyDownAction = keyDownAction;
            }

            /// <summary>
            /// KeyPress is raised only when GetCharFromKeyPressed yields a character for the key
            /// and its Shift and Alt state, while KeyDown is raised for every key; both run before
            /// the base handles the key, and the base result is returned unchanged.
            /// </summary>
            public override bool ProcessKeyDown(KeyEventArgs e)
            {

                //fire keypress if we are going to process keydown
                var key = e.KeyCode.GetCharFromKeyPressed(e.Shift, e.Alt);
                if (key != null)
                    _keyPressAction(new KeyPressEventArgs((char)key));
                
                _keyDownAction(e);
                return base.ProcessKeyDown(e);
            }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
