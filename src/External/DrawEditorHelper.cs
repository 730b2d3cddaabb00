/*
 * Renders a repository item as a static picture. It builds a throwaway view info and painter from
 * the item, lays out the value in the given rectangle, and paints it onto the caller's Graphics
 * without creating a live editor control.
 */
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public static class DrawEditorHelper
	{
		/// <summary>
		/// Draws the given editor with the given value into the rectangle
		/// </summary>
		public static void DrawEdit(System.Drawing.Graphics g, RepositoryItem edit, Rectangle r, object value)
		{
			BaseEditViewInfo viewInfo = edit.CreateViewInfo();
			DevExpress.XtraEditors.Drawing.BaseEditPainter painter = edit.CreatePainter();
			viewInfo.EditValue = value;
			viewInfo.Bounds = r;
			// Layout is computed from EditValue and Bounds, so both must be set before this call.
			viewInfo.CalcViewInfo(g);
			DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs info = new DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs(viewInfo, new GraphicsCache(g), r);
			painter.Draw(info);
			info.Cache.Dispose();
		}
	}
}
