/*
 * Renderer model that ButtonShapeModel appends when writing; cloning keeps this concrete type.
 */
namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;

[Schema("button")]
public class ButtonShapeRendererModel : DrawingShapeRendererModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<ButtonShapeRendererModel>(deep);
}
