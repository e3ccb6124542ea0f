namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "cloudCallout".
    /// </summary>
    [SchemaAttribute("cloudCallout")]
    public sealed class CloudCalloutShapeModel : CalloutSpecialBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<CloudCalloutShapeModel>(deep);
        }
    }
}
