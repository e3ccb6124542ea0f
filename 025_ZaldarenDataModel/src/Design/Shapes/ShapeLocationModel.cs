/*
 * Rectangle model tagged "loc" that starts at the origin with a 64 by 64 size.
 */
using System.Drawing;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("loc")]
    public sealed class ShapeLocationModel : RectangleFModel
    {
        public ShapeLocationModel() : base(new RectangleF(0, 0, 64, 64))
        {
        }

        public static implicit operator ShapeLocationModel(RectangleF value)
        {
            // The base constructor first sets the 64 by 64 default, then the initializer replaces
            // Value, so RectangleF(10, 20, 100, 50) yields exactly that rectangle.
            return new ShapeLocationModel { Value = value };
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeLocationModel>(deep);
        }
    }
}
