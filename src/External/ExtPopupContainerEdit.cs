namespace VALNEVIK.Huxley.UI.Controls.External
{
    using DevExpress.Utils.Menu;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Popup;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
    using VALNEVIK.Huxley.Utilities;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// A Huxley popup container edit control.
    /// </summary>
    public class ExtPopupContainerEdit : PopupContainerEdit, IStandardControl, IQAControl, ISupportInitialize, IInputControlState
    {
        /// <summary>
        /// The time at which the control was closed.
        /// </summary>
        private long closedTicks = long.MinValue;

        /// <summary>
        /// Used to indicate whether or not the popup has been shown.
        /// </summary>
        private bool hasShown;

        /// <summary>
        /// To avoid stale references.
        /// </summary>
        private StopClickOutsideOfForm _filter;

        /// <summary>
        /// Represents the time the control entered at.
        /// Used to prevent the automatic SelectAll from firing when the
        /// user clicks on the control.
        /// </summary>
        private long _enteredOn;

        /// <summary>
        /// Whether or not the user has yet selected all in the control.
        /// Prevents s selective SelectAll.
        /// </summary>
        private bool _hasSelectedAll;

        /// <summary>
        /// Used to store the search menu text for compatibility with PopupContainers
        /// </summary>
        private string _searchMenuText;

        /// <summary>
        /// The HoverHelp tag for this control
        /// </summary>
        private string _hoverHelpControlTag = string.Empty;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructs a new object of type <see cref="ExtPopupContainerEdit"/>.
        /// </summary>
        public ExtPopupContainerEdit()
        {
            // The components container is created before the menu manager and look-and-feel are
            // set.
            this.InitializeComponent();

            if (!this.DesignMode)
            {
                this.MenuManager = HuxleyMenuManager.Default;

                // The Windows XP theme is used only when the system is in high-contrast mode and
                // not in the designer.
                if (SystemInformation.HighContrast)
                {
                    this.LookAndFeel.UseDefaultLookAndFeel = true;
                    this.LookAndFeel.UseWindowsXPTheme = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the DisplayState for this control
        /// </summary>
        /// <value>The current DisplayState object.</value>
        public FieldDisplayState DisplayState { get; set; }

        /// <summary>
        /// Handles the updating of the control as the DisplayState is changed.
        /// </summary>
        /// <value>The handler to be fired when the DisplayState changes.</value>
        public EventHandler DisplayStateChanged { get; set; }

        /// <summary>
        /// The current visual state of the control.
        /// </summary>
        [DefaultValue(ControlState.Default)]
        public ControlState CurrentState { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has popped up.
        /// </summary>
        /// <value><c>true</c> if this instance has popped up; otherwise, <c>false</c>.</value>
        public bool HasPoppedUp
        {
            get
            {
                return this.hasShown;
            }
        }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public StopClickOutsideOfForm Filter
        {
            get
            {
                return this._filter;
            }

            set
            {
                // Assigning this property always detaches and disposes the previous filter.
                // Setting null is the way to release it.
                if (this._filter != null)
                {
                    Application.RemoveMessageFilter(this._filter);
                    this._filter.Dispose();
                }

                // The new filter is stored but not registered here. The caller adds it with
                // Application.AddMessageFilter.
                this._filter = value;
            }
        }

        /// <summary>
        /// Opens the popup window.
        /// </summary>
        protected override void DoShowPopup()
        {
            // A second call while the popup is open does nothing, so no duplicate filter or state
            // reset occurs.
            if (!this.IsPopupOpen)
            {
                // hasShown stays false while base.DoShowPopup runs. The filter therefore ignores
                // clicks during opening, and HasPoppedUp is true only after the popup is fully
                // shown.
                this.hasShown = false;
                if (this.Filter == null)
                {
                    // The filter is registered before the popup opens so it can watch the clicks
                    // that follow its closing.
                    this.Filter = new StopClickOutsideOfForm(this);
                    Application.AddMessageFilter(this.Filter);
                }

                base.DoShowPopup();
                this.hasShown = true;
            }
        }

        /// <summary>
        /// Handles getting the popup form, stripping out the unsafe parts.
        /// </summary>
        /// <returns>The popup form.</returns>
        protected override PopupBaseForm GetPopupFormCore()
        {
            PopupBaseForm form = base.GetPopupFormCore();

            // The popup form gets a fixed name and caption, so all instances share the same
            // identifiers.
            form.Name = form.Text = "frmPopupWindow";

            return form;
        }

        /// <summary>
        /// Gets a value indicating whether the click is disabled.
        /// </summary>
        public bool IsClickDisabled
        {
            get
            {
                // If we have closed, disable clicking for a bit
                // so the event that closed the popup doesn't
                // reopen it immediately.
                if (this.closedTicks != long.MinValue)
                {
                    // The window is 10 ms. For example, if the popup closed at tick T, clicks
                    // before T + 100,000 ticks are swallowed by the filter.
                    return this.closedTicks + TimeSpan.TicksPerMillisecond * 10 > DateUtility.NowForClient.Invoke().Ticks;
                }

                return false;
            }
        }

        /// <summary>
        /// Recall the time the popup closed - this is detected as a click in OnGlobalMouseDown
        /// so needs to be a little bit after the close.
        /// </summary>
        /// <param name="closeMode">The method of closure.</param>
        protected override void OnPopupClosed(PopupCloseMode closeMode)
        {
            base.OnPopupClosed(closeMode);
            // The close time is stamped after base handling, so the window starts at the end of
            // closing.
            this.closedTicks = DateUtility.NowForClient.Invoke().Ticks;
            // The filter stays registered: the click that closed the popup comes after this, and
            // the filter removes itself on that click's button-up.
        }

        /// <summary>
        /// Forcibly destroys the popup form. Useful if you need to 
        /// move the popup's parent.
        /// </summary>
        public void ForceDistroyPopup()
        {
            // The form is hidden before it is destroyed so it is not visible while it is torn
            // down.
            this.GetPopupForm().Visible = false;
            this.DestroyPopupForm();
        }

        #region IStandardControl members

        /// <summary>
        /// Gets the Standard Control type associated with this control.
        /// </summary>
        public StandardControlType ControlType
        {
            get { return StandardControlType.ExtPopupContainerEdit; }
        }

        /// <summary>
        /// Gets or sets the HoverHelp tag for this control.
        /// </summary>
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get
            {
                return _hoverHelpControlTag;
            }

            set
            {
                _hoverHelpControlTag = value;
            }
        }
        #endregion


        #region IQAControl


        /// <summary>
        /// Gets or sets the name identifier associated with the control for QuickAccess.
        /// </summary>
        [DefaultValue(null)]
        public string QAControlTag { get; set; }
   
        /// <summary>
        /// Gets or sets whether or not the Control Name is used as the QT Tag
        /// </summary>
        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        /// <summary>
        /// Gets or sets whether or not the instance is used an input error provider
        /// </summary>
        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        /// <summary>
        /// Gets or sets the type of blinky to be rendered as a QuickAccess input error provider
        /// </summary>
        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        /// <summary>
        /// Gets or sets the message to be displayed as a QuickAccess input error provider
        /// </summary>
        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }


        /// <summary>
        /// Gets the <see cref="QAControlName"/> the control is associated with for QuickAccess.
        /// </summary>
        public QAControlName QAControlType
        {
            get
            {
                return QAControlName.PopupContainerEdit;
            }
        }


        #endregion


        #region Event Handlers

        #region Local Event Handlers
        /// <summary>
        /// Performs a select-all when the editor is entered.
        /// </summary>
        /// <param name="e">Unused.</param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (this.CanFocus)
            {
                this.SelectAll();
            }

            // should effectively disable the OnClick select all
            _enteredOn = DateUtility.NowForClient.Invoke().Ticks + (100 * TimeSpan.TicksPerMillisecond);
        }

        /// <summary>
        /// Performs something on the mouse click event.
        /// </summary>
        /// <param name="e">The event arguments to process.</param>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // this is from pre OnEnter because clic seems to be surfaced after the OnEnter
            if (_enteredOn > DateUtility.NowForClient.Invoke().Ticks && this.CanFocus)
            {
                this.SelectAll();
            }
        }

        /// <summary>
        /// Handles the keydown event of the editor so that text in the editor can be overwritten 
        /// by typing after using Ctrl + A to select all.
        /// </summary>
        /// <param name="e">The event arguments containing the event info.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only unmodified Left and Right with a selection are handled here. They return
            // without calling the base handler.
            if (this.SelectionLength != 0)
            {
                if (!e.Alt && !e.Shift && !e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Left:
                            {
                                this.SelectionStart += 1;
                                this.SelectionLength = 0;
                                return;
                            }

                        case Keys.Right:
                            {
                                this.SelectionStart = this.SelectionStart + this.SelectionLength - 1;
                                this.SelectionLength = 0;
                                return;
                            }
                    }
                }
            }

            base.OnKeyDown(e);
        }
        #endregion

        /// <summary>
        /// Fires when the visibility of the control has changed
        /// </summary>
        /// <param name="e">The event args</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Select-All (Made conditional as it would fire on textedit instances that wern't necessarily being used first - i.e. in popup menus etc.)
            if (!_hasSelectedAll)
            {
                // This fires once for the lifetime of the control, on the first visibility change.
                this.SelectAll();
                _hasSelectedAll = true;
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets whether the text is uppercase.
        /// </summary>
        [DefaultValue(false)]
        public bool SetTextToUpperCase { get; set; }

        /// <summary>
        /// Gets or sets the string for Search Menu Item
        /// We use this to make the popup container edit compatible with single row drop downs
        /// </summary>
        public string SearchMenuText
        {
            get
            {
                return _searchMenuText;
            }

            set
            {
                _searchMenuText = value;
            }
        }

        /// <summary>
        /// Occurs when the search menu item is clicked.
        /// </summary>
        public event EventHandler SearchMenuClick;

        /// <summary>
        /// Return a popup menu for the control.
        /// </summary>
        /// <returns>The edit menu.</returns>
        protected override DXPopupMenu CreateMenu()
        {
            // The base menu's last item is removed and the new last item is renamed to "Clear".
            // Both steps depend on the base menu keeping that item order.
            DXPopupMenu menu = base.CreateMenu();
            menu.Items.RemoveAt(menu.Items.Count - 1);
            menu.Items[menu.Items.Count - 1].Caption = "Clear";

            menu.Items.Add(new DXMenuItem(SearchMenuText + "   Ctrl +L", SearchMenuClick));
            menu.Items[menu.Items.Count - 1].Shortcut = Shortcut.CtrlL;
            menu.Items[menu.Items.Count - 1].BeginGroup = true;

            // Ampersands are stripped so no caption shows or uses a mnemonic. Images are cleared
            // for a text-only menu. This also applies to the added search item.
            foreach (DXMenuItem item in menu.Items)
            {
                item.Caption = item.Caption.Replace("&", string.Empty);
                item.Image = null;
            }

            return menu;
        }

        #region StandardControl members
        /// <summary>
        /// Gets or sets the DevExpress MenuManager object that is used to show a pop-up menu
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDXMenuManager MenuManager
        {
            get
            {
                return base.MenuManager;
            }
            set
            {
                base.MenuManager = value;
            }
        }

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public virtual void EndInit()
        {
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // The filter is released on both disposal paths, including finalization, and
            // subscribers to SearchMenuClick are dropped.
            this.Filter = null;
            this.SearchMenuClick = null;

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
