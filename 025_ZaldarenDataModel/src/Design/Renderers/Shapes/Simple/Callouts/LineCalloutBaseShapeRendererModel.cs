/*
 * Adds a Points child element, a LineCalloutPointsModel, to the callout base, read and written
 * through GetElement and SetElement. Subclasses fill it in their constructors.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [ChildElementInfo(typeof(LineCalloutPointsModel))]
    public class LineCalloutBaseShapeRendererModel : CalloutBaseShapeRendererModel
    {
        public LineCalloutPointsModel Points
        {
            get { return GetElement<LineCalloutPointsModel>(); }
            set { SetElement(value); }
        }
    }
}
