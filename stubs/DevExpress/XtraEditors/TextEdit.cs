// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A text editor hosting a TextBox. Typed text becomes EditValue as soon as it fits the mask
    /// (None: the text itself; Numeric: a decimal; DateTime: a date; RegEx: the text once the
    /// whole pattern matches). While focused the editor shows the edit text, otherwise the
    /// display text (display format or mask, then CustomDisplayText). A right click builds the
    /// standard menu and hands it to the MenuManager.
    /// </summary>
    public class TextEdit : BaseEdit
    {
        private const int WmSetFocus = 0x0007;
        private const int WmKillFocus = 0x0008;
        private readonly TextBoxMaskBox _maskBox;
        private MaskManager _mask;
        private bool _updatingText;
        private bool _settingFromText;
        private bool _textInvalid;
        private bool _forwardingFocus;
        private bool _mouseInside;
        private bool _typing;
        private object _textValue;

        public TextEdit()
        {
            _maskBox = CreateMaskBoxInstance();
            _maskBox.Multiline = IsMultiline;
            if (IsMultiline)
            {
                _maskBox.ScrollBars = ScrollBars.Vertical;
                _maskBox.AcceptsReturn = true;
                _maskBox.WordWrap = true;
            }

            Controls.Add(_maskBox);
            UpdateMaskBox(true);
            ApplyProperties();
        }

        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        /// <summary>The text box the user types in.</summary>
        public TextBoxMaskBox MaskBox => _maskBox;

        public Control InnerControl => _maskBox;

        public override string Text
        {
            get => _maskBox?.Text ?? string.Empty;
            set
            {
                if (_maskBox != null)
                {
                    _maskBox.Text = value ?? string.Empty;
                }
            }
        }

        public int SelectionStart
        {
            get => _maskBox.SelectionStart;
            set => _maskBox.SelectionStart = value;
        }

        public int SelectionLength
        {
            get => _maskBox.SelectionLength;
            set => _maskBox.SelectionLength = value;
        }

        public string SelectedText
        {
            get => _maskBox.SelectedText;
            set => _maskBox.SelectedText = value;
        }

        public bool CanUndo => _maskBox.CanUndo;

        internal virtual bool IsMultiline => false;

        /// <summary>The width kept free at the right end for the editor's buttons.</summary>
        internal virtual int ButtonsWidth => 0;

        public override void SelectAll()
        {
            _maskBox.SelectAll();
        }

        public void Select(int start, int length)
        {
            _maskBox.Select(start, length);
        }

        public void Undo()
        {
            _maskBox.Undo();
        }

        public void Cut()
        {
            _maskBox.Cut();
        }

        public void Copy()
        {
            _maskBox.Copy();
        }

        /// <summary>Pastes the clipboard's text only where the text it gives fits the mask and MaxLength.</summary>
        public void Paste()
        {
            var paste = CaseAdjusted(Clipboard.GetText());
            var next = _maskBox.Text.Remove(_maskBox.SelectionStart, _maskBox.SelectionLength).Insert(_maskBox.SelectionStart, paste);
            if (_mask.IsTextAcceptable(next) && next.Length <= _maskBox.MaxLength)
            {
                _maskBox.Paste();
            }
        }

        public override Size CalcBestSize()
        {
            var text = TextRenderer.MeasureText(Text.Length > 0 ? Text : "W", EffectiveFont(false));
            return new Size(text.Width + 2 * BorderWidth + 6 + ButtonsWidth, PreferredEditHeight);
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTextEdit();
        }

        /// <summary>Makes the text box the editor hosts; called once, from the constructor.</summary>
        protected virtual TextBoxMaskBox CreateMaskBoxInstance()
        {
            return new TextBoxMaskBox(this);
        }

        /// <summary>Whether the editor types through its text box.</summary>
        protected virtual bool IsMaskBoxAvailable => _maskBox != null && !_maskBox.IsDisposed;

        /// <summary>Called after the text box was given the text for the value (edit or display text).</summary>
        protected virtual void UpdateMaskBoxDisplayText()
        {
        }

        /// <summary>Called when the text box gets the focus; raises the editor's GotFocus.</summary>
        protected virtual void OnMaskBox_GotFocus(object sender, EventArgs e)
        {
            ApplyProperties();
            OnGotFocus(e);
        }

        /// <summary>Called when the text box loses the focus; shows the display text and raises LostFocus.</summary>
        protected virtual void OnMaskBox_LostFocus(object sender, EventArgs e)
        {
            _typing = false;
            if (!_textInvalid)
            {
                RefreshText(false);
            }

            ApplyProperties();
            OnLostFocus(e);
        }

        /// <summary>Called when the user changed the text: takes it as the value when it fits.</summary>
        protected virtual void OnMaskBox_ValueChanged(object sender, EventArgs e)
        {
            if (!_typing)
            {
                _typing = true;
                BeginEditValueChange();
            }

            if (TryParseText(_maskBox.Text, out var value))
            {
                _textInvalid = false;
                if (ErrorText.Length > 0)
                {
                    ErrorText = string.Empty;
                }

                SetValueFromText(value);
            }
            else
            {
                _textInvalid = true;
            }
        }

        /// <summary>
        /// Puts the mask of the settings into force. A mask that cannot be used (for example a
        /// regular expression that does not parse) throws, and the previous mask stays in force.
        /// </summary>
        protected virtual void UpdateMaskBox(bool always)
        {
            _mask = new MaskManager(Properties.Mask);
            _maskBox.Mask.Assign(Properties.Mask);
            if (always || !_textInvalid)
            {
                RefreshText(_maskBox.Focused);
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            if (!_textInvalid)
            {
                RefreshText(true);
            }

            base.OnEnter(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            _typing = false;
            base.OnValidated(e);
            if (!_textInvalid)
            {
                RefreshText(false);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            OnMaskBoxHover(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            OnMaskBoxHover(false);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutMaskBox();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutMaskBox();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ApplyProperties();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            ApplyProperties();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            ApplyProperties();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            DrawFrame(e.Graphics, _maskBox.Focused);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (_maskBox != null && IsAutoHeight)
            {
                height = PreferredEditHeight;
            }

            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void WndProc(ref Message m)
        {
            // The editor's own window hands the focus on to the text box at once.
            if (m.Msg == WmSetFocus && _maskBox != null && _maskBox.CanFocus)
            {
                _forwardingFocus = true;
                try
                {
                    _maskBox.Focus();
                }
                finally
                {
                    _forwardingFocus = false;
                }

                return;
            }

            if (m.Msg == WmKillFocus && _forwardingFocus)
            {
                return;
            }

            base.WndProc(ref m);
        }

        private bool IsAutoHeight => Properties.AutoHeight && !IsMultiline;

        private int PreferredEditHeight => _maskBox.PreferredHeight + 2 * BorderWidth + 4;

        internal override void OnPropertiesChangedCore(string propertyName)
        {
            if (propertyName == nameof(RepositoryItemTextEdit.Mask))
            {
                UpdateMaskBox(false);
            }
            else if (!_maskBox.Focused && !_textInvalid)
            {
                RefreshText(false);
            }

            base.OnPropertiesChangedCore(propertyName);
        }

        internal override void ApplyProperties()
        {
            if (_maskBox == null)
            {
                return;
            }

            var p = Properties;
            var focused = _maskBox.Focused;
            _maskBox.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            _maskBox.CharacterCasing = p.CharacterCasing;
            _maskBox.PasswordChar = p.PasswordChar;
            _maskBox.ReadOnly = p.ReadOnly;
            _maskBox.Enabled = p.Enabled;
            _maskBox.BackColor = EffectiveBackColor(focused);
            _maskBox.ForeColor = EffectiveForeColor(focused);
            _maskBox.Font = EffectiveFont(focused);
            _maskBox.TextAlign = EffectiveTextOptions(focused)?.GetHorizontalAlignment() ?? HorizontalAlignment.Left;
            if (IsAutoHeight && Height != PreferredEditHeight)
            {
                Height = PreferredEditHeight;
            }

            LayoutMaskBox();
            Invalidate();
        }

        internal override void OnEditValueSet()
        {
            if (!_settingFromText || !Equals(EditValue, _textValue))
            {
                _typing = false;
                _textInvalid = false;
                RefreshText(_maskBox.ContainsFocus);
            }

            base.OnEditValueSet();
        }

        internal override void OnEditValueUnchanged()
        {
            if (!_settingFromText)
            {
                _textInvalid = false;
                RefreshText(_maskBox.ContainsFocus);
            }
        }

        /// <summary>
        /// A text that did not fit the mask goes to OnInvalidValue. When that accepts it, a mask
        /// that holds text keeps the typed text as the value; the others show the last value again.
        /// </summary>
        internal override bool CommitText()
        {
            if (!_textInvalid)
            {
                return true;
            }

            var error = new FormatException("The value '" + _maskBox.Text + "' is not valid for this field.");
            if (!OnInvalidValueCore(error))
            {
                return false;
            }

            _textInvalid = false;
            if (_mask.MaskType == MaskType.None || _mask.MaskType == MaskType.RegEx)
            {
                SetValueFromText(_maskBox.Text);
            }
            else
            {
                RefreshText(_maskBox.Focused);
            }

            return true;
        }

        /// <summary>Turns a text into a value: ParseEditValue first, then the mask.</summary>
        internal virtual bool TryParseText(string text, out object value)
        {
            if (RaiseParseEditValue(text, out value))
            {
                return true;
            }

            if (!_mask.TryParse(text, out value))
            {
                return false;
            }

            if (value == null && (_mask.MaskType == MaskType.None || _mask.MaskType == MaskType.RegEx))
            {
                value = text;
            }
            else if (value == null && _mask.MaskType == MaskType.Numeric && Properties.AllowNullInput == Utils.DefaultBoolean.False)
            {
                value = 0m;
            }

            return true;
        }

        /// <summary>Shows the text for the value: the edit text while editing, else the display text.</summary>
        internal void RefreshText(bool editing)
        {
            if (_maskBox == null || _mask == null)
            {
                return;
            }

            var text = editing ? GetEditText(EditValue) : GetDisplayText(EditValue);
            if (_maskBox.Text == text)
            {
                UpdateMaskBoxDisplayText();
                return;
            }

            var allSelected = _maskBox.TextLength > 0 && _maskBox.SelectionLength == _maskBox.TextLength;
            ShowText(text);
            if (allSelected)
            {
                _maskBox.SelectAll();
            }

            UpdateMaskBoxDisplayText();
        }

        /// <summary>Shows a text in the box without taking it as the value.</summary>
        internal void ShowText(string text)
        {
            _updatingText = true;
            try
            {
                _maskBox.Text = text;
            }
            finally
            {
                _updatingText = false;
            }
        }

        internal string GetEditText(object value)
        {
            return _mask.MaskType != MaskType.None ? _mask.Format(value) : Properties.EditFormat.GetDisplayText(value);
        }

        internal void OnMaskBoxTextChanged()
        {
            if (!_updatingText)
            {
                OnMaskBox_ValueChanged(_maskBox, EventArgs.Empty);
            }

            OnTextChanged(EventArgs.Empty);
        }

        internal void OnMaskBoxKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.Enter && Properties.ValidateOnEnterKey)
            {
                CommitText();
            }
            else if (!e.Handled && (e.KeyData == (Keys.Control | Keys.V) || e.KeyData == (Keys.Shift | Keys.Insert)))
            {
                e.SuppressKeyPress = true;
                if (!_maskBox.ReadOnly) Paste();
            }
        }

        /// <summary>
        /// A typed character the mask does not allow at its place is dropped. Under a date mask a
        /// typed character takes the place of the one at the caret, as long as there is one.
        /// </summary>
        internal void OnMaskBoxKeyPress(KeyPressEventArgs e)
        {
            OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || _maskBox.ReadOnly)
            {
                return;
            }

            var c = CaseAdjusted(e.KeyChar.ToString());
            var text = _maskBox.Text;
            var start = Math.Min(_maskBox.SelectionStart, text.Length);
            var length = Math.Min(_maskBox.SelectionLength, text.Length - start);
            var overwrite = _mask.MaskType == MaskType.DateTime && start < text.Length;
            var next = text.Remove(start, overwrite ? 1 : length).Insert(start, c);
            if (!_mask.IsTextAcceptable(next))
            {
                e.Handled = true;
            }
            else if (overwrite)
            {
                e.Handled = true;
                _maskBox.Text = next;
                _maskBox.Select(start + 1, 0);
            }
        }

        /// <summary>The text in the case the editor's CharacterCasing asks for.</summary>
        private string CaseAdjusted(string text)
        {
            return Properties.CharacterCasing == CharacterCasing.Upper ? text.ToUpper() : Properties.CharacterCasing == CharacterCasing.Lower ? text.ToLower() : text;
        }

        internal void OnMaskBoxKeyUp(KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        internal void OnMaskBoxFocusChanged(EventArgs e, bool gotFocus)
        {
            if (gotFocus)
            {
                OnMaskBox_GotFocus(_maskBox, e);
            }
            else
            {
                OnMaskBox_LostFocus(_maskBox, e);
            }
        }

        internal void OnMaskBoxClick(EventArgs e, bool doubleClick)
        {
            if (doubleClick)
            {
                OnDoubleClick(e);
            }
            else
            {
                OnClick(e);
            }
        }

        internal void OnMaskBoxMouseDown(MouseEventArgs e)
        {
            OnMouseDown(ToEditor(e));
        }

        internal void OnMaskBoxMouseUp(MouseEventArgs e)
        {
            OnMouseUp(ToEditor(e));
        }

        internal void OnMaskBoxMouseMove(MouseEventArgs e)
        {
            OnMouseMove(ToEditor(e));
        }

        internal virtual void OnMaskBoxMouseWheel(MouseEventArgs e)
        {
            OnMouseWheel(ToEditor(e));
        }

        /// <summary>MouseEnter and MouseLeave are raised once for the editor and its text box together.</summary>
        internal void OnMaskBoxHover(bool entering)
        {
            if (entering && !_mouseInside)
            {
                _mouseInside = true;
                base.OnMouseEnter(EventArgs.Empty);
            }
            else if (!entering && _mouseInside && !ClientRectangle.Contains(PointToClient(Cursor.Position)))
            {
                _mouseInside = false;
                base.OnMouseLeave(EventArgs.Empty);
            }
        }

        /// <summary>Builds the standard menu and hands it to the menu manager, or shows it when there is none.</summary>
        internal void ShowMenu(Point location)
        {
            var menu = CreateMenu();
            if (MenuManager != null)
            {
                MenuManager.ShowPopupMenu(menu, this, location);
            }
            else
            {
                new DXPopupStandardMenu(menu).Show(this, location);
            }
        }

        /// <summary>The menu a right click shows: the standard edit commands.</summary>
        protected virtual DXPopupMenu CreateMenu()
        {
            var editable = !ReadOnly && Enabled;
            var selected = SelectionLength > 0;
            var menu = new DXPopupMenu();
            menu.Items.Add(new DXMenuItem("&Undo", (s, e) => Undo()) { Enabled = editable && CanUndo });
            menu.Items.Add(new DXMenuItem("Cu&t", (s, e) => Cut()) { Enabled = editable && selected, BeginGroup = true });
            menu.Items.Add(new DXMenuItem("&Copy", (s, e) => Copy()) { Enabled = selected });
            menu.Items.Add(new DXMenuItem("&Paste", (s, e) => Paste()) { Enabled = editable && Clipboard.ContainsText() });
            menu.Items.Add(new DXMenuItem("&Delete", (s, e) => SelectedText = string.Empty) { Enabled = editable && selected });
            menu.Items.Add(new DXMenuItem("Select &All", (s, e) => SelectAll()) { Enabled = Text.Length > 0, BeginGroup = true });
            return menu;
        }

        /// <summary>
        /// Sets the value the user typed. OldEditValue is the value the typing began with until the
        /// value is set otherwise or the editor loses the focus or validates.
        /// </summary>
        private void SetValueFromText(object value)
        {
            _settingFromText = true;
            _textValue = value;
            HoldOldEditValue = true;
            try
            {
                EditValue = value;
            }
            finally
            {
                _settingFromText = false;
                HoldOldEditValue = false;
            }
        }

        private MouseEventArgs ToEditor(MouseEventArgs e)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X + _maskBox.Left, e.Y + _maskBox.Top, e.Delta);
        }

        private void LayoutMaskBox()
        {
            if (_maskBox == null)
            {
                return;
            }

            var border = BorderWidth;
            var width = Math.Max(0, Width - 2 * border - 4 - ButtonsWidth);
            if (IsMultiline)
            {
                _maskBox.SetBounds(border + 2, border + 1, width, Math.Max(0, Height - 2 * border - 2));
            }
            else
            {
                var height = _maskBox.PreferredHeight;
                _maskBox.SetBounds(border + 2, Math.Max(0, (Height - height) / 2), width, height);
            }
        }
    }
}
