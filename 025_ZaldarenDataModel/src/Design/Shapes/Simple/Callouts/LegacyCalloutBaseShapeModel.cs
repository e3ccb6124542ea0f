namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Base of the callouts of the original callout set.
    /// </summary>
    public abstract class LegacyCalloutBaseShapeModel : DrawingShapeModel
    {
    }
}
