using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes.Simple.Lines;

namespace Zaldaren.Design.Shapes.Simple
{
    /// <summary>
    /// ILineShape includes shapes that are not lines, so check IsLine.
    /// </summary>
    public interface ILineShape : ILineBaseShape
    {
        /// <summary>
        /// If the property is true, the shape is a line, otherwise false indicates other shapes.
        /// </summary>
        bool IsLine { get; }
    }
}
