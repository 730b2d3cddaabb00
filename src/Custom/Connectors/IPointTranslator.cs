/*
 * Contract mapping one PointF to another through Transform.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Connectors
{
    public interface IPointTranslator
    {
        PointF Transform(PointF point);
    }
}
