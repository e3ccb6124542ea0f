/*
 * Declares a single operation that sets a control's auto-scroll position from a PointF.
 */
using System.Drawing;

namespace Zaldaren.Design.Shapes.Controls;

public interface IScrollableControlPrivateData
{
    void SetAutoScrollPosition(PointF autoScrollPosition);
}
