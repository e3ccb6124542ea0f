/*
 * "cross" model with one CrossWidth value, tagged "cx", which starts at 0.25 from its Defaults
 * constant. CloneModel keeps the clone's type.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"cross")]
    public sealed class CrossShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CrossShapeRendererModel>(deep); 
        }

        /// <summary>
        /// Private constant source for the CrossWidth initializer.
        /// </summary>
        static class Defaults
        {
            public const float CrossWidth = 0.25f;
        }

        [Schema(@"cx")]
        public SingleValue CrossWidth
        {
            get;
            set;
        } = (SingleValue)Defaults.CrossWidth;
    }

}
