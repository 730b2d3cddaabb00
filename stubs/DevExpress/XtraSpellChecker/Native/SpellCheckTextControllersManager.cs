// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraSpellChecker.Native
{
    /// <summary>The kinds of control whose text the spell checker can read and change: text boxes and text editors.</summary>
    public class SpellCheckTextControllersManager
    {
        private static readonly Type[] TextControls = { typeof(TextBoxBase), typeof(TextEdit) };

        public static SpellCheckTextControllersManager Default { get; } = new SpellCheckTextControllersManager();

        public bool IsClassRegistered(Type controlType)
        {
            return TextControls.Any(t => t.IsAssignableFrom(controlType));
        }

        /// <summary>The text box that holds the control's text: the control itself, or the one a text editor hosts.</summary>
        internal static TextBoxBase TextBoxOf(Control control)
        {
            return control as TextBoxBase ?? control?.Controls.OfType<TextBoxBase>().FirstOrDefault();
        }
    }
}
