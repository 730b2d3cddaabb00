// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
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
            LookAndFeel = new UserLookAndFeel(this);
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
