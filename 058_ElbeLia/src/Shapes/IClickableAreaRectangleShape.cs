/*
 * Defines a rectangular clickable area shape, initialized with its slide and a correct flag.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Model;

namespace ElbeLia.Shapes
{
    public interface IClickableAreaRectangleShape : IDrawingShape, IClickableArea
    {
        void Initialize(ISlideBase slide, bool correct);
    }
}
