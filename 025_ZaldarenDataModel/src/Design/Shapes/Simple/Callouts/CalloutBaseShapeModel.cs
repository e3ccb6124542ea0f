namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Base of the callout shapes: a drawn shape with a pointer.
    /// </summary>
    public abstract class CalloutBaseShapeModel : DrawingShapeModel
    {
    }
}
