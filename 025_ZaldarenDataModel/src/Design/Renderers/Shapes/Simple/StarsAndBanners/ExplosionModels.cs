/*
 * Defines a non-sealed explosion base that adds nothing to the drawing shape model. Its two sealed
 * variants differ only in their schema names, "explosion1" and "explosion2", and in the type each
 * passes to CloneModel.
 */
namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.StarsAndBanners
{
    public class ExplosionShapeRendererModel : DrawingShapeRendererModel
    {
    }
    
    [Schema("explosion1")]
    public sealed class Explosion1ShapeRendererModel : ExplosionShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<Explosion1ShapeRendererModel>(deep);
        }
    }

    [Schema("explosion2")]
    public sealed class Explosion2ShapeRendererModel : ExplosionShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<Explosion2ShapeRendererModel>(deep);
        }
    }
}
