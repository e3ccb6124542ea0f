namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "rectCallout".
    /// </summary>
    [SchemaAttribute("rectCallout")]
    public class RectangularCalloutShapeModel : CalloutSpecialBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<RectangularCalloutShapeModel>(deep);
        }
    }
}
