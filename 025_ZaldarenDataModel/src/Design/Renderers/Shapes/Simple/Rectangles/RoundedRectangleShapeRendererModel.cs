/*
 * "roundRect" model with one Radius value, tagged "radius", that defaults to 0.16666667. The
 * private Defaults class is declared after the property, which C# allows.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles
{
    [Schema(@"roundRect")]
    public sealed class RoundedRectangleShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RoundedRectangleShapeRendererModel>(deep);
        }

        [Schema(@"radius")]
        public SingleValue Radius
        {
            get;
            set;
        } = (SingleValue)Defaults.Radius;

        /// <summary>
        /// Read only by the Radius initializer above.
        /// </summary>
        static class Defaults
        {
            public const float Radius = 0.16666667f;
        }
    }
}
