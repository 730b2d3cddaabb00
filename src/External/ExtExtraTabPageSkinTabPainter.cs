/*
 * Draws a check box in place of each ExtXtraTabPage header image. The tick state and enabled flag
 * come from a tuple stored in the owning tab control's Tag; pages of any other type get no image
 * drawn.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.ViewInfo;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public class ExtExtraTabPageSkinTabPainter : SkinTabPainter
	{
		public ExtExtraTabPageSkinTabPainter(IXtraTab tabControl) : base(tabControl)
		{
			HeaderEdit.LookAndFeel.SkinName = "UserAccess";
			HeaderEdit.LookAndFeel.UseDefaultLookAndFeel = false;
		}

		/// <summary>
		/// Static, so every painter instance shares this one check-box item, and each constructor
		/// call reapplies the same skin settings to it.
		/// </summary>
		public static RepositoryItemCheckEdit HeaderEdit = new RepositoryItemCheckEdit();

		protected override void DrawHeaderPageImage(TabDrawArgs e, BaseTabPageViewInfo pInfo)
		{
			var tabPage = pInfo.Page as ExtXtraTabPage;
			if (tabPage != null)
			{
				// Stores the check box's drawing rectangle on the page, so other code can read
				// where it was painted.
				tabPage.Tag = pInfo.Image;

				bool? ticked = false;
				// Item1 maps pages to tick states, and a page missing from it is drawn unticked.
				// When Item2 returns true, the check box is drawn disabled.
				var state = tabPage.TabControl.Tag as Tuple<Dictionary<ExtXtraTabPage, bool?>, Func<bool>>;
				if (state != null)
				{
					var dict = state.Item1;
					if (dict != null && !dict.TryGetValue(tabPage, out ticked))
						ticked = false;

					HeaderEdit.Enabled = !state.Item2();
				}

				DrawEditorHelper.DrawEdit(e.Graphics, HeaderEdit, pInfo.Image, ticked);
			}
		}
	}
}
