/*
 * Contract returning right-angle path points between a start and end point.
 */
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Connectors
{
    public interface IPointCalculator
    {
        IList<PointFloat> CalculateRightAnglePoint(PointF start, PointF end);
    }
}
