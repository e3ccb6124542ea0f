namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "roundRectCallout".
    /// </summary>
    [SchemaAttribute("roundRectCallout")]
    public sealed class RoundedRectangularCalloutShapeModel : RectangularCalloutShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<RoundedRectangularCalloutShapeModel>(deep);
        }
    }
}
