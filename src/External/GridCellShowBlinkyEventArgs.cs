/*
 * Event data for a blinky about to be shown on a grid cell. Handlers set Cancel to suppress it, or
 * fill Severity plus either Message or, when IsRichText is true, RichTexts.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public class GridCellShowBlinkyEventArgs : EventArgs
	{
		public GridCellShowBlinkyEventArgs(int rowHandle, GridColumn column)
		{
			RowHandle = rowHandle;
			Column = column;
		}

		public bool Cancel { get; set; }

		public string Message { get; set; }

		public Severity Severity { get; set; }

		public GridColumn Column { get; private set; }

		public int RowHandle { get; private set; }

		public bool IsRichText { get; set; }
		public IEnumerable<IRichText> RichTexts { get; set; }
	}
}
