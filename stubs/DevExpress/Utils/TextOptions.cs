// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// How an appearance lays out text: alignment, wrapping, trimming and the hot-key prefix.
    /// </summary>
    public class TextOptions
    {
        private HorzAlignment _hAlignment;
        private VertAlignment _vAlignment;
        private WordWrap _wordWrap;
        private Trimming _trimming;
        private HKeyPrefix _hotkeyPrefix;

        public TextOptions()
        {
        }

        public TextOptions(HorzAlignment hAlignment, VertAlignment vAlignment, WordWrap wordWrap, Trimming trimming, HKeyPrefix hotkeyPrefix)
        {
            _hAlignment = hAlignment;
            _vAlignment = vAlignment;
            _wordWrap = wordWrap;
            _trimming = trimming;
            _hotkeyPrefix = hotkeyPrefix;
        }

        internal event EventHandler Changed;

        public HorzAlignment HAlignment { get => _hAlignment; set => Set(ref _hAlignment, value); }

        public VertAlignment VAlignment { get => _vAlignment; set => Set(ref _vAlignment, value); }

        public WordWrap WordWrap { get => _wordWrap; set => Set(ref _wordWrap, value); }

        public Trimming Trimming { get => _trimming; set => Set(ref _trimming, value); }

        public HKeyPrefix HotkeyPrefix { get => _hotkeyPrefix; set => Set(ref _hotkeyPrefix, value); }

        public void Assign(TextOptions options)
        {
            _hAlignment = options._hAlignment;
            _vAlignment = options._vAlignment;
            _wordWrap = options._wordWrap;
            _trimming = options._trimming;
            _hotkeyPrefix = options._hotkeyPrefix;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The flags TextRenderer draws with; the defaults are given by the caller.</summary>
        internal TextFormatFlags GetFlags(HorzAlignment defaultH, VertAlignment defaultV)
        {
            var flags = TextFormatFlags.NoPadding;
            switch (_hAlignment == HorzAlignment.Default ? defaultH : _hAlignment)
            {
                case HorzAlignment.Center: flags |= TextFormatFlags.HorizontalCenter; break;
                case HorzAlignment.Far: flags |= TextFormatFlags.Right; break;
                default: flags |= TextFormatFlags.Left; break;
            }

            switch (_vAlignment == VertAlignment.Default ? defaultV : _vAlignment)
            {
                case VertAlignment.Top: flags |= TextFormatFlags.Top; break;
                case VertAlignment.Bottom: flags |= TextFormatFlags.Bottom; break;
                default: flags |= TextFormatFlags.VerticalCenter; break;
            }

            flags |= _wordWrap == WordWrap.Wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
            switch (_trimming)
            {
                case Trimming.EllipsisCharacter:
                case Trimming.EllipsisWord: flags |= TextFormatFlags.EndEllipsis; break;
                case Trimming.EllipsisPath: flags |= TextFormatFlags.PathEllipsis; break;
            }

            switch (_hotkeyPrefix)
            {
                case HKeyPrefix.None: flags |= TextFormatFlags.NoPrefix; break;
                case HKeyPrefix.Hide: flags |= TextFormatFlags.HidePrefix; break;
            }

            return flags;
        }

        public StringFormat GetStringFormat()
        {
            var format = new StringFormat
            {
                Alignment = _hAlignment == HorzAlignment.Center ? StringAlignment.Center : _hAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near,
                LineAlignment = _vAlignment == VertAlignment.Top ? StringAlignment.Near : _vAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center
            };
            if (_wordWrap != WordWrap.Wrap)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }

            format.Trimming = _trimming == Trimming.None ? StringTrimming.None : _trimming == Trimming.Character ? StringTrimming.Character : StringTrimming.EllipsisCharacter;
            return format;
        }

        internal HorizontalAlignment GetHorizontalAlignment()
        {
            switch (_hAlignment)
            {
                case HorzAlignment.Center: return HorizontalAlignment.Center;
                case HorzAlignment.Far: return HorizontalAlignment.Right;
                default: return HorizontalAlignment.Left;
            }
        }

        private void Set<T>(ref T field, T value)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
