namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "ovalCallout".
    /// </summary>
    [SchemaAttribute("ovalCallout")]
    public sealed class OvalCalloutShapeModel : CalloutSpecialBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<OvalCalloutShapeModel>(deep);
        }
    }
}
