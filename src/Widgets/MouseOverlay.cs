using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;

namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
   /// <summary>
   /// Draws nothing itself; the parent's painting shows through it.
   /// </summary>
   public class MouseOverlay : ExtUserControl
   {
      public MouseOverlay()
      {
         SetStyle(ControlStyles.SupportsTransparentBackColor, true);
         SetStyle(ControlStyles.Opaque, true);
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

      private const int Transparent = 0x20;
   }
}
