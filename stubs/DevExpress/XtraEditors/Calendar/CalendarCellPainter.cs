// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>Draws a day cell: its back colour and its day number in the cell's look.</summary>
    public class CalendarCellPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            var cell = ((CalendarCellObjectInfoArgs)e).ViewInfo;
            var appearance = cell.Appearance;
            appearance.FillBackground(e.Graphics, cell.Bounds, appearance.GetBackColor(Color.Transparent));
            TextRenderer.DrawText(e.Graphics, cell.Text, appearance.Font, cell.TextBounds, appearance.GetForeColor(SystemColors.WindowText),
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
