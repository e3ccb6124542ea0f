/*
 * Paints a line placeholder like an ordinary line shape, then passes the result through the shared
 * placeholder paint-state logic, with a null placeholder when the shape is not an IPlaceholder.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Zaldaren.Design.Shapes.Simple.Lines
{
    public sealed class LinePlaceholderLayer : LineShapeLayer
    {
		protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate) {
			var state = base.GetPaintState(imageContext, pstate);
			return PlaceholderLayer.GetPaintState(Shape as IPlaceholder, state);
		}
		public LinePlaceholderLayer(Layers layers, IShape shape) : base(layers, shape) { }
    }
}
