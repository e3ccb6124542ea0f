using System.Collections.Generic;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// The stage visual of a <see cref="ThreeDObject"/>: its thumbnail is painted as a picture, with
    /// an edit button that opens the model's editor over the shape.
    /// </summary>
    public sealed class ThreeDObjectLayer : PictureLayer
    {
        public ThreeDObjectLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }

        protected override IEnumerable<ShapeButton> ShapeButtons => new[] { ShapeButton.Edit };
    }
}
