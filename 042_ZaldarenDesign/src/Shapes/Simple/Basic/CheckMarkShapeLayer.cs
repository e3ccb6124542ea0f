using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic
{
    /// <summary>
    /// Represents a shape containing a checkmark
    /// </summary>
    public sealed class CheckMarkShapeLayer : FrameBaseShapeLayer
    {
        /// <summary>
        /// Layer for the check mark; all behaviour comes from FrameBaseShapeLayer.
        /// </summary>
        public CheckMarkShapeLayer(Layers layers, IShape shape) : base (layers, shape)
        {
        }
    }
}
