/*
 * "foldedCorner" model holding a Corner value, tagged "corner", which starts at 0.16666667 from a
 * private constant. CloneModel returns a clone typed as this class.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"foldedCorner")]
    public sealed class FoldedCornerShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FoldedCornerShapeRendererModel>(deep);
        }

        /// <summary>
        /// Fallback value for Corner; only the initializer reads it.
        /// </summary>
        static class Defaults
        {
            public const float Corner = 0.16666667f;
        }

        [Schema(@"corner")]
        public SingleValue Corner
        {
            get;
            set;
        } = (SingleValue)Defaults.Corner;
    }
}
