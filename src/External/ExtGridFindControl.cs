/*
 * Extends the grid's find panel with a "Search:" label, a width-capped search box and, optionally,
 * a small icon button that empties the search and returns focus to the box. The icon button is
 * created the first time the panel becomes visible, and its handlers are detached on dispose.
 * Arrow and Tab keys move focus between the box, the icon and the grid rows. At the panel's edge
 * the keys raise TabAvailable, and the host answers through the event's Handled flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout;
using DevExpress.Utils;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtGridFindControl : FindControl, IControlState, IFindControl
    {
        /// <summary>
        /// Null when the view passed in is not an ExtGridView; key handling then falls back
        /// entirely to the base find panel.
        /// </summary>
        private readonly ExtGridView _extGridView;
        private CloseButton _btnClearSearch;
        private readonly bool _showFindPanelClearAsIcon;
        private readonly bool _allowDownArrowToFocusAutoFilterRow;
        private System.ComponentModel.IContainer components;

        [DefaultValue(ControlState.Default)]
        public ControlState CurrentState { get; set; }

        /// <summary>
        /// The getter returns null until the icon button has been created on first visibility.
        /// </summary>
        public Size? ClearButtonSize
        {
            get { return _btnClearSearch?.Size; }
            set { _btnClearSearch.Size = (Size) value; }
        }

        /// <summary>
        /// Raised when focus should leave the panel forwards or backwards; a subscriber sets
        /// Handled to tell the key processing that the key was consumed.
        /// </summary>
        public event TabEventHandler TabAvailable;

        public ExtGridFindControl(ColumnView view, object properties, bool showFindPanelClearAsIcon, bool allowDownArrowToFocusAutoFilterRow)
            : base(view, properties)
        {
            _extGridView = view as ExtGridView;
            _allowDownArrowToFocusAutoFilterRow = allowDownArrowToFocusAutoFilterRow;
            CustomizeControl();

            _showFindPanelClearAsIcon = showFindPanelClearAsIcon;

            if (_showFindPanelClearAsIcon)
            {
                // The icon button is only created in icon mode, so these handlers are attached
                // only then and detached again on dispose.
                VisibleChanged += ExtGridFindControl_VisibleChanged;
                Disposed += ExtGridFindControl_Disposed;
            }
        }

        private void ExtGridFindControl_Disposed(object sender, EventArgs e)
        {
            VisibleChanged -= ExtGridFindControl_VisibleChanged;
            Disposed -= ExtGridFindControl_Disposed;

            if (_btnClearSearch == null) return;

            _btnClearSearch.Click -= btnClearSearch_Click;
        }

        public void FocusClearButton()
        {
            if (_btnClearSearch == null) return;

            _btnClearSearch.Focus();
        }

        public void ResetToolTip()
        {
            var controller = _extGridView?.GridControl.ToolTipController;
            FindEdit.ToolTipController = controller;
            if (_btnClearSearch != null)
            {
                _btnClearSearch.ToolTipController = controller;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Arrow keys with Ctrl, Shift or Alt held go to the base handling unchanged.
            if (_extGridView == null || ModifierKeys != Keys.None) return base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.Right && _btnClearSearch != null)
            {
                // Right moves from the search box to the icon only when the box holds no search
                // text, so with text present the key still moves the caret; a second Right from
                // the icon hands focus onward through TabAvailable.
                if (FindEdit.ContainsFocus && string.IsNullOrWhiteSpace(FindEdit.AutoSearchText))
                {
                    _btnClearSearch.Focus();
                    return true;
                }

                if (_btnClearSearch.Focused)
                {
                    return FireTabAvailableEvent(true);
                }
            }

            if (keyData == Keys.Left || keyData == Keys.Up)
            {
                if (ClearButtonFocussed())
                {
                    FocusFindEdit();
                    return true;
                }
            }

            if (keyData == Keys.Up && FindEdit.ContainsFocus)
            {
                return FireTabAvailableEvent(false);
            }

            if (keyData == Keys.Down)
            {
                // Down from either the search box or the icon always consumes the key. It lands in
                // the auto filter row's first filterable column when that option is on and the row
                // is shown, and otherwise in the first row's first focusable column.
                if (FindEdit.ContainsFocus || ClearButtonFocussed())
                {
                    if (_allowDownArrowToFocusAutoFilterRow && _extGridView.OptionsView.ShowAutoFilterRow)
                    {
                        _extGridView.FocusAutoFilterRow(_extGridView.FirstAutoFilterableColumn);
                    }
                    else
                    {
                        _extGridView.FocusFirstRow(_extGridView.FirstFocusableColumn);
                    }

                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private bool ClearButtonFocussed()
        {
            return (_btnClearSearch != null && _btnClearSearch.Focused);
        }

        protected override bool ProcessTabKey(bool forward)
        {
            // Returning false lets default tab handling run in these cases: outside icon mode,
            // with no subscriber, when tabbing back from anywhere but the search box, or when
            // tabbing forward while an existing icon button is not focused.
            if (!_showFindPanelClearAsIcon || TabAvailable == null || (!forward && !FindEdit.ContainsFocus) || (forward && _btnClearSearch != null && !_btnClearSearch.Focused))
                return false;

            return FireTabAvailableEvent(forward);
        }

        private bool FireTabAvailableEvent(bool forward)
        {
            if (TabAvailable == null) return false;

            var tabEventArgs = new TabEventArgs {Direction = forward ? TabDirection.Forward : TabDirection.Backward};
            TabAvailable.Invoke(tabEventArgs);
            // The result tells the key handling whether the subscriber took the focus; with no
            // subscriber the key is reported as unhandled.
            return tabEventArgs.Handled;
        }

        private void ExtGridFindControl_VisibleChanged(object sender, EventArgs e)
        {
            if (this._showFindPanelClearAsIcon && base.Visible)
            {
                ShowClearSearchAsIconButton();
            }
        }

        private void ShowClearSearchAsIconButton()
        {
            if (_btnClearSearch != null) return;

            // Sits one pixel right of the search box and level with it; for a box at X 74 and 247
            // wide, the button lands at X 322.
            _btnClearSearch = new CloseButton
            {
                Size = new Size(20, 20),
                Name = "_btnClearSearch",
                ToolTip = "Clears the search",
                Location = new Point(FindEdit.Location.X + FindEdit.Size.Width + 1, FindEdit.Location.Y),
                StyleController = layoutControl1
            };

            _btnClearSearch.Click += btnClearSearch_Click;
            layoutControl1.Controls.Add(_btnClearSearch);
        }

        private void btnClearSearch_Click(object sender, EventArgs e)
        {
            ClearSearchEdit();
            FocusFindEdit();
        }

        private void CustomizeControl()
        {
            CustomizeButtons();
            CustomizeLayoutControl();
        }

        private void CustomizeButtons()
        {
            lciFind.TextVisible = true;
            lciFind.Text = "Search:";
            
            // The base panel's Find and Clear buttons are hidden, leaving the icon button as the
            // only clear control the panel adds.
            FindButton.Visible = false;
            ClearButton.Visible = false;

            // A height of zero leaves the height unlimited while capping the width at 300 pixels.
            FindEdit.MaximumSize = new Size(300, 0);
            FindEdit.Properties.Buttons[0].Visible = false;
            FindEdit.ToolTip = "Type a search term to find a record in the list.\n\nAs you type, all records that contain this text will be listed.\n\nPress Ctrl+Shift+F to focus the search textbox.";
        }

        #region Designer

        public Font LciFindLabelFont
        {
            get { return lciFind.AppearanceItemCaption.Font; }
            set { lciFind.AppearanceItemCaption.Font = value; }
        }

        private void CustomizeLayoutControl()
        {
            layoutControl1.AllowCustomization = false;
        }

        #endregion

        private void ClearSearchEdit()
        {
            FindEdit.Text = string.Empty;
            // Clearing the view's find filter directly, as well as the text, leaves the grid
            // unfiltered after the click.
            View.ApplyFindFilter(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize) (lciCloseButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (FindEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (lciFind)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (layoutControl1)).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (lciFindButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (lciClearButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (lcGroupMain)).BeginInit();
            SuspendLayout();
            // 
            // ClearButton
            // 
            ClearButton.Location = new Point(389, 18);
            // 
            // lciCloseButton
            // 
            lciCloseButton.Size = new Size(20, 38);
            // 
            // CloseButton
            // 
            CloseButton.Enabled = false;
            CloseButton.Location = new Point(12, 21);
            CloseButton.TabStop = false;
            // 
            // FindEdit
            // 
            FindEdit.Location = new Point(74, 19);
            FindEdit.Size = new Size(247, 20);
            // 
            // lciFind
            // 
            lciFind.Size = new Size(293, 38);
            lciFind.Text = "Search:";
            lciFind.TextSize = new Size(37, 13);
            lciFind.TextToControlDistance = 5;
            lciFind.TextVisible = true;
            // 
            // layoutControl1
            // 
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(2479, 166, 250, 350);
            layoutControl1.OptionsView.UseSkinIndents = false;
            layoutControl1.Size = new Size(461, 58);
            layoutControl1.Controls.SetChildIndex(CloseButton, 0);
            layoutControl1.Controls.SetChildIndex(FindEdit, 0);
            layoutControl1.Controls.SetChildIndex(FindEdit, 0);
            layoutControl1.Controls.SetChildIndex(ClearButton, 0);
            // 
            // FindEdit
            // 
            FindEdit.Location = new Point(325, 18);
            // 
            // lciFindButton
            // 
            lciFindButton.Location = new Point(313, 0);
            lciFindButton.Size = new Size(64, 38);
            // 
            // lciClearButton
            // 
            lciClearButton.Location = new Point(377, 0);
            lciClearButton.Size = new Size(64, 38);
            // 
            // lcGroupMain
            // 
            lcGroupMain.OptionsItemText.TextToControlDistance = 5;
            lcGroupMain.Size = new Size(461, 58);
            // 
            // ExtGridFindControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ExtGridFindControl";
            Size = new Size(461, 58);
            ((System.ComponentModel.ISupportInitialize) (lciCloseButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (FindEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (lciFind)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (layoutControl1)).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (lciFindButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (lciClearButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (lcGroupMain)).EndInit();
            ResumeLayout(false);
            
        }

        /// <summary>
        /// Passed as a reference to subscribers so that the Handled value they set can be read back
        /// after the event returns.
        /// </summary>
        public class TabEventArgs
        {
            public TabDirection Direction;
            public bool Handled;
        }

        public enum TabDirection
        {
            Forward,
            Backward
        }

        public delegate void TabEventHandler(TabEventArgs e);
    }
}
