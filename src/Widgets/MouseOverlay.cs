using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
   /// <summary>
   /// Draws nothing itself; the parent's painting shows through it, and clicks go to what lies beneath it.
   /// </summary>
   public class MouseOverlay : ExtUserControl
   {
      public MouseOverlay()
      {
         SetStyle(ControlStyles.SupportsTransparentBackColor, true);
         // Mono keeps no WS_EX_TRANSPARENT: there the transparent back colour paints the parent,
         // and OnPaint the siblings beneath.
         SetStyle(ControlStyles.Opaque, !NativeMethods.IsMono);
         BackColor = Color.Transparent;
      }

      protected override CreateParams CreateParams
      {
         get
         {
            var result = base.CreateParams;

            // 0x20 is WS_EX_TRANSPARENT, so sibling windows beneath are painted first.
            result.ExStyle |= Transparent;

            return result;
         }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         if (!NativeMethods.IsMono || Parent == null)
         {
            return;
         }

         var siblings = Parent.Controls.Cast<Control>().ToList();
         foreach (var beneath in siblings.Skip(siblings.IndexOf(this) + 1).Reverse().Where(c => c.Visible && c.Bounds.IntersectsWith(Bounds)))
         {
            using (var image = new Bitmap(beneath.Width, beneath.Height))
            {
               beneath.DrawToBitmap(image, new Rectangle(Point.Empty, beneath.Size));
               e.Graphics.DrawImage(image, beneath.Left - Left, beneath.Top - Top);
            }
         }
      }

      protected override void WndProc(ref Message m)
      {
         if (m.Msg == NativeMethods.WM_NCHITTEST)
         {
            // HTTRANSPARENT: Windows hands the mouse to the window beneath.
            m.Result = (IntPtr)HitTransparent;
            return;
         }

         // Mono asks no hit test, so there the overlay hands its mouse messages on itself.
         if (NativeMethods.IsMono && m.Msg >= NativeMethods.WM_MOUSEMOVE && m.Msg <= LastButtonMessage && PassOn(m))
         {
            return;
         }

         base.WndProc(ref m);
      }

      /// <summary>
      /// Hands a mouse message to the innermost visible control beneath the overlay at its point.
      /// </summary>
      private bool PassOn(Message m)
      {
         var screen = PointToScreen(new Point((short)(long)m.LParam, (short)((long)m.LParam >> 16)));
         var beneath = Parent;
         while (beneath?.Controls.Cast<Control>().FirstOrDefault(c => c != this && c.Visible && c.Bounds.Contains(beneath.PointToClient(screen))) is Control child)
         {
            beneath = child;
         }

         if (beneath == null)
         {
            return false;
         }

         MouseOperations.Send(beneath, m.Msg, (int)m.WParam, screen);
         return true;
      }

      private const int Transparent = 0x20;
      private const int HitTransparent = -1;
      private const int LastButtonMessage = 0x0209;
   }
}
