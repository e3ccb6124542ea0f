/*
 * Unsealed drawing shape named "frame"; the bevel shape extends it and overrides its clone.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("frame")]
    public class FrameShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<FrameShapeModel>(deep);
        }
    }
}
