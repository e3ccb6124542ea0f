/*
 * Defines a freeform clickable area drawn as a shape, outlined by a point array. Initialize takes
 * its slide, the points and whether the area counts as correct.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Model;

namespace ElbeLia.Shapes
{
    public interface IClickableAreaFreeformShape : IDrawingShape, IClickableArea
    {
        PointF[] Points { get; }

        void Initialize(ISlideBase slide, PointF[] points, bool correct);
    }
}
