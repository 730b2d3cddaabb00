// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// The base of the editors: a value (EditValue) with change events, settings kept in a
    /// repository item (Properties), an error text and the menu manager that shows its popup
    /// menus. A value the user typed is checked when the editor validates; OnInvalidValue decides
    /// what happens to a value that does not fit.
    /// </summary>
    public class BaseEdit : BaseControl
    {
        private readonly RepositoryItem _properties;
        private object _editValue;
        private string _errorText = string.Empty;
        private ErrorProvider _errorProvider;

        public BaseEdit()
        {
            _properties = EditorRegistrationInfo.Default.CreateRepositoryItem(EditorTypeName) ?? CreateRepositoryItem();
            _properties.SetOwnerEdit(this);
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
        }

        public event EventHandler EditValueChanged;

        public event ChangingEventHandler EditValueChanging;

        /// <summary>Lets handlers change the text shown for the value while the editor is not edited.</summary>
        public event EventHandler<CustomDisplayTextEventArgs> CustomDisplayText;

        /// <summary>Lets handlers turn the typed text into the value themselves.</summary>
        public event EventHandler<ConvertEditValueEventArgs> ParseEditValue;

        /// <summary>Raised for a value that does not fit; the handler may change the message.</summary>
        public event EventHandler<InvalidValueExceptionEventArgs> InvalidValue;

        /// <summary>Raised with a PropertyChangedEventArgs naming the setting that changed.</summary>
        public event EventHandler PropertiesChanged;

        public RepositoryItem Properties => _properties;

        /// <summary>The name the editor is registered under; a registered name gives the editor its registered settings.</summary>
        public virtual string EditorTypeName => "BaseEdit";

        public virtual object EditValue
        {
            get => _editValue;
            set => SetEditValue(value);
        }

        /// <summary>The value before the last change; while the user types, the value before the typing began.</summary>
        public object OldEditValue { get; private set; }

        public bool ReadOnly
        {
            get => _properties.ReadOnly;
            set => _properties.ReadOnly = value;
        }

        public BorderStyles BorderStyle
        {
            get => _properties.BorderStyle;
            set => _properties.BorderStyle = value;
        }

        /// <summary>Shows the editor's hints (such as an error beside a grid cell).</summary>
        public ToolTipController ToolTipController { get; set; }

        /// <summary>The editor has the focus, so the user is editing in it.</summary>
        public bool IsEditorActive => ContainsFocus;

        /// <summary>Selects the whole text (editors that have one).</summary>
        public virtual void SelectAll()
        {
        }

        /// <summary>Clicks the editor as the user would (a grid hands on the click of a cell).</summary>
        internal void PerformClickCore(EventArgs e)
        {
            OnClick(e);
        }

        /// <summary>Shows the editor's popup menus; without one the editor shows them itself.</summary>
        public IDXMenuManager MenuManager { get; set; }

        /// <summary>A message shown beside the editor with an error icon; empty hides it.</summary>
        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value ?? string.Empty;
                if (_errorProvider == null && _errorText.Length == 0)
                {
                    return;
                }

                if (_errorProvider == null)
                {
                    _errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                }

                _errorProvider.SetError(this, _errorText);
            }
        }

        protected override Size DefaultSize => new Size(100, 20);

        /// <summary>The size the editor needs for its content.</summary>
        public virtual Size CalcBestSize()
        {
            return Size;
        }

        protected virtual RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItem();
        }

        protected virtual void OnEditValueChanging(ChangingEventArgs e)
        {
            EditValueChanging?.Invoke(this, e);
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            _properties.RaiseEditValueChanged(this);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            _properties.RaiseClick(this, e);
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            _properties.RaiseKeyDown(this, e);
        }

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyUp(e);
            _properties.RaiseKeyUp(this, e);
        }

        /// <summary>
        /// Called for a value that does not fit. Raises InvalidValue and shows its message; false
        /// keeps the focus in the editor until the value is mended. A true result lets the value
        /// stand as typed where the editor can hold it as text, or puts the last value back.
        /// </summary>
        protected virtual bool OnInvalidValue(Exception sourceException)
        {
            var e = new InvalidValueExceptionEventArgs(sourceException, sourceException.Message);
            InvalidValue?.Invoke(this, e);
            ErrorText = e.ErrorText;
            return false;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (!CommitText())
            {
                e.Cancel = true;
                return;
            }

            base.OnValidating(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyProperties();
            Invalidate(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _errorProvider?.Dispose();
                _properties.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>Called by the settings when one of them changes.</summary>
        internal void OnPropertiesChanged(string propertyName)
        {
            OnPropertiesChangedCore(propertyName);
            Invalidate(true);
            PropertiesChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal virtual void OnPropertiesChangedCore(string propertyName)
        {
            ApplyProperties();
        }

        /// <summary>Puts the settings onto the control's parts.</summary>
        internal virtual void ApplyProperties()
        {
        }

        /// <summary>Takes a pending typed text as the value; false when the editor must keep the focus.</summary>
        internal virtual bool CommitText()
        {
            return true;
        }

        /// <summary>Keeps OldEditValue as it is through the next changes.</summary>
        internal bool HoldOldEditValue { get; set; }

        /// <summary>Makes the current value the old one, as an edit starts from it.</summary>
        internal void BeginEditValueChange()
        {
            OldEditValue = _editValue;
        }

        internal bool OnInvalidValueCore(Exception sourceException)
        {
            return OnInvalidValue(sourceException);
        }

        /// <summary>
        /// Sets the value through EditValueChanging and EditValueChanged. A changing handler may
        /// cancel the change or replace the new value.
        /// </summary>
        internal void SetEditValue(object value)
        {
            if (Equals(_editValue, value))
            {
                OnEditValueUnchanged();
                return;
            }

            var args = new ChangingEventArgs(_editValue, value);
            OnEditValueChanging(args);
            if (args.Cancel)
            {
                OnEditValueUnchanged();
                return;
            }

            if (!HoldOldEditValue)
            {
                OldEditValue = _editValue;
            }

            _editValue = args.NewValue;
            OnEditValueSet();
            OnEditValueChanged();
        }

        /// <summary>Called after a new value is stored, before EditValueChanged.</summary>
        internal virtual void OnEditValueSet()
        {
            Invalidate();
        }

        internal virtual void OnEditValueUnchanged()
        {
        }

        /// <summary>The text shown while the editor is not being edited, after CustomDisplayText.</summary>
        internal string GetDisplayText(object value)
        {
            var text = _properties.GetDisplayText(value);
            if (CustomDisplayText == null)
            {
                return text;
            }

            var e = new CustomDisplayTextEventArgs(value, text);
            CustomDisplayText(this, e);
            return e.DisplayText;
        }

        /// <summary>Raises ParseEditValue; true when a handler gave the value.</summary>
        internal bool RaiseParseEditValue(string text, out object value)
        {
            var e = RaiseParseEditValue(text);
            value = e.Value;
            return e.Handled;
        }

        internal ConvertEditValueEventArgs RaiseParseEditValue(string text)
        {
            var e = new ConvertEditValueEventArgs(text);
            ParseEditValue?.Invoke(this, e);
            return e;
        }

        /// <summary>The appearance of the editor's current state, or null for the normal one.</summary>
        internal AppearanceObject StateAppearance(bool focused)
        {
            if (!Enabled || !_properties.Enabled) return _properties.AppearanceDisabled;
            if (_properties.ReadOnly) return _properties.AppearanceReadOnly;
            return focused ? _properties.AppearanceFocused : null;
        }

        internal Color EffectiveBackColor(bool focused)
        {
            var normal = _properties.Appearance.GetBackColor(BackColor);
            return StateAppearance(focused)?.GetBackColor(normal) ?? normal;
        }

        internal Color EffectiveForeColor(bool focused)
        {
            var normal = _properties.Appearance.GetForeColor(ForeColor);
            if (!Enabled && !_properties.AppearanceDisabled.Options.UseForeColor)
            {
                return SystemColors.GrayText;
            }

            return StateAppearance(focused)?.GetForeColor(normal) ?? normal;
        }

        internal Font EffectiveFont(bool focused)
        {
            var normal = _properties.Appearance.GetFont(Font);
            return StateAppearance(focused)?.GetFont(normal) ?? normal;
        }

        internal TextOptions EffectiveTextOptions(bool focused)
        {
            var state = StateAppearance(focused);
            if (state != null && state.Options.UseTextOptions)
            {
                return state.TextOptions;
            }

            return _properties.Appearance.Options.UseTextOptions ? _properties.Appearance.TextOptions : null;
        }

        /// <summary>Draws the background and the border in the colours of the current state.</summary>
        internal void DrawFrame(Graphics graphics, bool focused)
        {
            using (var brush = new SolidBrush(EffectiveBackColor(focused)))
            {
                graphics.FillRectangle(brush, ClientRectangle);
            }

            if (_properties.BorderStyle == BorderStyles.NoBorder)
            {
                return;
            }

            var state = StateAppearance(focused);
            var normal = _properties.Appearance.GetBorderColor(focused ? SystemColors.Highlight : SystemColors.ControlDark);
            using (var pen = new Pen(state?.GetBorderColor(normal) ?? normal))
            {
                graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }

        internal int BorderWidth => _properties.BorderStyle == BorderStyles.NoBorder ? 0 : 1;
    }
}
