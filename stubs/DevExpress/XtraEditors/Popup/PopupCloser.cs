// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// Closes the open popups when the mouse is pressed outside their editor and their form. It is
    /// the first message filter of the thread (registered when the first popup editor is made), so
    /// a popup is closed before later filters and the control under the mouse see the press.
    /// </summary>
    internal sealed class PopupCloser : IMessageFilter
    {
        private const int WmLButtonDown = 0x0201;
        private const int WmRButtonDown = 0x0204;
        private const int WmMButtonDown = 0x0207;
        private const int WmNcLButtonDown = 0x00A1;
        private const int WmNcRButtonDown = 0x00A4;

        [System.ThreadStatic]
        private static PopupCloser _instance;

        private readonly List<PopupBaseEdit> _open = new List<PopupBaseEdit>();

        public static void Register()
        {
            if (_instance == null)
            {
                _instance = new PopupCloser();
                Application.AddMessageFilter(_instance);
            }
        }

        public static void Opened(PopupBaseEdit edit)
        {
            Register();
            _instance._open.Add(edit);
        }

        public static void Closed(PopupBaseEdit edit)
        {
            _instance?._open.Remove(edit);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (_open.Count == 0 || !IsMousePress(m.Msg))
            {
                return false;
            }

            var target = Control.FromChildHandle(m.HWnd);
            foreach (var edit in _open.ToArray())
            {
                if (!edit.IsPopupPart(target))
                {
                    edit.ClosePopup(PopupCloseMode.Normal);
                }
            }

            return false;
        }

        private static bool IsMousePress(int msg)
        {
            return msg == WmLButtonDown || msg == WmRButtonDown || msg == WmMButtonDown || msg == WmNcLButtonDown || msg == WmNcRButtonDown;
        }
    }
}
