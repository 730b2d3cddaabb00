/*
 * Customizes a DevExpress grid find panel. It hides the built-in Find and Clear buttons and labels
 * the search box "Search:". When the constructor flag is set, it also adds a small icon button
 * beside the edit that clears the search. That button is created the first time the panel becomes
 * visible, and its handler is detached on dispose. Arrow keys move focus between the search edit,
 * the icon button and the first grid row. Tab, and some arrow moves out of the panel, are offered
 * to TabAvailable subscribers, and their Handled flag decides whether the key is consumed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtBandedGridFindControl : FindControl,
                                                   StyleBehaviors.States.IControlState, StyleBehaviors.IFindControl
    {
        /// <summary>
        /// Null when the view passed in is not an ExtBandedGridView. ProcessCmdKey then leaves
        /// every key to the base handling.
        /// </summary>
        private readonly ExtBandedGridView _extBandedGridView;

        /// <summary>
        /// Stays null until ShowClearSearchAsIconButton runs, so each use checks it first.
        /// </summary>
        private CloseButton _btnClearSearch;

        private readonly bool _showFindPanelClearAsIcon;

        private System.ComponentModel.IContainer components = null;

        [System.ComponentModel.DefaultValue(StyleBehaviors.States.ControlState.Default)]
        public StyleBehaviors.States.ControlState CurrentState { get; set; }

        public Size? ClearButtonSize
        {
            // Returns null while the icon button has not been created yet.
            get { return _btnClearSearch?.Size; }

            set { _btnClearSearch.Size = (Size)value; }
        }

        public Font LciFindLabelFont
        {
            get { return lciFind.AppearanceItemCaption.Font; }

            set { lciFind.AppearanceItemCaption.Font = value; }
        }

        public event TabEventHandler TabAvailable;

        /// <summary>
        /// CustomizeControl runs before the flag is stored and does not read it. The visibility and
        /// dispose handlers are attached only when the flag is true, so without it no icon button
        /// is ever created.
        /// </summary>
        public ExtBandedGridFindControl(ColumnView view, object properties, bool showFindPanelClearAsIcon)
            : base(view, properties)
        {
            _extBandedGridView = view as ExtBandedGridView;

            CustomizeControl();

            _showFindPanelClearAsIcon = showFindPanelClearAsIcon;

            if (!_showFindPanelClearAsIcon) return;
            VisibleChanged += ExtBandedGridFindControl_VisibleChanged;
            Disposed += ExtBandedGridFindControl_Disposed;
        }

        /// <summary>
        /// Undoes the constructor's subscriptions and, if the icon button exists, its click
        /// subscription.
        /// </summary>
        private void ExtBandedGridFindControl_Disposed(object sender, EventArgs e)
        {
            VisibleChanged -= ExtBandedGridFindControl_VisibleChanged;
            Disposed -= ExtBandedGridFindControl_Disposed;

            if (_btnClearSearch == null) return;
            _btnClearSearch.Click -= btnClearSearch_Click;
        }

        public void FocusClearButton()
        {
            if (_btnClearSearch == null) return;

            _btnClearSearch.Focus();
        }

        /// <summary>
        /// Shares the grid control's tooltip controller with the search edit and, when present, the
        /// icon button. When the view is not an ExtBandedGridView, the controller used is null.
        /// </summary>
        public void ResetToolTip()
        {
            var toolTipController = _extBandedGridView?.GridControl.ToolTipController;

            FindEdit.ToolTipController = toolTipController;

            if (_btnClearSearch != null)
            {
                _btnClearSearch.ToolTipController = toolTipController;
            }
        }

        /// <summary>
        /// Only unmodified keys are handled here. Right in a blank edit moves to the icon. Right on
        /// the icon offers a forward tab to subscribers. Left or Up on the icon returns to the
        /// edit. Up in the edit offers a backward tab. Down from either focuses the first grid row.
        /// Anything else goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (_extBandedGridView == null || (ModifierKeys != Keys.None)) return base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.Right)
            {
                // The jump to the icon happens only when the edit's search text is blank or
                // whitespace. Otherwise Right falls through to the base handling.
                if (FindEdit.ContainsFocus && _btnClearSearch != null && string.IsNullOrWhiteSpace(FindEdit.AutoSearchText))
                {
                    _btnClearSearch.Focus();
                    return true;
                }

                if (_btnClearSearch != null && _btnClearSearch.Focused)
                {
                    return FireTabAvailableEvent(true);
                }
            }

            // This check comes before the Up-from-edit check, so Up on the icon returns to the
            // edit rather than leaving the panel.
            if ((keyData == Keys.Left || keyData == Keys.Up) && _btnClearSearch != null && _btnClearSearch.Focused)
            {
                FocusFindEdit();
                return true;
            }

            if (keyData == Keys.Up && FindEdit.ContainsFocus)
            {
                return FireTabAvailableEvent(false);
            }

            if (keyData == Keys.Down && (FindEdit.ContainsFocus || (_btnClearSearch != null && _btnClearSearch.Focused)))
            {                
                _extBandedGridView.FocusFirstRow();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A forward Tab is offered only from the icon button, and a backward Tab only from the
        /// search edit. Both also need the icon mode to be on and a subscriber to exist. In every
        /// other case false is returned, leaving the key to default processing.
        /// </summary>
        protected override bool ProcessTabKey(bool forward)
        {
            if (!_showFindPanelClearAsIcon || TabAvailable == null || !forward && !FindEdit.ContainsFocus ||
                forward && !_btnClearSearch.Focused)
            {
                return false;
            }

            if (!forward && !FindEdit.ContainsFocus)
            {
                return false;
            }

            return FireTabAvailableEvent(forward);
        }

        /// <summary>
        /// Returns false when nobody subscribes. Otherwise it returns whatever Handled value the
        /// subscriber left, which is false if untouched.
        /// </summary>
        private bool FireTabAvailableEvent(bool forward)
        {
            if (TabAvailable == null) return false;

            var tabEventArgs = new TabEventArgs { Direction = (forward ? TabDirection.Forward : TabDirection.Backward) };
            TabAvailable.Invoke(tabEventArgs);

            return tabEventArgs.Handled;
        }

        /// <summary>
        /// Runs on every visibility change, but ShowClearSearchAsIconButton builds the button only
        /// once.
        /// </summary>
        private void ExtBandedGridFindControl_VisibleChanged(object sender, EventArgs e)
        {
            if (_showFindPanelClearAsIcon && Visible)
            {
                ShowClearSearchAsIconButton();
            }
        }

        private void ShowClearSearchAsIconButton()
        {
            if (_btnClearSearch != null) return;
            
            // The button is placed one pixel right of the edit's right edge, aligned with its top,
            // and takes its style from layoutControl1.
            _btnClearSearch = new CloseButton
            { 
                Size = new Size(20, 20), Name = "_btnClearSearch", 
                Location = new Point(FindEdit.Location.X + FindEdit.Size.Width + 1, FindEdit.Location.Y),
                ToolTip = "Clears the search",
                StyleController = layoutControl1 
            };
            _btnClearSearch.Click += new EventHandler(btnClearSearch_Click);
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

        /// <summary>
        /// Hides the built-in buttons and the edit's first editor button. It limits the edit to 300
        /// pixels wide; the zero height leaves height unlimited.
        /// </summary>
        private void CustomizeButtons()
        {
            lciFind.TextVisible = true;
            lciFind.Text = @"Search:";
            FindButton.Visible = false;
            ClearButton.Visible = false;
            FindEdit.MaximumSize = new Size(300, 0);
            FindEdit.Properties.Buttons[0].Visible = false;
            FindEdit.ToolTip =
              "Type a search term to find a record in the list.\n\nAs you type, all records that contain this text will be listed.\n\nPress Ctrl+Shift+F to focus the search textbox.";
        }

        private void CustomizeLayoutControl()
        {
            layoutControl1.AllowCustomization = false;
        }

        /// <summary>
        /// Passing null to ApplyFindFilter resets the view's find filter along with the text, not
        /// just the visible box.
        /// </summary>
        private void ClearSearchEdit()
        {
            FindEdit.Text = string.Empty;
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)lciCloseButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)FindEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciFind).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lciFindButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciClearButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcGroupMain).BeginInit();
            SuspendLayout();
            // 
            // ClearButton
            // 
            this.ClearButton.Location = new System.Drawing.Point(389, 18);
            // 
            // lciCloseButton
            // 
            lciCloseButton.Size = new System.Drawing.Size(20, 38);
            // 
            // CloseButton
            // 
            this.CloseButton.Enabled = false;
            this.CloseButton.Location = new System.Drawing.Point(12, 21);
            this.CloseButton.TabStop = false;
            // 
            // FindEdit
            // 
            this.FindEdit.Location = new System.Drawing.Point(74, 19);
            this.FindEdit.Size = new System.Drawing.Size(247, 20);
            // 
            // lciFind
            // 
            this.lciFind.Size = new System.Drawing.Size(293, 38);
            this.lciFind.Text = "Search:";
            this.lciFind.TextSize = new System.Drawing.Size(37, 13);
            this.lciFind.TextToControlDistance = 5;
            this.lciFind.TextVisible = true;
            // 
            // layoutControl1
            // 
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(2479, 166, 250, 350);
            this.layoutControl1.OptionsView.UseSkinIndents = false;
            this.layoutControl1.Size = new System.Drawing.Size(461, 58);
            this.layoutControl1.Controls.SetChildIndex(this.CloseButton, 0);
            this.layoutControl1.Controls.SetChildIndex(this.FindButton, 0);
            this.layoutControl1.Controls.SetChildIndex(this.FindEdit, 0);
            this.layoutControl1.Controls.SetChildIndex(this.ClearButton, 0);
            // 
            // FindButton
            // 
            this.FindButton.Location = new System.Drawing.Point(325, 18);
            // 
            // lciFindButton
            // 
            this.lciFindButton.Location = new System.Drawing.Point(313, 0);
            this.lciFindButton.Size = new System.Drawing.Size(64, 38);
            // 
            // lciClearButton
            // 
            this.lciClearButton.Location = new System.Drawing.Point(377, 0);
            this.lciClearButton.Size = new System.Drawing.Size(64, 38);
            // 
            // lcGroupMain
            // 
            this.lcGroupMain.OptionsItemText.TextToControlDistance = 5;
            this.lcGroupMain.Size = new System.Drawing.Size(461, 58);
            // 
            // ExtGridFindControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ExtGridFindControl";
            this.Size = new System.Drawing.Size(461, 58);
            ((System.ComponentModel.ISupportInitialize)lciCloseButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)FindEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciFind).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lciFindButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciClearButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcGroupMain).EndInit();
            ResumeLayout(false);

        }
        #endregion

        public delegate void TabEventHandler(TabEventArgs e);

        /// <summary>
        /// The TabAvailable subscriber sets Handled. FireTabAvailableEvent returns it to WinForms
        /// as whether the key was processed.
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
    }
}
