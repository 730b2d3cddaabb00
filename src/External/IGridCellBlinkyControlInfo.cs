/*
 * Extends IControlInfo for a single grid cell, identified by row and column, with methods to show
 * a plain or rich-text blinky at a given severity.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public interface IGridCellBlinkyControlInfo : IControlInfo
    {  
        void DisplayBlinky(Severity severity, string message);
        void DisplayRichTextBlinky(Severity severity, IEnumerable<IRichText> richTexts);
        int Row { get; }
        GridColumn Column { get; }
    }
}
