/*
 * Represents one shape vertex, stored as "v", as a point model built from a System.Drawing.PointF.
 * The implicit conversion and FromPointF both go through the PointF constructor, so every
 * conversion makes a new vertex instance.
 */
namespace Zaldaren.DataModel.Design.Renderers.Shapes
{
    using System.Drawing;
    using Zaldaren.DataModel.SimpleModels;

    [Schema("v")]
    public sealed class VertexModel : PointFModel
    {
        public VertexModel()
        {
        }

        public VertexModel(PointF value) : base(value)
        {
        }

        public static implicit operator VertexModel(PointF value)
        {
            return FromPointF(value);
        }

        public static VertexModel FromPointF(PointF value)
        {
            return new VertexModel(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<VertexModel>(deep);
        }
    }
}
