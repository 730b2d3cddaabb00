// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout;

namespace DevExpress.XtraGrid.Controls
{
    /// <summary>
    /// The find panel above a view's rows: a close button, the find box (its layout item can
    /// show a caption) and the Find and Clear buttons, placed by a layout control. What is typed
    /// filters the view (ApplyFindFilter) after the view's find delay, or at once on Enter or Find.
    /// </summary>
    public class FindControl : XtraUserControl
    {
        private readonly Timer _delay = new Timer();
        private bool _settingText;

        /// <summary>
        /// The appearance's back colour, as in the suite's user controls: setting one sets the
        /// other, and an appearance put back without one gives the panel its ambient colour again.
        /// </summary>
        public override Color BackColor
        {
            get => Appearance.Options.UseBackColor ? Appearance.BackColor : base.BackColor;
            set => Appearance.BackColor = value;
        }

        public FindControl(ColumnView view, object properties)
        {
            View = view;
            layoutControl1 = new LayoutControl { Dock = DockStyle.Fill };
            lcGroupMain = layoutControl1.Root;
            lcGroupMain.LayoutMode = LayoutMode.Table;
            FindEdit = new FindControlEdit { Name = "FindEdit" };
            FindButton = new SimpleButton { Name = "FindButton", Text = GridLocalizer.Active.GetLocalizedString(GridStringId.FindControlFindButton) };
            ClearButton = new SimpleButton { Name = "ClearButton", Text = GridLocalizer.Active.GetLocalizedString(GridStringId.FindControlClearButton) };
            CloseButton = new CloseButton { Name = "CloseButton" };
            lciCloseButton = new LayoutControlItem { Name = "lciCloseButton", TextVisible = false, Padding = new XtraLayout.Utils.Padding(8) };
            lciFind = new LayoutControlItem { Name = "lciFind", Text = "Find", TextVisible = false, Padding = new XtraLayout.Utils.Padding(7) };
            lciFindButton = new LayoutControlItem { Name = "lciFindButton", TextVisible = false, Padding = new XtraLayout.Utils.Padding(6) };
            lciClearButton = new LayoutControlItem { Name = "lciClearButton", TextVisible = false, Padding = new XtraLayout.Utils.Padding(6) };
            var cells = lcGroupMain.OptionsTableLayoutGroup;
            foreach (var width in new[] { 34, 0, 76, 76 })
            {
                var column = cells.AddColumn();
                column.SizeType = width == 0 ? SizeType.Percent : SizeType.Absolute;
                column.Width = width == 0 ? 100 : width;
            }

            cells.AddRow();
            var index = 0;
            foreach (var (item, control) in new (LayoutControlItem, Control)[] { (lciCloseButton, CloseButton), (lciFind, FindEdit), (lciFindButton, FindButton), (lciClearButton, ClearButton) })
            {
                item.OptionsTableLayoutItem.ColumnIndex = index++;
                lcGroupMain.AddItem(item);
                item.Control = control;
            }

            Controls.Add(layoutControl1);
            Appearance.Changed += (s, e) => OnBackColorChanged(EventArgs.Empty);
            Height = 40;
            foreach (var button in new Control[] { FindButton, ClearButton, CloseButton })
            {
                button.VisibleChanged += (s, e) => FitColumns();
            }

            _delay.Tick += (s, e) => ApplyFind();
            FindEdit.EditValueChanged += (s, e) => OnFindTextChanged();
            FindEdit.KeyDown += FindEdit_KeyDown;
            FindButton.Click += (s, e) => ApplyFind();
            ClearButton.Click += (s, e) => ClearFind();
            CloseButton.Click += (s, e) => (View as Views.Grid.GridView)?.HideFindPanel();
            UpdateButtons();
            View.OptionsFind.Changed += (s, e) => UpdateButtons();
        }

        /// <summary>The view the panel filters.</summary>
        public ColumnView View { get; }

        public FindControlEdit FindEdit { get; }

        protected internal SimpleButton FindButton { get; }

        protected internal SimpleButton ClearButton { get; }

        protected internal SimpleButton CloseButton { get; }

        protected internal LayoutControl layoutControl1 { get; }

        protected internal LayoutControlGroup lcGroupMain { get; }

        protected internal LayoutControlItem lciFind { get; }

        protected internal LayoutControlItem lciFindButton { get; }

        protected internal LayoutControlItem lciClearButton { get; }

        protected internal LayoutControlItem lciCloseButton { get; }

        /// <summary>Puts the focus into the find box.</summary>
        public void FocusFindEdit()
        {
            FindEdit.Focus();
            FindEdit.SelectAll();
        }

        /// <summary>Shows the view's find text without searching again.</summary>
        internal void SetFindText(string text)
        {
            if (FindEdit.Text == text)
            {
                return;
            }

            _settingText = true;
            try
            {
                FindEdit.EditValue = text;
            }
            finally
            {
                _settingText = false;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && FindEdit.ContainsFocus)
            {
                if (string.IsNullOrEmpty(FindEdit.Text))
                {
                    (View as Views.Grid.GridView)?.HideFindPanel();
                }
                else
                {
                    ClearFind();
                }

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _delay.Dispose();
            }

            base.Dispose(disposing);
        }

        private void FindEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ApplyFind();
                e.Handled = true;
            }
        }

        private void OnFindTextChanged()
        {
            if (_settingText)
            {
                return;
            }

            _delay.Stop();
            _delay.Interval = Math.Max(1, View.OptionsFind.FindDelay);
            _delay.Start();
        }

        private void ApplyFind()
        {
            _delay.Stop();
            View.ApplyFindFilter(FindEdit.Text);
        }

        private void ClearFind()
        {
            FindEdit.Text = string.Empty;
            ApplyFind();
        }

        private void UpdateButtons()
        {
            CloseButton.Visible = View.OptionsFind.ShowCloseButton && !View.OptionsFind.AlwaysVisible;
            FindButton.Visible = View.OptionsFind.ShowFindButton;
            ClearButton.Visible = View.OptionsFind.ShowClearButton;
            FitColumns();
        }

        /// <summary>A hidden button's column of the layout takes no room.</summary>
        private void FitColumns()
        {
            var columns = lcGroupMain.OptionsTableLayoutGroup.ColumnDefinitions;
            columns[0].Width = CloseButton.Visible ? 34 : 0;
            columns[2].Width = FindButton.Visible ? 76 : 0;
            columns[3].Width = ClearButton.Visible ? 76 : 0;
            layoutControl1.PerformLayout();
        }
    }
}
