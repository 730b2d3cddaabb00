/*
 * Contract for showing and hiding a blinky by row handle in the chosen BlinkyColumn, with a
 * ShowingBlinky event.
 */
using System;
using DevExpress.XtraGrid.Columns;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public interface IGridViewCellBlinkyBehavior
    {
        GridColumn BlinkyColumn { get; set; }
        void ShowBlinky(int rowHandle);
        void HideBlinky(int rowHandle);
        event EventHandler<GridCellShowBlinkyEventArgs> ShowingBlinky;
    }
}
