// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a text editor: mask, length, casing, password character, null input.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;
        private CharacterCasing _characterCasing;
        private char _passwordChar;
        private DefaultBoolean _allowNullInput;

        public RepositoryItemTextEdit()
        {
            Mask.Changed += (s, e) => OnPropertiesChanged(nameof(Mask));
        }

        public override string EditorTypeName => "TextEdit";

        public MaskProperties Mask { get; } = new MaskProperties();

        /// <summary>Enter commits the typed text as the value, as leaving the editor does.</summary>
        public bool ValidateOnEnterKey { get; set; }

        /// <summary>The most characters the user may type; 0 means no limit.</summary>
        public int MaxLength { get => _maxLength; set => Set(ref _maxLength, value < 0 ? 0 : value, nameof(MaxLength)); }

        public CharacterCasing CharacterCasing { get => _characterCasing; set => Set(ref _characterCasing, value, nameof(CharacterCasing)); }

        public char PasswordChar { get => _passwordChar; set => Set(ref _passwordChar, value, nameof(PasswordChar)); }

        /// <summary>Whether clearing the text gives a null value; with False a blank numeric text gives 0.</summary>
        public DefaultBoolean AllowNullInput { get => _allowNullInput; set => Set(ref _allowNullInput, value, nameof(AllowNullInput)); }

        /// <summary>With a mask that is also the display format, the mask formats the shown value.</summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemTextEdit source && source != this)
            {
                MaxLength = source.MaxLength;
                CharacterCasing = source.CharacterCasing;
                PasswordChar = source.PasswordChar;
                AllowNullInput = source.AllowNullInput;
                Mask.Assign(source.Mask);
                ValidateOnEnterKey = source.ValidateOnEnterKey;
            }
        }

        internal override string GetDisplayText(object value)
        {
            if (Mask.UseMaskAsDisplayFormat && Mask.MaskType != MaskType.None)
            {
                try
                {
                    return new MaskManager(Mask).Format(value);
                }
                catch (System.Exception)
                {
                    return base.GetDisplayText(value);
                }
            }

            return base.GetDisplayText(value);
        }
    }
}
