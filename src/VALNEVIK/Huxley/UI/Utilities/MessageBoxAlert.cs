using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Asks the user a question in a message box and gives the answer. The only alert there is
    /// is a warning answered Yes or No.
    /// </summary>
    public static class MessageBoxAlert
    {
        public static DialogResult Show(MessageBoxAlertType type, string text, string caption, MessageBoxAlertButtons buttons)
        {
            return MessageBox.Show(Form.ActiveForm, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }
    }
}
