/*
 * Implements ISlideShapeTheme; the constructor keeps neither the slide nor the shape.
 */
using Zaldaren.Drawing;

namespace Zaldaren.Design
{


    public sealed class ShapeSlideContext : ISlideShapeTheme
    {

        public ShapeSlideContext(ISlideBase slide, IShape shape)
        {
        }

    }
}
