// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor, kept apart from the editor control so that they can also drive
    /// off-screen drawing. Every change is reported to the editor that owns the settings.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;
        private bool _enabled = true;
        private bool _autoHeight = true;
        private BorderStyles _borderStyle;
        private int _updateCount;
        private string _pendingChange;

        public RepositoryItem()
        {
            Appearance = CreateAppearance(nameof(Appearance));
            AppearanceDisabled = CreateAppearance(nameof(AppearanceDisabled));
            AppearanceFocused = CreateAppearance(nameof(AppearanceFocused));
            AppearanceReadOnly = CreateAppearance(nameof(AppearanceReadOnly));
            LookAndFeel = new UserLookAndFeel();
            LookAndFeel.StyleChanged += (s, e) => OnPropertiesChanged(nameof(LookAndFeel));
            DisplayFormat.Changed += (s, e) => OnPropertiesChanged(nameof(DisplayFormat));
            EditFormat.Changed += (s, e) => OnPropertiesChanged(nameof(EditFormat));
        }

        /// <summary>The editor these settings belong to, or null for settings of their own.</summary>
        public BaseEdit OwnerEdit { get; private set; }

        public virtual string EditorTypeName => "BaseEdit";

        public string Name { get; set; }

        public AppearanceObject Appearance { get; }

        public AppearanceObject AppearanceDisabled { get; }

        public AppearanceObject AppearanceFocused { get; }

        public AppearanceObject AppearanceReadOnly { get; }

        public UserLookAndFeel LookAndFeel { get; }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public FormatInfo EditFormat { get; } = new FormatInfo();

        public bool ReadOnly { get => _readOnly; set => Set(ref _readOnly, value, nameof(ReadOnly)); }

        public bool Enabled { get => _enabled; set => Set(ref _enabled, value, nameof(Enabled)); }

        /// <summary>The editor takes the height its font needs.</summary>
        public bool AutoHeight { get => _autoHeight; set => Set(ref _autoHeight, value, nameof(AutoHeight)); }

        public BorderStyles BorderStyle { get => _borderStyle; set => Set(ref _borderStyle, value, nameof(BorderStyle)); }

        /// <summary>Raised when an editor made from these settings changes its value.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>Raised when an editor made from these settings is clicked.</summary>
        public event EventHandler Click;

        public event System.Windows.Forms.KeyEventHandler KeyDown;

        public event System.Windows.Forms.KeyEventHandler KeyUp;

        /// <summary>
        /// Makes an editor of the kind these settings are for (the editor registered under
        /// EditorTypeName, else the editor of that name in the suite or in the assembly of these
        /// settings) and gives it these settings.
        /// </summary>
        public virtual BaseEdit CreateEditor()
        {
            var type = EditorRegistrationInfo.Default.Editors.Find(EditorTypeName)?.EditorType
                       ?? typeof(BaseEdit).Assembly.GetType("DevExpress.XtraEditors." + EditorTypeName)
                       ?? GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == EditorTypeName && typeof(BaseEdit).IsAssignableFrom(t))
                       ?? typeof(TextEdit);
            var editor = (BaseEdit)Activator.CreateInstance(type);
            editor.Properties.Assign(this);
            return editor;
        }

        /// <summary>Takes the settings (and the event handlers) of other settings of the same kind.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            if (item == null || item == this)
            {
                return;
            }

            BeginUpdate();
            try
            {
                Name = item.Name;
                ReadOnly = item.ReadOnly;
                Enabled = item.Enabled;
                AutoHeight = item.AutoHeight;
                BorderStyle = item.BorderStyle;
                Appearance.Assign(item.Appearance);
                AppearanceDisabled.Assign(item.AppearanceDisabled);
                AppearanceFocused.Assign(item.AppearanceFocused);
                AppearanceReadOnly.Assign(item.AppearanceReadOnly);
                LookAndFeel.UseDefaultLookAndFeel = item.LookAndFeel.UseDefaultLookAndFeel;
                LookAndFeel.UseWindowsXPTheme = item.LookAndFeel.UseWindowsXPTheme;
                LookAndFeel.Style = item.LookAndFeel.Style;
                LookAndFeel.SkinName = item.LookAndFeel.SkinName;
                DisplayFormat.FormatType = item.DisplayFormat.FormatType;
                DisplayFormat.FormatString = item.DisplayFormat.FormatString;
                EditFormat.FormatType = item.EditFormat.FormatType;
                EditFormat.FormatString = item.EditFormat.FormatString;
                EditValueChanged = item.EditValueChanged;
                Click = item.Click;
                KeyDown = item.KeyDown;
                KeyUp = item.KeyUp;
            }
            finally
            {
                EndUpdate();
            }
        }

        internal void RaiseEditValueChanged(BaseEdit editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);

        internal void RaiseClick(BaseEdit editor, EventArgs e) => Click?.Invoke(editor, e);

        internal void RaiseKeyDown(BaseEdit editor, System.Windows.Forms.KeyEventArgs e) => KeyDown?.Invoke(editor, e);

        internal void RaiseKeyUp(BaseEdit editor, System.Windows.Forms.KeyEventArgs e) => KeyUp?.Invoke(editor, e);

        /// <summary>The view info registered for EditorTypeName, or a plain one.</summary>
        public virtual BaseEditViewInfo CreateViewInfo()
        {
            return EditorRegistrationInfo.Default.Editors.Find(EditorTypeName)?.CreateViewInfo(this) ?? new BaseEditViewInfo(this);
        }

        /// <summary>The painter registered for EditorTypeName, or a plain one.</summary>
        public virtual BaseEditPainter CreatePainter()
        {
            return EditorRegistrationInfo.Default.Editors.Find(EditorTypeName)?.Painter ?? new BaseEditPainter();
        }

        /// <summary>Holds change reports back until EndUpdate.</summary>
        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0 && _pendingChange != null)
            {
                var change = _pendingChange;
                _pendingChange = null;
                OnPropertiesChanged(change);
            }
        }

        public virtual void BeginInit()
        {
            BeginUpdate();
        }

        public virtual void EndInit()
        {
            EndUpdate();
        }

        /// <summary>The text shown for a value when the editor is not being edited.</summary>
        internal virtual string GetDisplayText(object value)
        {
            return DisplayFormat.GetDisplayText(value);
        }

        internal void SetOwnerEdit(BaseEdit owner)
        {
            OwnerEdit = owner;
        }

        protected void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            OnPropertiesChanged(propertyName);
        }

        /// <summary>Tells the owning editor that its settings changed.</summary>
        protected void OnPropertiesChanged()
        {
            OnPropertiesChanged(string.Empty);
        }

        /// <summary>Tells the owning editor that the named setting changed.</summary>
        protected internal virtual void OnPropertiesChanged(string propertyName)
        {
            if (_updateCount > 0)
            {
                _pendingChange = propertyName;
                return;
            }

            OwnerEdit?.OnPropertiesChanged(propertyName);
        }

        private AppearanceObject CreateAppearance(string name)
        {
            var appearance = new AppearanceObject();
            appearance.Changed += (s, e) => OnPropertiesChanged(name);
            return appearance;
        }
    }
}
