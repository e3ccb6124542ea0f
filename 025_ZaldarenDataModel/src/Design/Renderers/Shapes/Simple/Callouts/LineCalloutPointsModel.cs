/*
 * Composite element tagged "pts" that holds the PointFModel children of a line callout. CloneModel
 * returns a copy of this type.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [ChildElementInfo(typeof(PointFModel))]
    [Schema(@"pts")]
    public sealed class LineCalloutPointsModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCalloutPointsModel>(deep); 
        }
    }
}
