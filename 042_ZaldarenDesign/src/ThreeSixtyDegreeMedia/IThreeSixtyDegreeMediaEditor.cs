/*
 * Extends a control abstraction with mouse position and point-to-client conversion.
 */
using Zaldaren.Doubles.Windows.Forms;
using System.Drawing;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

internal interface IThreeSixtyDegreeMediaEditor : IControl
{
    Point GetMousePosition();
    Point PointToClient(Point point);

}
