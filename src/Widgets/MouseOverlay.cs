/*
 * Provides a control that lets what lies beneath it show through. On Windows it marks its window
 * transparent and skips painting its background. On Mono it instead paints the overlapping
 * siblings below it into its own surface.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;

namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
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
         // Controls later in the parent's collection sit lower in the z-order. Reversing them
         // paints the lowest first, so nearer siblings end up on top, each offset into this
         // control's coordinates.
         foreach (var beneath in siblings.Skip(siblings.IndexOf(this) + 1).Reverse().Where(c => c.Visible && c.Bounds.IntersectsWith(Bounds)))
         {
            using (var image = new Bitmap(beneath.Width, beneath.Height))
            {
               beneath.DrawToBitmap(image, new Rectangle(Point.Empty, beneath.Size));
               e.Graphics.DrawImage(image, beneath.Left - Left, beneath.Top - Top);
            }
         }
      }

      private const int Transparent = 0x20;
   }
}
