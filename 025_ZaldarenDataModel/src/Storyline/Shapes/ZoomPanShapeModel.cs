/*
 * Zoom-pan shape that adds no attributes or children to ShapeModel. It sets only the zoomPan
 * element name and the clone type.
 */
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Shapes
{
    [Schema("zoomPan")]
    public sealed class ZoomPanShapeModel : ShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ZoomPanShapeModel>(deep);
        }
    }
}
