/*
 * Extends IControl with scroll state: a settable scroll position, small and large step sizes,
 * virtual and scrollable rectangles, and a check for whether a shape is contained.
 */
using System.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Doubles.Windows.Forms;

namespace Zaldaren.Design.Shapes.Controls
{
    public interface IScrollableControl : IControl
    {
        PointF AutoScrollPosition { get; set; }

        float SmallChange { get; }

        float LargeChange { get; }

        RectangleF VirtualDisplayRectangle { get; }

        RectangleF ScrollableRectangle { get; }

        bool VScroll { get; }

        void RecalculateAutoScroll();

        bool ShapeIsContained(IShape shape, bool treatAsChild, Zaldaren.Drawing.Imaging.MoveReason moveReason);
    }
}
