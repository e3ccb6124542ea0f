/*
 * "chord" model whose constructor sets the inherited AngleOne to -90 and AngleTwo to 45. That is a
 * wider span than the arc and pie models, which use -90 to 0.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"chord")]
    public sealed class ChordShapeRendererModel : ArcDrawingShapeRendererModel
    {
        public ChordShapeRendererModel()
        { 
            this.AngleOne = (SingleValue)(-90f);
            this.AngleTwo = (SingleValue)45f;
        }
        
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ChordShapeRendererModel>(deep);
        }
    }

}
