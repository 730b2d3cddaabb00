using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// Plays the user: hands window messages (keys, clicks, the context-menu request) to a
    /// control's window procedure, and hosts controls on a shown form.
    /// </summary>
    internal static class UserInput
    {
        private const int WmKeyDown = 0x0100;
        private const int WmKeyUp = 0x0101;
        private const int WmChar = 0x0102;
        private const int WmContextMenu = 0x007B;
        private const int WmLButtonDown = 0x0201;
        private const int WmLButtonUp = 0x0202;
        private const int WmMouseMove = 0x0200;
        private const int WmMouseWheel = 0x020A;
        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo PerformClick = typeof(DXMenuItem).GetMethod("PerformClick", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Form Host(params Control[] controls)
        {
            return HostOn(new Form { Size = new Size(500, 400) }, controls);
        }

        /// <summary>Shows the form with the controls one under another.</summary>
        public static TForm HostOn<TForm>(TForm form, params Control[] controls) where TForm : Form
        {
            var top = 5;
            foreach (var control in controls)
            {
                control.Top = top;
                top = control.Bottom + 5;
                form.Controls.Add(control);
            }

            form.Show();
            Application.DoEvents();
            return form;
        }

        public static void Focus(Control control)
        {
            control.Focus();
            Application.DoEvents();
        }

        public static void Type(Control control, string text)
        {
            foreach (var c in text)
            {
                Send(control, WmChar, c);
            }

            Application.DoEvents();
        }

        public static void Key(Control control, Keys key)
        {
            Send(control, WmKeyDown, (int)key);
            Send(control, WmKeyUp, (int)key);
            Application.DoEvents();
        }

        public static void Click(Control control, Point at)
        {
            var position = (at.Y << 16) | (at.X & 0xFFFF);
            Send(control, WmLButtonDown, 1, position);
            Send(control, WmLButtonUp, 0, position);
            Application.DoEvents();
        }

        public static void Hover(Control control, Point at)
        {
            Send(control, WmMouseMove, 0, (at.Y << 16) | (at.X & 0xFFFF));
            Application.DoEvents();
        }

        public static void Click(Control control)
        {
            Click(control, new Point(control.Width / 2, control.Height / 2));
        }

        /// <summary>Turns the wheel over the control by the delta (120 a notch, positive away from the user).</summary>
        public static void Wheel(Control control, int delta)
        {
            Send(control, WmMouseWheel, delta << 16, (control.Height / 2 << 16) | (control.Width / 2));
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks the control through the message queue, so the application's message filters see
        /// the click before the control does.
        /// </summary>
        public static void PostClick(Control control)
        {
            var position = (IntPtr)((control.Height / 2 << 16) | (control.Width / 2));
            Post(control, WmLButtonDown, (IntPtr)1, position);
            Post(control, WmLButtonUp, IntPtr.Zero, position);
            Application.DoEvents();
            Application.DoEvents();
        }

        public static void RightClick(Control control)
        {
            Send(control, WmContextMenu, 0, -1);
            Application.DoEvents();
        }

        /// <summary>Right-clicks at a point of the control: the pointer goes there and the menu is asked for.</summary>
        public static void RightClick(Control control, Point at)
        {
            var screen = control.PointToScreen(at);
            Cursor.Position = screen;
            Send(control, WmContextMenu, 0, (screen.Y << 16) | (screen.X & 0xFFFF));
            Application.DoEvents();
        }

        /// <summary>Chooses a menu item, as a click on it in the shown menu does.</summary>
        public static void Choose(DXMenuItem item)
        {
            PerformClick.Invoke(item, null);
        }

        private static void Post(Control control, int message, IntPtr wParam, IntPtr lParam)
        {
            // Mono's own message queue: XplatUI.PostMessage(hwnd, Msg, wParam, lParam).
            var xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            foreach (var method in xplat.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var parameters = method.GetParameters();
                if (method.Name == "PostMessage" && parameters.Length == 4)
                {
                    method.Invoke(null, new[] { control.Handle, Enum.ToObject(parameters[1].ParameterType, message), wParam, lParam });
                    return;
                }
            }
        }

        /// <summary>Hands one window message to the control's window procedure.</summary>
        public static void Send(Control control, int message, int wParam, int lParam = 0)
        {
            var m = Message.Create(control.Handle, message, (IntPtr)wParam, (IntPtr)lParam);
            WndProc.Invoke(control, new object[] { m });
        }
    }
}
