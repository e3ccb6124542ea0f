namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall2NoBorder".
    /// </summary>
    [SchemaAttribute("lnCall2NoBorder")]
    public sealed class LineCallout2NoBorderShapeModel : LineCallout2ShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout2NoBorderShapeModel>(deep);
        }
    }
}
