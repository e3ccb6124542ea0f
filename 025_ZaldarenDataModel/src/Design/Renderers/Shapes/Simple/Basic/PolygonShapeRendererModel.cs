/*
 * "polygon" model that adds an integer Sides value to the inherited offset. Sides is an Int32Value
 * tagged "sides" and starts at 5.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"polygon")]
    public sealed class PolygonShapeRendererModel : OffsetDrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PolygonShapeRendererModel>(deep);
        }

        /// <summary>
        /// Private constant read only by the Sides initializer.
        /// </summary>
        static class Defaults
        {
            public const int Sides = 5;
        }

        [Schema(@"sides")]
        public Int32Value Sides
        {
            get;
            set;
        } = (Int32Value)Defaults.Sides;
    }
}
