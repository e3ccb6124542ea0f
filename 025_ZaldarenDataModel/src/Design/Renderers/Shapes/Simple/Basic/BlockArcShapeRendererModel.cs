/*
 * "blockArc" model that adds a Radius value, tagged "radius", to the inherited arc angles. New
 * instances start at angles 180 and 0 with radius 0.25.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"blockArc")]
    public sealed class BlockArcShapeRendererModel : ArcDrawingShapeRendererModel
    {
        static class Defaults
        {
            public const float Radius = 0.25f;
        }

        [Schema(@"radius")]
        public SingleValue Radius
        {
            get;
            set;
        } = (SingleValue)Defaults.Radius;

        /// <summary>
        /// Property initializers run before this body, so Radius is written twice, both times as
        /// 0.25. Changing Defaults.Radius alone would therefore not change new instances.
        /// </summary>
        public BlockArcShapeRendererModel()
        {
            this.AngleOne = (SingleValue)180f;
            this.AngleTwo = (SingleValue)0f;
            this.Radius = (SingleValue)0.25f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BlockArcShapeRendererModel>(deep);
        }
    }
}
