/*
 * "star" model on the radius base that adds an integer Points value, tagged "points", starting at
 * 4 from a private constant. CloneModel returns a clone of this type.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.StarsAndBanners
{
    [Schema(@"star")]
    public sealed class StarShapeRendererModel : RadiusDrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StarShapeRendererModel>(deep);
        }

        [Schema(@"points")]
        public Int32Value Points
        {
            get;
            set;
        } = (Int32Value)Defaults.Points;

        private static class Defaults
        {
            public const int Points = 4;
        }
    }
}
