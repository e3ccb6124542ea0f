namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "origOvalCallout".
    /// </summary>
    [SchemaAttribute("origOvalCallout")]
    public sealed class LegacyOvalCalloutShapeModel : CalloutBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LegacyOvalCalloutShapeModel>(deep);
        }
    }
}
