namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Base of the line callouts, whose pointer is a bent line.
    /// </summary>
    public abstract class LineCalloutBaseShapeModel : CalloutBaseShapeModel
    {
    }
}
