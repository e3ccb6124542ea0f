namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "origRectCallout".
    /// </summary>
    [SchemaAttribute("origRectCallout")]
    public class LegacyRectangularCalloutShapeModel : LegacyCalloutBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LegacyRectangularCalloutShapeModel>(deep);
        }
    }
}
