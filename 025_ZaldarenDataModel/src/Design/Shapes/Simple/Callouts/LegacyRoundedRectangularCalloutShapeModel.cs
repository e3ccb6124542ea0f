namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "origRoundRectCallout".
    /// </summary>
    [SchemaAttribute("origRoundRectCallout")]
    public sealed class LegacyRoundedRectangularCalloutShapeModel : LegacyRectangularCalloutShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LegacyRoundedRectangularCalloutShapeModel>(deep);
        }
    }
}
