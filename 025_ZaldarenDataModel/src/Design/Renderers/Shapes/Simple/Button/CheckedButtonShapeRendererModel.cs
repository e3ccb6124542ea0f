/*
 * Empty shared base for the check box and radio button models.
 */
namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button
{
    public class CheckedButtonShapeRendererModel : DrawingShapeRendererModel
    {
    }
}
