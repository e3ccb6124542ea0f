/*
 * Concrete "arc" model whose constructor sets the inherited AngleOne to -90 and AngleTwo to 0.
 * CloneModel passes its own type to the generic clone helper.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"arc")]
    public sealed class ArcShapeRendererModel : ArcDrawingShapeRendererModel
    {
        public ArcShapeRendererModel() 
        {
            this.AngleOne = (SingleValue)(-90f);
            this.AngleTwo = (SingleValue)0f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ArcShapeRendererModel>(deep); 
        }
    }
}
